/*
 * Keeps the turntable event state in a lazily created singleton. The server's activity info and
 * the last prize are plain properties. NewActJudge compares the newest activity id with the saved
 * one to reset tickets, HaveSpecialItem asks the weapon, role, drone and VIP stores whether a
 * prize is already owned, and ShowPoint opens the ticket gift pack.
 */
using UnityEngine;
using pvp;

/// <summary>
/// 营长转盘活动：保存服务器下发的转盘配置和最近一次抽中的奖品，新一期活动清空抽奖券（道具 7002）。
/// </summary>
public class TurnActManager
{
    private static readonly object lockHelper = new object();
    private static TurnActManager m_instance;

    public static TurnActManager Instance
    {
        get
        {
            // Double-checked lock: the outer test skips locking once the instance exists, and the
            // inner test stops two threads that both saw null from each creating an instance.
            if (m_instance == null)
            {
                lock (lockHelper)
                {
                    if (m_instance == null)
                    {
                        m_instance = new TurnActManager();
                    }
                }
            }
            return m_instance;
        }
    }

    /// <summary>抽奖券道具 id</summary>
    public const int TICKET_ID = GameDefine.TurnActItemID;

    /// <summary>当前转盘活动配置</summary>
    public TurntableActiveInfo TurnActivityInfo { get; set; }

    /// <summary>最近一次抽中的奖品</summary>
    public JackpotGoodsInfo AwardInfo { get; set; }

    /// <summary>
    /// 新一期活动（id 与存档不同）时记下新 id，并把上一期剩下的抽奖券清零。
    /// </summary>
    public void NewActJudge(GetActiveInfoRes res)
    {
        // Any difference counts as a new period, whether the id went up or down; the same id
        // leaves tickets alone.
        if (SaveManager.Instance.GetTurnActID() != res.newest_active_id)
        {
            SaveManager.Instance.SaveTurnActID(res.newest_active_id);
            ItemManager.instance.SetItemNum(TICKET_ID, 0);
        }
    }

    /// <summary>
    /// 玩家是否已拥有这件奖品（武器、角色、无人机、VIP 只能有一份，重复抽中时改发替代奖励）。
    /// </summary>
    public bool HaveSpecialItem(GameDefine.EN_ObjectType type, int id)
    {
        switch (type)
        {
            case GameDefine.EN_ObjectType.ObjectWeapen:
                // IsNoHaveGunById is true when no gun of this weapon id is held, so its negation
                // means the weapon is owned.
                return !WeaponDataManager.instance.IsNoHaveGunById(id);
            case GameDefine.EN_ObjectType.ObjectModel:
                return SaveManager.Instance.HaveRole(id);
            case GameDefine.EN_ObjectType.ObjectDrone:
                return SaveManager.Instance.HaveDrone(id);
            case GameDefine.EN_ObjectType.ObjectVip:
                // The VIP case ignores id and returns the saved VIP flag.
                return SaveManager.loadVIPPresent();
            default:
                // All other prize types are never treated as owned.
                return false;
        }
    }

    /// <summary>
    /// 弹出购买抽奖券的礼包界面（isPause 时弹出期间暂停游戏）。
    /// </summary>
    public GameObject ShowPoint(BuyManager.EN_KindType type, bool isPause)
    {
        GameObject ret = PresentModel.ShowAndCreate(type);
        // The game is paused only when a panel was actually created.
        if (isPause && ret != null)
        {
            PauseGameManager.Instance().PauseGame();
        }
        return ret;
    }
}
