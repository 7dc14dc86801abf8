/*
 * Holds the current player's base data in one lazily created instance. The fields are public and
 * filled from outside. ImageFillAmount reads PVP_base_level to turn a level and cumulative
 * experience into an experience bar ratio.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using pvp;

/// <summary>
/// 玩家基地的数据：玩家信息、基地信息、两块能量石、被抢记录、可抢列表、金库，以及抢夺次数。
/// 进入基地前由 MainFunc 依次从服务器拉取填入，BaseUI 读取显示。
/// </summary>
public class BaseManager
{
    public enum EnergyType
    {
        AttackEnergy,
        DefenseEnergy,
    }

    /// <summary>金库：等级、升级花费与各理财项</summary>
    public class BaseFinance
    {
        public int Level;
        public int LevelUpCost;
        public List<FinancialInfo> FinancialInfo = new List<FinancialInfo>();
    }

    private static BaseManager m_instance;
    private static readonly object lockHelper = new object();

    public static BaseManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                // The second null check inside the lock stops two threads that both passed the
                // first check from creating two instances.
                lock (lockHelper)
                    if (m_instance == null)
                    {
                        m_instance = new BaseManager();
                    }
            }
            return m_instance;
        }
    }

    public UserInfo PlayerInfo = new UserInfo();
    public BaseInfo BaseInfo = new BaseInfo();
    // 抢过我基地的记录
    public List<RobBaseInfo> RobberData = new List<RobBaseInfo>();
    // 可抢夺的玩家
    public List<UserInfo> RobListData = new List<UserInfo>();
    public BaseFinance BaseFinanceInfo = new BaseFinance();

    public BaseEnergyData AttackEnergy = new BaseEnergyData(EnergyType.AttackEnergy);
    public BaseEnergyData DefenseEnergy = new BaseEnergyData(EnergyType.DefenseEnergy);
    // 升级面板当前选中的能量石
    public EnergyType BaseEnergyType = EnergyType.AttackEnergy;

    // 今日已用的抢夺次数（每日5次）
    public ObscuredInt PlunderNumber = 0;
    // 基地今日还可被抢的次数
    public ObscuredInt BaseRobNumber = 0;

    /// <summary>
    /// 基地经验条：当前等级内已得经验占升到下一级所需经验的比例，满级为1。
    /// </summary>
    public float ImageFillAmount(int _level, int _exp)
    {
        CSVReader table = PVP_base_level.Instance();
        // EXP_total is read as the cumulative experience at which a level starts.
        int lower = table.getIntById(_level.ToString(), "EXP_total");
        string next = (_level + 1).ToString();
        if (!table.Datadic.ContainsKey(next))
        {
            // No row for the next level means max level, so the bar shows full.
            return 1f;
        }
        int upper = table.getIntById(next, "EXP_total");
        if (upper <= lower)
        {
            return 1f;
        }
        // Example: a level starting at 100 with the next at 250 and exp 175 gives 75/150 = 0.5,
        // and exp below the start clamps to 0.
        return UnityEngine.Mathf.Clamp01((float)(_exp - lower) / (upper - lower));
    }
}
