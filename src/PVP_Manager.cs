/*
 * Drives one asynchronous PVP match from launch to settlement. GotoBattle sets the mode and loads
 * the PVP loading scene. PvpAccount takes the battle result, stores it, reports statistics and
 * posts a settlement request whose reply lands in OnEnterLevel. On a win, the reply's totals are
 * diffed against the pre-battle attack info to fill a card board; a plunder or base-rob board is
 * shown first when the reply carries one, and UpdateCardBoard runs from its callback. The
 * remaining methods are thin wrappers over SaveManager and reward config for score, daily and
 * weekly rank rewards. m_success is shared between request and reply, so a second PvpAccount
 * before the reply arrives changes how that reply is handled.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 基于pvp玩法的管理类，主要处理网络协议
/// </summary>
public class PVP_Manager
{
    /// <summary>
    /// Created lazily by Instance with double-checked locking, so only one instance is ever built.
    /// </summary>
    private static PVP_Manager m_instance;
    private static readonly object lockHelper = new object();
    /// <summary>
    /// 本次战斗结果
    /// </summary>
    private int m_success = 0;
    /// <summary>
    /// Returns the last value passed to PvpAccount, and 0 before the first call.
    /// </summary>
    public int PvpResult
    {
        get { return m_success; }
    }
    public static PVP_Manager Instance
    {
        get
        {
            if (m_instance == null)
            {
                lock (lockHelper)
                    if (m_instance == null)
                    {
                        m_instance = new PVP_Manager();
                    }
            }
            return m_instance;
        }
    }

    /// <summary>
    /// The mode type and scroll level count are set before LoadLevel, so they are already in place
    /// when the scene change starts.
    /// </summary>
    public void GotoBattle()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_PvpAsyn);
        GlobalLevelData.Instance.SetScrollLevelCount(0);
        Application.LoadLevel("loading_PVP");
    }

    /// <summary>
    /// A result of 1 is reported as a success; any other value is reported as a death failure.
    /// </summary>
    internal void PvpAccount(int result)
    {
        m_success = result;
        uint m_cmd = (uint)p3_SERVICE_CMD.P3_CMD_BATTLE_SETTLEMENT;
        pvp.LevelSettlementReq req = new pvp.LevelSettlementReq();
        req.battle_id = (int)PVPData.Instance.BattleID;
        req.attack = new pvp.UserInfo();
        req.attack.uid = PVPData.Instance.AttackerInfo.m_UID;
        req.defend = new pvp.UserInfo();
        req.defend.uid = PVPData.Instance.DefenderInfo.m_UID;
        req.battle_result = result;
        // Kits used equals the PvpAttackInfo total minus the PVPHPID items still held. For
        // example, a total of 5 with 2 left gives 3.
        req.medic_kit = PVPData.Instance.PvpAttackInfo.total_medic_kit - ItemManager.instance.getItemNumById(AddPvpHpButton.PVPHPID);
        req.easter = GameStatistics.PlayerRebornCount;

        if (result == 1)
        {
            DataReportManager.instance.BaseLevel(DataReportManager.EN_LEVELFAIL.SUCESS, PVPData.Instance.AttackerInfo.m_combatPower, 
                                                    PVPData.Instance.DefenderInfo.m_combatPower, (int)PVPData.Instance.BattleType);
        }
        else
        {
            DataReportManager.instance.BaseLevel(DataReportManager.EN_LEVELFAIL.FAIL_DEAD, PVPData.Instance.AttackerInfo.m_combatPower,
                                                    PVPData.Instance.DefenderInfo.m_combatPower, (int)PVPData.Instance.BattleType);
        }

        PlayerData playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);

        req.clientinfo = new pvp.ClientInfo();
        req.clientinfo.time = GameStatistics.GetCostTime();
        // Integer percentage, multiplied before dividing so precision is kept. For example, 350 of
        // 500 HP gives 35000 / 500 = 70.
        req.clientinfo.health_remain = (100 * (int)playerData.Hero_CurHP) / playerData.HeroData1.GetHeroMaxHP();

        // The reply is handled by OnEnterLevel on the same instance.
        HttpUtility.Instance.HttpRequest(EN_SERVER_TYPE.ST_MainSvr, false, false, m_cmd, req, OnEnterLevel);
    }

    /// <summary>
    /// A null reply shows the resubmit popup. A non-zero status does nothing. A result other than 0
    /// or 1 also does nothing.
    /// </summary>
    private void OnEnterLevel(uint m_cmd, byte[] content)
    {
        pvp.LevelSettlementRes res = Network.PackCodec.Deserialize<pvp.LevelSettlementRes>(content);
        if (res != null)
        {
            if (res.status == 0)
            {
                if (m_success == 1)
                {
                    PvpBoardData pvpdata = new PvpBoardData();
                    // Gains are computed as after minus before. For example, honor of 1200 after
                    // and 1000 before gives 200.
                    pvpdata.Honor = res.player.honor - PVPData.Instance.PvpAttackInfo.honor;
                    pvpdata.Score = res.player.score - PVPData.Instance.PvpAttackInfo.score;
                    pvpdata.Exp = res.player.base_exp - PVPData.Instance.PvpAttackInfo.base_exp;
                    pvpdata.Rating = res.level_grade;

                    BaseManager.Instance.PlunderNumber = res.player.rob_max;
                    BaseManager.Instance.BaseRobNumber = res.player.rob_base_max;

                    CardBoardData cardBoardData = new CardBoardData();
                    cardBoardData.PvpData = pvpdata;
                    cardBoardData.CardData = res.flops;
                    cardBoardData.Cost = res.cost;
                    cardBoardData.Rating = res.level_grade;

                    // A plunder win takes precedence over a base rob. In both cases the card board
                    // waits until that board's callback fires.
                    if (res.robinfo != null && res.robinfo.id != 0)
                    {
                        DataReportManager.instance.FragGet(items.Instance().getById(res.robinfo.id.ToString(), "items_name"), res.robinfo.num, DataReportManager.EN_ITEMSOURCE.ITEM_PLUNDER);
                        GlobalData.m_haveNewFrag = true;
                        ObscuredPrefs.SetBool("have_new_frag", true);
                        GameObject pr = (GameObject)Resources.Load("common/PlunderSuccessBoard");
                        pr = UnityEngine.Object.Instantiate(pr) as GameObject;

                        pr.transform.localScale = Vector3.one;
                        PlunderSuccessBoard plunderBoard = pr.GetComponent<PlunderSuccessBoard>();
                        plunderBoard.SetUIData(res.robinfo, () =>
                        {
                            UpdateCardBoard(cardBoardData);
                        });
                    }
                    else if (res.robbaseinfo != null && (res.robbaseinfo.gold != 0 ||
                                                        res.robbaseinfo.diamond != 0 ||
                                                        res.robbaseinfo.honor != 0))
                    {
                        // The base-rob honor is taken out of the displayed honor gain. For
                        // example, 200 total minus 50 from the rob shows 150.
                        cardBoardData.PvpData.Honor -= res.robbaseinfo.honor;
                        GameObject pr = (GameObject)Resources.Load("common/BaseRobSuccessBoard");
                        pr = UnityEngine.Object.Instantiate(pr) as GameObject;
                        pr.transform.localScale = Vector3.one;
                        BaseRobSuccessBoard robBoard = pr.GetComponent<BaseRobSuccessBoard>();
                        robBoard.SetData(res.robbaseinfo, () =>
                        {
                            UpdateCardBoard(cardBoardData);
                        });

                    }
                    else
                    {
                        UpdateCardBoard(cardBoardData);
                    }
                    // This runs at once, before any deferred card board opens.
                    CurrencyManager.Instance.SetHonor(res.player.honor, 70);
                }
                else if (m_success == 0)
                {
                    // A loss only sends a push point tagged with the saved PVP entry count.
                    PushManager.Instance.PushPoint("pvpagainst_failPush", SaveManager.Instance.LoadEnterPVPCount().ToString());
                }
            }
        }
        else
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ResubmitPvpResult);
        }
    }
    /// <summary>
    /// Opens the card board popup first, then sends its data on UPDATE_CARDBOARD.
    /// </summary>
    private void UpdateCardBoard(CardBoardData _data)
    {
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_CardBoard, true);
        vp_GlobalEvent<CardBoardData>.Send(EventName.UPDATE_CARDBOARD, _data);
    }

    /// <summary>
    /// Returns the IDs of every row with a positive Division_reward, whatever the score. As a side
    /// effect, every row whose total_points is at most score moves from saved state 0 to 1. For
    /// example, rows at 100 and 300 with a score of 250 move only the first.
    /// </summary>
    public List<int> IsHaveScoreReward(int score)
    {
        List<int> ids = new List<int>();
        int num = PVP_points.Instance().num();
        for (int i = 0; i < num; i++)
        {
            int score_point = PVP_points.Instance().getInt(i, "total_points");

            int key = PVP_points.Instance().getInt(i, "ID");

            int value = PVP_points.Instance().getIntById(key.ToString(), "Division_reward") ;
            if (value>0)
            {
                ids.Add(key);
            }
            if (score>=score_point)
            {
                if (SaveManager.Instance.IsGotScoreReward(key)==0)
                {
                    SaveManager.Instance.GetScoreReward(key, 1);
                }
            }
        }
        return ids;

    }

    /// <summary>
    /// Sets the saved state of a score reward to 2.
    /// </summary>
    public void GetScoreReward(int id)
    {
        SaveManager.Instance.GetScoreReward(id, 2);
    }

    public GameDefine.ObjectInfo[] GetReward(string costID)
    {
        GameDefine.ObjectInfo[] infos = RewardManager.GetReward(costID);
        return infos;
    }

    /// <summary>
    /// Copies the id, type and count of each entry one to one. An empty list gives an empty array.
    /// </summary>
    public GameDefine.ObjectInfo[] GetReward(List<pvp.GoodsInfo> list)
    {
        GameDefine.ObjectInfo[] infos = new GameDefine.ObjectInfo[list.Count];
        for (int i = 0; i < infos.Length; i++)
        {
            infos[i].objectId = list[i].id;
            infos[i].objectType = (GameDefine.EN_ObjectType)list[i].type;
            infos[i].objectNum = list[i].num;
        }
        return infos;
    }
    /// <summary>
    /// Stores this period's timestamp through SaveManager; IsGetDayRankReward compares against the
    /// stored value.
    /// </summary>
    public void GetDayRankReward(ObscuredInt reward_timestamp)
    {
        SaveManager.Instance.GetDayRankReward(reward_timestamp);
    }
    public void GetWeekRankReward(ObscuredInt reward_timestamp)
    {
        SaveManager.Instance.GetWeekRankReward(reward_timestamp);
    }
    /// <summary>
    /// A reward counts as claimed only when SaveManager's single stored day value equals this
    /// timestamp.
    /// </summary>
    public bool IsGetDayRankReward(ObscuredInt reward_timestamp)
    {
        if (SaveManager.Instance.IsGotDayRankReward() == reward_timestamp)
            return true;
        return false;
    }
    /// <summary>
    /// Same comparison as the daily check, against the stored week value.
    /// </summary>
    public bool IsGetWeekRankReward(ObscuredInt reward_timestamp)
    {
        if (SaveManager.Instance.IsGotWeekRankReward() == reward_timestamp)
            return true;
        return false;
    }
}
