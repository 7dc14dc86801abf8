/*
 * Process-wide store for one asynchronous PVP battle. Code that sets up a fight writes the
 * players, battle ID, fortress tables and bonuses into these public fields, and battle and result
 * code reads them back. Nothing here validates or clears the fields, so values from the previous
 * battle stay until they are overwritten.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using dataconfig;
using pvp;

/// <summary>
/// 异步PVP一场对战的数据：进攻/防守双方、战斗ID与类型、要塞配置表、防守方系数，以及基地加成与玩家排名。
/// </summary>
public class PVPData
{
    /// <summary>加载界面与结算上报用的对战双方简要信息</summary>
    public class FightUserInfo
    {
        public int m_UID;
        public string m_name = string.Empty;
        public int m_score;
        public int m_combatPower;
    }

    private static PVPData m_instance;
    private static readonly object lockHelper = new object();

    public static PVPData Instance
    {
        get
        {
            // Double-checked creation: the outer test skips the lock once the instance exists. The
            // inner test stops two threads that both saw null from creating two instances.
            if (m_instance == null)
            {
                lock (lockHelper)
                    if (m_instance == null)
                    {
                        m_instance = new PVPData();
                    }
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Created together with the instance, so setUserInfo can fill them without a null check.
    /// </summary>
    public FightUserInfo AttackerInfo = new FightUserInfo();
    public FightUserInfo DefenderInfo = new FightUserInfo();

    // 服务器下发的完整玩家信息
    public UserInfo PvpAttackInfo;
    public UserInfo PvpDefenderInfo;
    public UserInfo NetPlayerUserInfo;
    public ClientInfo ClientInfo;

    public int BattleID;
    // pvp.PVP_BATTLETYPE
    public int BattleType;

    // 要塞数量与三张要塞配置表（进入关卡时由服务器下发）
    public int Fortnum;
    public CSVReader LevelConfigData;
    public CSVReader LevelData;
    public CSVReader Fortmode;

    public BaseFightData BaseFightData;

    // 基地等级加成（基地界面刷新时写入）
    public float BaseAttackBonus;
    public float BaseDefenseBonus;

    // 从1开始的排名
    public ObscuredInt PlayerRank;

    public void setUserInfo(FightUserInfo _info, string _name, int _uid, float _power, int _score)
    {
        _info.m_name = _name;
        _info.m_UID = _uid;
        // The cast truncates toward zero, so a power of 1234.9 is stored as 1234.
        _info.m_combatPower = (int)_power;
        _info.m_score = _score;
    }
}
