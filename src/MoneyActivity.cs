/*
 * Holds the shared state and storage of the money-activity hub. MoneyActivityConst supplies the UI
 * text fragments and a join cost. MoneyActivityChange opens the hub prefab once and routes to the
 * wealth and grow-up sub-activities. MoneyActivitySave copies the static fields of GrowUpActivity,
 * WealthChange and MoneyActivityChange to and from PlayerPrefs under fixed keys. Awake loads
 * everything before any panel reads those fields.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

//联运理财活动表情
public class MoneyActivityConst
{
    public static ObscuredInt GROWUP_JOIN_DIAMOND = 1000;
    public static string str1 = "达到";
    public static string str2 = "级即可领取";
    public static string str3 = "钻石";
    public static string str4 = "剩余钻石:";
    public static string str5 = "参与本次理财需充值：";
    public static string str6 = "元";
    public static string str7 = "本次理财需投资：";
    public static string str8 = "本次理财最高可获得：";
    public static string str9 = "投资";
    public static string str10 = "获得";
    public static string str11 = "恭喜！您已参与所有特约理财计划！";
    public static string str12 = "钻石不足！";
}

//联运理财活动
public class MoneyActivityChange : MonoBehaviour
{
    /// <summary>
    /// Recharge amount counted toward the activity. WealthChange.IsCanJoin compares it with a
    /// tier's requirement.
    /// </summary>
    public static ObscuredInt m_rmb = 0;
    public static GameObject m_moneyActivity = null;
    public static ObscuredInt m_isOpenMoney = 0;
    /// <summary>
    /// Blocks a second instantiation; only CloseMoneyActivity clears it.
    /// </summary>
    private static bool m_isOpen = false;

    void Awake()
    {
        MoneyActivitySave.LoadActivityRmb();
        MoneyActivitySave.LoadAll();
    }
    void OnDestroy()
    {
    }
    // Use this for initialization
    void Start()
    {

    }

    public static void OpenMoneyActivity()
    {
        if (m_isOpen == false)
        {
            m_isOpen = true;
            // The instance is renamed so that CloseMoneyActivity can later locate it with
            // GameObject.Find.
            m_moneyActivity = Instantiate(Resources.Load("MoneyActivity/moneyActivity"), Vector3.zero, Quaternion.identity) as GameObject;
            m_moneyActivity.name = "moneyActivity";
            // 打开过理财活动: 此后的充值计入活动(MoneyActivitySave.SaveActivityRmb)
            m_isOpenMoney = 1;
            // Saving here persists the opened flag at once, so the recharge total is written on
            // later runs as well.
            MoneyActivitySave.SaveAll();
        }

    }
    public void CloseMoneyActivity()
    {
        m_isOpen = false;
        // Relies on the name assigned in OpenMoneyActivity.
        Destroy(GameObject.Find("moneyActivity"));
    }
    public void OpenWealth()
    {
        WealthChange.OpenWealthActivity();
    }
    public void OpenGrowUp()
    {
        GrowUpActivity.OpenWealthActivity();
    }
}


//理财活动存储
public class MoneyActivitySave
{
    public static void SaveActivityRmb()
    {
        // Before the hub has been opened once, the recharge total is not written.
        if ((int)MoneyActivityChange.m_isOpenMoney == 1)
        {
            PlayerPrefs.SetInt("activity_rmb", MoneyActivityChange.m_rmb);
        }
    }

    public static void LoadActivityRmb()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install starts with no
        // counted recharge.
        MoneyActivityChange.m_rmb = PlayerPrefs.GetInt("activity_rmb");
    }

    public static void SaveAll()
    {
        PlayerPrefs.SetInt("m_yet_join", GrowUpActivity.m_yet_join);
        PlayerPrefs.SetInt("m_reward_id", GrowUpActivity.m_reward_id);
        // Keys carry the index as a suffix, such as "m_isGetReward0". The array length decides how
        // many keys are written and read, so changing the array size changes which keys are used.
        for (var i = 0; i < GrowUpActivity.m_isGetReward.Length; i++)
        {
            PlayerPrefs.SetInt("m_isGetReward" + i, GrowUpActivity.m_isGetReward[i]);
        }
        PlayerPrefs.SetInt("m_wealthIndex", WealthChange.m_wealthIndex);
        for (var i = 0; i < WealthChange.m_getDiamonds.Length; i++)
        {
            PlayerPrefs.SetInt("m_getDiamonds" + i, WealthChange.m_getDiamonds[i]);
        }
        PlayerPrefs.SetInt("money_m_isOpen", MoneyActivityChange.m_isOpenMoney);
    }
    public static void LoadAll()
    {
        // Missing keys load as 0, which means not joined, cursor at the first row, and nothing
        // opened.
        GrowUpActivity.m_yet_join = PlayerPrefs.GetInt("m_yet_join");
        GrowUpActivity.m_reward_id = PlayerPrefs.GetInt("m_reward_id");
        for (var i = 0; i < GrowUpActivity.m_isGetReward.Length; i++)
        {
            GrowUpActivity.m_isGetReward[i] = PlayerPrefs.GetInt("m_isGetReward" + i);
        }
        WealthChange.m_wealthIndex = PlayerPrefs.GetInt("m_wealthIndex");
        for (var i = 0; i < WealthChange.m_getDiamonds.Length; i++)
        {
            WealthChange.m_getDiamonds[i] = PlayerPrefs.GetInt("m_getDiamonds" + i);
        }
        MoneyActivityChange.m_isOpenMoney = PlayerPrefs.GetInt("money_m_isOpen");
    }
}
