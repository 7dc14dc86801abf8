/*
 * Keeps the player's local progress and settings in Unity PlayerPrefs, with some values sent
 * through the anti-cheat ObscuredPrefs store instead, behind one instance built eagerly at class
 * load. Many members are small load/save pairs over a single key, often accumulators that read,
 * add and write back. A few areas also hold in-memory copies that must be loaded before use and
 * saved after changes. These are ModeGroup for per-mode level states and stars (built by
 * InitModeData, filled by LoadModeData, written by SaveModeData), GoldenTimesDict for per-mode
 * counters, and the online-reward arrays. List-like data such as guns, skills, rank awards and
 * redeemed codes is kept as SaveUtilty arrays, often alongside per-ID keys, while several methods
 * read config tables or push values into other managers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using static GameDefine;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Random = UnityEngine.Random;

public class SaveManager
{
    /// <summary>
    /// Row count of the mode table, set by InitModeData; LoadModeData and SaveModeData loop up to
    /// it, so those loops only see modes once InitModeData has run.
    /// </summary>
    public ObscuredInt ModeCount;
    /// <summary>
    /// Per-mode level data keyed by the mode table's ID column. It stays null until InitModeData
    /// runs, which is why the adventure-level helpers further down call LoadModeData when they find
    /// it null; every InitModeData call replaces it with a fresh dictionary.
    /// </summary>
    public Dictionary<int, ModeData> ModeGroup;
    private int[] m_levelStatus;
    private int[] m_levelStar;
    private int[] m_itemNum;
    private int[] m_guide;

    /// <summary>
    /// In-memory copy of each mode's counter stored under "GoldenTimes" plus the mode number.
    /// InitGoldenTimes fills it once and ResetGoldenTimes rebuilds it; LoadGoldenTimes and
    /// SaveGoldenTimes only see modes already in it.
    /// </summary>
    public Dictionary<EN_MODETYPE, ObscuredInt> GoldenTimesDict = new Dictionary<EN_MODETYPE, ObscuredInt>();
    /// <summary>
    /// How many adventure star entries GetAllStarCount adds up; the star array it reads must hold
    /// at least this many entries.
    /// </summary>
    public ObscuredInt m_maxLevelCount = 120;

    /// <summary>
    /// Private so that m_instance stays the only instance.
    /// </summary>
    private SaveManager()
    {
        
    }

    /// <summary>
    /// Built by the static field initializer, so Instance is ready on first use and needs no setup
    /// call.
    /// </summary>
    private static SaveManager m_instance = new SaveManager();

    public static SaveManager Instance
    {
        get { return m_instance; }
    }

    public ObscuredInt LoadEnterPVPCount()
    {
        // Kept in ObscuredPrefs rather than plain PlayerPrefs, with 0 as the value before anything
        // is saved.
        return ObscuredPrefs.GetInt("enter_pvp_count", 0);
    }

    public void SaveEnterPVPCount(ObscuredInt addNum)
    {
        // Read, add, write back: addNum is added to the stored count, so a negative addNum lowers
        // it, and nothing caps the total.
        ObscuredInt value = ObscuredPrefs.GetInt("enter_pvp_count", 0);
        value += addNum;
        ObscuredPrefs.SetInt("enter_pvp_count", value);
    }

    public void ResetEnterPVPCount()
    {
        ObscuredPrefs.SetInt("enter_pvp_count", 0);
    }

    public bool IsFirstEnterBase()
    {
        // Defaults to true, so a player with no saved key counts as entering for the first time
        // until SaveFirstEnterBase stores false.
        return ObscuredPrefs.GetBool("first_enter_base", true);
    }

    public void SaveFirstEnterBase()
    {
        ObscuredPrefs.SetBool("first_enter_base", false);
    }

    public int GetBaseLevel()
    {
        // Read through ObscuredPrefs to pair with SetBaseLevel, which writes through the same
        // store.
        return ObscuredPrefs.GetInt("player_base_level");
    }

    public void SetBaseLevel(int level)
    {
        ObscuredPrefs.SetInt("player_base_level", (int)level);
    }

    public ObscuredInt IsGotScoreReward(int id)
    {
        // The reward id is appended to the key, so id 3 reads "pvp_score_reward_id3"; the result
        // is 0 for a reward never recorded. Plain PlayerPrefs is used here, unlike the
        // ObscuredPrefs calls above.
        ObscuredInt value = PlayerPrefs.GetInt("pvp_score_reward_id" + id, 0);
        return value;
    }

    public void GetScoreReward(int id, ObscuredInt state)
    {
        // Only records the state for the id under the key IsGotScoreReward reads; no reward is
        // handed out here.
        PlayerPrefs.SetInt("pvp_score_reward_id" + id, state);
    }

    public ObscuredInt IsGotDayRankReward()
    {
        // Holds whatever int GetDayRankReward was last given, 0 before the first claim.
        ObscuredInt value = PlayerPrefs.GetInt("pvp_day_rank_reward", 0);
        return value;
    }

    public void GetDayRankReward(ObscuredInt reward_timestamp)
    {
        // Stores the caller's timestamp as is; IsGotDayRankReward returns it unchanged.
        PlayerPrefs.SetInt("pvp_day_rank_reward", reward_timestamp);
    }

    public ObscuredInt IsGotWeekRankReward()
    {
        // Same scheme as the day reward, on its own key.
        ObscuredInt value = PlayerPrefs.GetInt("pvp_week_rank_reward", 0);
        return value;
    }

    public void GetWeekRankReward(ObscuredInt reward_timestamp)
    {
        PlayerPrefs.SetInt("pvp_week_rank_reward", reward_timestamp);
    }

    public ObscuredFloat GetHonor()
    {
        // Float read with 0 as the value for a fresh save.
        ObscuredFloat honor = PlayerPrefs.GetFloat("LocalRecentlyHonor", 0);
        return honor;
    }

    public void SaveHonor(ObscuredFloat honor)
    {
        PlayerPrefs.SetFloat("LocalRecentlyHonor", honor);
    }

    public void DeleteLocalOrder()
    {
        // The order id is read first because the second key to delete is built from it.
        string curOrder = PlayerPrefs.GetString("UnUploadOrder");
        if (string.IsNullOrEmpty(curOrder))
        {
            // With no pending order there is nothing to delete and neither key is touched.
            return;
        }
        PlayerPrefs.DeleteKey("UnUploadOrder");
        PlayerPrefs.DeleteKey("UnUploadOrderBuyNum" + curOrder);
    }

    /// <summary>
    /// 临时存储订单关键内容到本地的方法
    /// </summary>
    public void SaveUnUploadOrder(uint id, uint curBuyNum)
    {
        // Only one pending order is kept: a new id replaces the old one in UnUploadOrder, and the
        // buy count goes under a key with the id appended, so id 12 with count 3 stores "12" and
        // UnUploadOrderBuyNum12 = 3.
        PlayerPrefs.SetString("UnUploadOrder", id.ToString());
        PlayerPrefs.SetInt("UnUploadOrderBuyNum" + id.ToString(), (int) curBuyNum);
    }

    /// <summary>
    /// 获取未上传到数据中心的订单 没有的时候返回null
    /// </summary>
    public pvp.RMBSynPackgeReq GetUnUploadOrder()
    {
        // Null means no pending order; this is the same empty test DeleteLocalOrder uses.
        string id = PlayerPrefs.GetString("UnUploadOrder");
        if (string.IsNullOrEmpty(id))
            return null;

        // Apart from the id and buy count, every field below is rebuilt from current config and
        // current saved totals.
        pvp.RMBSynPackgeReq param = new pvp.RMBSynPackgeReq();

        // Int32.Parse throws FormatException if the stored id isn't a plain integer;
        // SaveUnUploadOrder writes it from a uint.
        int packageID = Int32.Parse(id);
        int curNum = PlayerPrefs.GetInt("UnUploadOrderBuyNum" + id);
        // The package id doubles as the BuyManager kind, and that kind's goodUnit supplies
        // money_type.
        var kindInfo = BuyManager.GetInstance().GetKindsById((BuyManager.EN_KindType)packageID);
        param.packge_info = new pvp.PackgeInfo();
        param.packge_info.packge_ID = (uint)packageID;
        // The package count is fixed at 1; how many times it was bought travels separately in
        // cur_buy_num.
        param.packge_info.packge_num = 1;
        param.packge_info.cur_buy_num = (uint)curNum;
        param.packge_info.money_type = (uint) kindInfo.goodUnit;
        param.statistics_info = new pvp.RMBStatisticsInfo();
        param.statistics_info.pay_platform_type = GlobalData.PayPlatform;
        param.statistics_info.etatistics_uid = FunctionSwitch.UID;
        // Both totals are read at call time, so spending recorded after the order was saved is
        // included; LoadCostMoney also refreshes the CostMoney field.
        param.statistics_info.total_money = (uint)LoadCostMoney();
        param.statistics_info.cur_money = (uint)LoadHonorCostMoney();
        return param;
    }

    public void InitGoldenTimes()
    {
        // Runs only while the dictionary is empty, so a second call keeps the in-memory counters,
        // including any changed by SaveGoldenTimes.
        if (GoldenTimesDict.Count == 0)
        {
            int num = golden_mode.Instance().num();
            for (int i = 0; i < num; i++)
            {
                // Each golden_mode row's "no" value becomes both the key suffix and the dictionary
                // key; a repeated number would make Add throw ArgumentException.
                int id = golden_mode.Instance().getInt(i, "no");
                // A fresh save starts each mode at 1.
                ObscuredInt goldenTime = PlayerPrefs.GetInt("GoldenTimes" + id.ToString(), 1);
                // The second read only changes the result for an unset key, where mode 105 starts
                // at 3 instead of 1; a stored value comes back the same from both reads.
                if (id == 105)
                {
                    goldenTime = PlayerPrefs.GetInt("GoldenTimes" + id.ToString(), 3);
                }
                GoldenTimesDict.Add((EN_MODETYPE) id, goldenTime);
            }
        }
    }

    public ObscuredInt LoadGoldenTimes(EN_MODETYPE type)
    {
        // TryGetValue leaves the type's default in value when the mode isn't cached, for instance
        // before InitGoldenTimes has run; no exception is thrown.
        ObscuredInt value = 0;
        GoldenTimesDict.TryGetValue(type,out value);
        return value;
    }

    public ObscuredInt SaveGoldenTimes(EN_MODETYPE type,int addNum = 0)
    {
        // Only cached modes are updated and saved; for any other mode nothing is written and the
        // default is returned. Example: cached 3 with addNum -1 stores and returns 2, while addNum
        // 0 just rewrites the current value.
        ObscuredInt value = 0;
        if (GoldenTimesDict.TryGetValue(type,out value))
        {
            value += addNum;
            GoldenTimesDict[type] = value;
            PlayerPrefs.SetInt("GoldenTimes" + ((int)type).ToString(),value);
        }
        return value;
    }

    public void ResetGoldenTimes()
    {
        // Clearing first lets the loop Add every mode again without duplicate-key errors.
        GoldenTimesDict.Clear();
        int num = golden_mode.Instance().num();
        for (int i = 0; i < num; i++)
        {
            int id = golden_mode.Instance().getInt(i, "no");
            // Every mode is written back to its starting value of 1, the same default
            // InitGoldenTimes uses.
            PlayerPrefs.SetInt("GoldenTimes" + id.ToString(), 1);
            if (id == 105)
            {
                // For mode 105 the 1 written just above is overwritten with 3, keeping store and
                // dictionary in step with InitGoldenTimes' defaults.
                PlayerPrefs.SetInt("GoldenTimes" + id.ToString(),3);
                GoldenTimesDict.Add((EN_MODETYPE)id, 3);
            }
            else
            {
                GoldenTimesDict.Add((EN_MODETYPE)id,1);
            }

            // Each mode's buy count also goes back to 1, the value LoadGoldenTimesBuyCount reports
            // for an unset key.
            SaveGoldenTimesBuyCount((EN_MODETYPE)id, 1);
        }
    }

    public DateTime LoadGoldenTimesEnterTime(EN_MODETYPE type)
    {
        var key = "GoldenTimesEnterTime" + ((int)type).ToString();
        // The fallback is a fixed date turned into text, so an unset key parses back to that date.
        var time = new DateTime(1970, 1, 1, 0, 0, 1).ToString();
        // Convert.ToDateTime parses with the current culture; text that doesn't parse throws
        // FormatException, so whatever SaveGoldenTimesEnterTime stores has to be in a form it
        // accepts.
        var Time = Convert.ToDateTime(PlayerPrefs.GetString(key, time));
        return Time;
    }

    public void SaveGoldenTimesEnterTime(EN_MODETYPE type, string enterTime)
    {
        // The text is stored unchanged; LoadGoldenTimesEnterTime is the one that parses it.
        PlayerPrefs.SetString("GoldenTimesEnterTime" + ((int)type).ToString(),enterTime);
    }

    public int LoadGoldenTimesBuyCount(EN_MODETYPE type)
    {
        // Default 1 matches what ResetGoldenTimes writes.
        int value = PlayerPrefs.GetInt("GoldenTimesBuyCount" + ((int)type).ToString(), 1);
        return value;
    }

    public void SaveGoldenTimesBuyCount(EN_MODETYPE type, int saveNum)
    {
        PlayerPrefs.SetInt("GoldenTimesBuyCount" + ((int)type).ToString(), saveNum);
    }

    public ObscuredFloat GetLuckyValue(int type)
    {
        // One float per type, keyed by the type number appended to "LuckyValue".
        ObscuredFloat value = PlayerPrefs.GetFloat("LuckyValue" + type.ToString(),0);
        return value;
    }

    public void SaveLuckyValue(int type, ObscuredFloat count)
    {
        // Read, add, cap: only the top is clamped, so 95 + 10 stores 100 while 40 - 50 stores -10.
        ObscuredFloat value = PlayerPrefs.GetFloat("LuckyValue" + type.ToString(), 0);
        value += count;
        if (value >= 100f)
        {
            value = 100f;
        }
        PlayerPrefs.SetFloat("LuckyValue" + type.ToString(), value);
    }

    public void ResetLuckValue(int type)
    {
        // Besides zeroing the value, the GetFinalReward flag for the same type is reset to 0.
        PlayerPrefs.SetFloat("LuckyValue" + type.ToString(), 0);
        PlayerPrefs.SetInt("GetFinalReward" + type.ToString(), 0);
    }

    public bool GetAssistAim()
    {
        // Stored as 1 or 0; any other number reads as off.
        return PlayerPrefs.GetInt("AssistAim", 0) == 1;
    }

    public void SaveAssistAim(bool state)
    {
        int value = -1;
        // The -1 above is replaced straight away, so only 1 or 0 reaches the store.
        value = state ? 1 : 0;
        PlayerPrefs.SetInt("AssistAim", value);
    }

    public int LoadGiftPushTotalCount()
    {
        return PlayerPrefs.GetInt("GiftPushTotalCount",0);
    }

    public void SaveGiftPushTotalCount(int addCount)
    {
        // Read-add-write through LoadGiftPushTotalCount, with no upper limit.
        int value = LoadGiftPushTotalCount();
        value += addCount;
        PlayerPrefs.SetInt("GiftPushTotalCount", value);
    }

    public void ResetGiftPushTotalCount()
    {
        PlayerPrefs.SetInt("GiftPushTotalCount",0);
    }

    public int GetChapterDimandFlag(int chapter)
    {
        int flag = 0;
        // The chapter number is appended to "Chapter_"; the result is 0 when no flag was set.
        flag = PlayerPrefs.GetInt("Chapter_" + chapter, 0);
        return flag;
    }

    public void SetChapterDimandFlag(int chapter, int flag)
    {
        PlayerPrefs.SetInt("Chapter_" + chapter, flag);
    }

    public int LoadTodayFaileNum()
    {
        // Failure counter, 0 on a fresh save.
        var value = PlayerPrefs.GetInt("TodayBattleFaile",0);
        return value;
    }

    public void SaveTodayFaileNum(int count)
    {
        // Added to rather than replaced. clearDailyData does not touch this key, so it only
        // returns to 0 through ResetTodayFialeNum.
        var value = PlayerPrefs.GetInt("TodayBattleFaile", 0);
        value += count;
        PlayerPrefs.SetInt("TodayBattleFaile",value);
    }

    public void ResetTodayFialeNum()
    {
        PlayerPrefs.SetInt("TodayBattleFaile",0);
    }
    #region Time Save

    /// <summary>
    /// 初始化mode数据
    /// </summary>
    public void InitModeData()
    {
        // ModeCount takes the row count; the loop then walks rows 0 to count - 1 by position.
        ModeCount = mode.Instance().num();
        ModeGroup = new Dictionary<int, ModeData>();
        for (int i = 0; i < ModeCount; i++)
        {
            ModeData tmp = new ModeData();
            int id = mode.Instance().getInt(i, "ID");
            tmp.ID = id;
            // The remaining columns are looked up by the ID as text, so IDs are expected to be
            // unique in the table.
            tmp.ModeName = mode.Instance().getById(id.ToString(), "ModeName");
            tmp.LevelCount = mode.Instance().getIntById(id.ToString(), "LevelCount");
            tmp.LockState = mode.Instance().getIntById(id.ToString(), "LockState");
            // Modes with no levels keep null LevelStates and LevelStars; LoadModeData and
            // SaveModeData check LevelCount before touching them.
            if (tmp.LevelCount > 0)
            {
                tmp.LevelStates = new int[tmp.LevelCount];
                tmp.LevelStars = new int[tmp.LevelCount];
            }
            // Add throws ArgumentException on a repeated ID.
            ModeGroup.Add(id,tmp);
        }
    }

    /// <summary>
    /// 读取mode数据
    /// </summary>
    public void LoadModeData()
    {
        // Always rebuilds ModeGroup from the table first, so any in-memory change not yet written
        // by SaveModeData is lost.
        InitModeData();
        for (int i = 0; i < ModeCount; i++)
        {
            int id = mode.Instance().getInt(i, "ID");
            // A mode with no levels has no arrays to load, so it is skipped and loading goes on
            // with the modes after it.
            if (ModeGroup[id].LevelCount <= 0)
                continue;
            for (int j = 0; j < ModeGroup[id].LevelCount; j++)
            {
                // Keys use the row position i, not the mode ID: the first row's third level reads
                // "Mode0LevelStates2". Reordering the table rows would point a mode at another
                // row's saved data.
                ModeGroup[id].LevelStates[j] = PlayerPrefs.GetInt(("Mode" + i.ToString()) + "LevelStates" + j.ToString(), 0);
                ModeGroup[id].LevelStars[j] = PlayerPrefs.GetInt(("Mode" + i.ToString()) + "LevelStars" + j.ToString(), 0);
                // The first level of every mode is raised to state 1 when nothing is saved for it,
                // so level 1 is open on a new save.
                if (j == 0 && ModeGroup[id].LevelStates[j] == 0)
                {
                    ModeGroup[id].LevelStates[j] = 1;
                }
            }
        }
    }

    /// <summary>
    /// 储存mode数据
    /// </summary>
    public void SaveModeData()
    {
        // Writes every level of every mode on each call, so each SetModeLevel or SetModeStar
        // rewrites the whole set of level keys.
        for (int i = 0; i < ModeCount; i++)
        {
            int id = mode.Instance().getInt(i, "ID");
            if (ModeGroup[id].LevelCount > 0)
            {
                for (int j = 0; j < ModeGroup[id].LevelCount; j++)
                {
                    // Same row-position key scheme that LoadModeData reads.
                    PlayerPrefs.SetInt(("Mode" + i.ToString()) + "LevelStates" + j.ToString(), ModeGroup[id].LevelStates[j]);
                    PlayerPrefs.SetInt(("Mode" + i.ToString()) + "LevelStars" + j.ToString(), ModeGroup[id].LevelStars[j]);
                }
            }
        }
    }

    /// <summary>
    /// 设置模块关卡状态及星数
    /// </summary>
    /// <param name="modeType"></param>
    /// <param name="level">从1开始</param>
    /// <param name="state"></param>
    public void SetModeLevel(EN_MODETYPE modeType, ObscuredInt level, ObscuredInt state)
    {
        // level is 1-based, so level 1 is index 0. A level of 0 or one above LevelCount throws
        // IndexOutOfRangeException, and ModeGroup must already be loaded.
        ModeGroup[(int)modeType].LevelStates[level - 1] = state;
        // Saved right away, so a single change costs a full SaveModeData.
        SaveModeData();
    }

    public void SetModeStar(EN_MODETYPE modeType, ObscuredInt level, ObscuredInt count)
    {
        // Same 1-based indexing and immediate full save as SetModeLevel.
        ModeGroup[(int)modeType].LevelStars[level - 1] = count;
        SaveModeData();
    }
    
    /// <summary>
    /// 兼容以前新增关卡导致的关卡states数据错乱问题
    /// </summary>
    public void ModeDataCompatible()
    {
        // Only mode 1 is touched.
        int modeId = 1;
        for (int i = 0; i < ModeGroup[modeId].LevelCount; i++)
        {
            // True only for i from 20 to 39, pairing each of those levels with i + 20 (40 to 59),
            // so the mode needs at least 60 levels. For i = 25: state[25] empty with state[45] set
            // moves 45 into 25 and clears 45; both set swaps them; state[45] empty leaves both
            // alone.
            if (i + 20 >= 40 && i + 20 <= 59)
            {
                if (ModeGroup[modeId].LevelStates[i] == 0 && ModeGroup[modeId].LevelStates[i + 20] != 0)
                {
                    ModeGroup[modeId].LevelStates[i] = ModeGroup[modeId].LevelStates[i + 20];
                    ModeGroup[modeId].LevelStars[i] = ModeGroup[modeId].LevelStars[i + 20];
                    ModeGroup[modeId].LevelStates[i + 20] = 0;
                    ModeGroup[modeId].LevelStars[i + 20] = 0;
                }
                else if (ModeGroup[modeId].LevelStates[i] != 0 && 
                    ModeGroup[modeId].LevelStates[i + 20] != 0)
                {
                    int tmpState = ModeGroup[modeId].LevelStates[i];
                    int tmpStars = ModeGroup[modeId].LevelStars[i];
                    ModeGroup[modeId].LevelStates[i] = ModeGroup[modeId].LevelStates[i + 20];
                    ModeGroup[modeId].LevelStars[i] = ModeGroup[modeId].LevelStars[i + 20];
                    ModeGroup[modeId].LevelStates[i + 20] = tmpState;
                    ModeGroup[modeId].LevelStars[i + 20] = tmpStars;
                }
            }
        }
        // The result is written with SaveModeData, which also rewrites every other mode.
        SaveModeData();
    }

    /// <summary>
    /// 读取本地的排名数据
    /// </summary>
    /// <returns></returns>
    public RankData LoadRankData()
    {
        // Missing or empty saved text gives a default RankData instead of null.
        RankData rankData = new RankData();
        string saveString = PlayerPrefs.GetString("mySelfRankData");
        if (!string.IsNullOrEmpty(saveString))
        {
            // The saved text is split on commas, so it has to be in the form SaveRankData writes
            // through RankData.ToString.
            rankData.StringToData(saveString.Split(','));
        }
        return rankData;
    }

    /// <summary>
    /// 储存本地的排名数据
    /// </summary>
    /// <param name="data"></param>
    public void SaveRankData(RankData data)
    {
        // Whatever RankData.ToString returns is stored; LoadRankData splits it on commas.
        PlayerPrefs.SetString("mySelfRankData", data.ToString());
    }

    /// <summary>
    /// 读取对手数据
    /// </summary>
    /// <returns></returns>
    public List<RankData> LoadArrayRank()
    {
        // One array element per opponent, each a comma-separated RankData in the same form
        // LoadRankData reads.
        string[] tmp = SaveUtilty.GetStringArray("EnemyNetRankData");
        List<RankData> datas = new List<RankData>();
        if (tmp.Length > 0)
        {
            for (int i = 0; i < tmp.Length; i++)
            {
                datas.Add(new RankData());
                // The list index equals the array index because entries are added in order.
                datas[i].StringToData(tmp[i].Split(','));
            }
            return datas;
        }
        return datas;
    }

    /// <summary>
    /// 储存对手数据
    /// </summary>
    /// <param name="datas"></param>
    public void SaveArrayRank(List<RankData> datas)
    {
        // Array position follows list order, which LoadArrayRank keeps on the way back.
        string[] tmp = new string[datas.Count];
        for (int i = 0; i < datas.Count; i++)
        {
            tmp[i] = datas[i].ToString();
        }
        SaveUtilty.SetStringArray("EnemyNetRankData", tmp);
    }

    /// <summary>
    /// 读取网络排行数据
    /// </summary>
    /// <returns></returns>
    public List<ST_NETRANKAWARD> LoadNetAwards()
    {
        // Each element holds one entry's awards as "type,id,num:" groups, the form SaveNetAwards
        // writes; "1,20,5:" gives one ObjectInfo with type 1, id 20 and count 5.
        string[] tmp = SaveUtilty.GetStringArray("NetRankAwards");
        List<ST_NETRANKAWARD> datas = new List<ST_NETRANKAWARD>();
        if (tmp.Length > 0)
        {
            for (int i = 0; i < tmp.Length; i++)
            {
                ST_NETRANKAWARD tmpAwards = new ST_NETRANKAWARD();
                tmpAwards.awards = new List<ObjectInfo>();
                // Splitting on ':' leaves an empty last piece because each group ends with a
                // colon.
                string[] temps = tmp[i].Split(':');
                for (int j = 0; j < temps.Length; j++)
                {
                    // The loop stops at the first empty piece, which is normally that trailing
                    // one; any group after an empty piece is not read.
                    if(string.IsNullOrEmpty(temps[j])) break;
                    string[] temObjInfo = temps[j].Split(',');
                    ObjectInfo objInfo = new ObjectInfo();
                    // Each group must have three integer fields; fewer throws
                    // IndexOutOfRangeException and a non-number throws FormatException.
                    objInfo.objectType = (EN_ObjectType)int.Parse(temObjInfo[0]);
                    objInfo.objectId = int.Parse(temObjInfo[1]);
                    objInfo.objectNum = int.Parse(temObjInfo[2]);
                    tmpAwards.awards.Add(objInfo);
                }
                datas.Add(tmpAwards);
            }
            return datas;
        }
        return datas;
    }
    /// <summary>
    /// 储存网络排行数据
    /// </summary>
    /// <param name="datas"></param>
    public void SaveNetAwards(List<ST_NETRANKAWARD> datas)
    {
        // Array elements line up with the list by index.
        string[] tmp = new string[datas.Count];
        for (int i = 0; i < datas.Count; i++)
        {
            List<ObjectInfo> tmpObjInfos = datas[i].awards;
            string objInfo = string.Empty;
            for (int j = 0; j < tmpObjInfos.Count; j++)
            {
                // The enum is written as its number so LoadNetAwards can int.Parse it back.
                objInfo = string.Format("{0},{1},{2}",(int)datas[i].awards[j].objectType,datas[i].awards[j].objectId,datas[i].awards[j].objectNum);
                // tmp[i] starts null and C# concatenation treats that as empty, so the first award
                // gives "1,20,5:" and later ones are appended after it.
                tmp[i] += string.Format("{0}:", objInfo);
            }
        }
        SaveUtilty.SetStringArray("NetRankAwards",tmp);
    }

    /// <summary>
    /// 读取阶段奖励领取数据
    /// </summary>
    /// <returns></returns>
    public ST_POWERSTAGE[] LoadPowerStage()
    {
        // Row ids 1 to num are looked up in endless_level_reward, so the table is read as if its
        // ids run 1 to num without gaps.
        int length = endless_level_reward.Instance().num();
        ST_POWERSTAGE[] tmp = new ST_POWERSTAGE[length];
        for (int i = 1; i <= length; i++)
        {
            tmp[i-1].m_id = i;
            tmp[i - 1].m_wave = endless_level_reward.Instance().getIntById(i.ToString(), "lock");
            tmp[i - 1].m_rewardID = endless_level_reward.Instance().getIntById(i.ToString(), "reward_ID");
            tmp[i - 1].m_describe = endless_level_reward.Instance().getById(i.ToString(), "describe");
            // The save key is zero-based: row id 1 reads "RankPowerStage0", matching the array
            // index SavePowerStage writes.
            tmp[i - 1].m_state = PlayerPrefs.GetInt("RankPowerStage" + (i - 1).ToString(), 0);
        }
        return tmp;
    }

    /// <summary>
    /// 储存阶段奖励领取数据
    /// </summary>
    /// <param name="powerStage"></param>
    public void SavePowerStage(ST_POWERSTAGE[] powerStage)
    {
        // Only m_state is kept; wave, reward and text come from the table on each load.
        for (int i = 0; i < powerStage.Length; i++)
        {
            PlayerPrefs.SetInt("RankPowerStage" + i.ToString(),powerStage[i].m_state);
        }
    }

    /// <summary>
    /// 读取排行奖励领取数据
    /// </summary>
    /// <returns></returns>
    public ST_RANKAWARD[] LoadRankAward()
    {
        // One entry per ranking_list row, ranks 1 to num.
        int length = ranking_list.Instance().num();
        ST_RANKAWARD[] tmp = new ST_RANKAWARD[length];

        for (int i = 1; i <= length; i++)
        {
            tmp[i - 1].m_rank = i;
        }
        // States and rewards are two parallel arrays written together by SaveRankAward.
        int[] arrState = SaveUtilty.GetIntArray("RankAwards");
        int[] arrReward = SaveUtilty.GetIntArray("RankAwards_reward");
        // No saved states means this is the first load, so rewards are rolled. Nothing is saved
        // here, so until SaveRankAward runs each load rolls again.
        if (arrState.Length <= 0)
        {
            ///第一次进入PVP,随机抽取奖励
            for (int j = 0; j < length; j++)
            {
                tmp[j].m_state = 0;
                int id = ranking_list.Instance().getIntById(tmp[j].m_rank.ToString(), "reward_ID1");
                // A reward_ID1 of -1 marks a rank with no reward: it gets reward -1 and state 3
                // and skips the roll and the overrides below.
                if (id == -1)
                {
                    tmp[j].m_rewardID = -1;
                    tmp[j].m_state = 3;
                    continue;
                }
                int id2 = ranking_list.Instance().getIntById(tmp[j].m_rank.ToString(), "reward_ID2");
                // Random.Range with ints excludes the upper bound, hence id2 + 1: for 5 and 8 the
                // result is 5, 6, 7 or 8.
                tmp[j].m_rewardID = Random.Range(id,id2 + 1);
                // Rank 1's rolled reward is replaced when WeaponDataManager reports gun 1306 as
                // not owned.
                if (j == 0)
                {
                    if (WeaponDataManager.instance.IsNoHaveGunById(1306))
                    {
                        tmp[j].m_rewardID = 10100;
                    }
                    else
                    {
                        continue;
                    }
                }
                // Rank 5 (index 4) gets the same treatment keyed on gun 1106.
                if (j == 4)
                {
                    if (WeaponDataManager.instance.IsNoHaveGunById(1106))
                    {
                        tmp[j].m_rewardID = 10500;
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            return tmp;
        }
        else
        {
            // Entries are taken by position, so both saved arrays need at least as many entries as
            // ranking_list has rows.
            for (int p = 0; p < length; p++)
            {
                tmp[p].m_state = arrState[p];
                tmp[p].m_rewardID = arrReward[p];
                // On every restored load, rank 1's reward is replaced while gun 1304 is not owned,
                // even though a reward was saved.
                if (p == 0)
                {
                    if (WeaponDataManager.instance.IsNoHaveGunById(1304))
                    {
                        tmp[p].m_rewardID = 10100;
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            return tmp;
        }
    }

    /// <summary>
    /// 储存排行奖励领取数据
    /// </summary>
    /// <param name="rankAward"></param>
    public void SaveRankAward(ST_RANKAWARD[] rankAward)
    {
        // Position in the input becomes the array index LoadRankAward reads back.
        int[] arrState = new int[rankAward.Length];
        int[] arrReward = new int[rankAward.Length];
        for (int i = 0; i < arrState.Length; i++)
        {
            arrState[i] = rankAward[i].m_state;
            arrReward[i] = rankAward[i].m_rewardID;
        }
        SaveUtilty.SetIntArray("RankAwards",arrState);
        SaveUtilty.SetIntArray("RankAwards_reward", arrReward);
    }

    /// <summary>
    /// 读取玩家充钱数
    /// </summary>
    /// <returns></returns>
    public float LoadCostMoney()
    {
        // The result is also cached in CostMoney.
        CostMoney = PlayerPrefs.GetFloat("TotalCostMoney", 0);
        return CostMoney;
    }

    public void SaveCostMoney(float addMoney)
    {
        // Read-add-write on the running total; a negative amount lowers it.
        ObscuredFloat totalMoney = LoadCostMoney();
        totalMoney += (ObscuredFloat)addMoney;
        PlayerPrefs.SetFloat("TotalCostMoney", totalMoney);
    }

    public ObscuredFloat LoadHonorCostMoney()
    {
        // A running total kept apart from TotalCostMoney; GetUnUploadOrder sends it as cur_money.
        ObscuredFloat honorCostMoney = PlayerPrefs.GetFloat("PVPHonorCostMoney", 0);
        return honorCostMoney;
    }

    ///<summary>
    ///保存一次连胜砸碎充值金额
    ///</summary>
    public void SaveHonorCostMoney(ObscuredFloat addMoney)
    {
        // Read-add-write with no clamping.
        ObscuredFloat totalMoney = PlayerPrefs.GetFloat("PVPHonorCostMoney", 0);
        totalMoney += addMoney;
        PlayerPrefs.SetFloat("PVPHonorCostMoney", totalMoney);
    }

    public ObscuredFloat LoadCostDiamond()
    {
        // Running total, 0 on a fresh save.
        ObscuredFloat costDiamond = PlayerPrefs.GetFloat("LocalCostDiamond", 0);
        return costDiamond;
    }

    public void SaveCostDiamond(ObscuredFloat costDiamond)
    {
        // Adds to the stored total rather than replacing it.
        ObscuredFloat local = PlayerPrefs.GetFloat("LocalCostDiamond", 0);
        local += costDiamond;
        PlayerPrefs.SetFloat("LocalCostDiamond", local);
    }

    public ObscuredFloat LoadCostGold()
    {
        ObscuredFloat costGold = PlayerPrefs.GetFloat("LocalCostGold", 0);
        return costGold;
    }

    public void SaveCostGold(ObscuredFloat costGold)
    {
        // Same read-add-write as SaveCostDiamond, on its own key.
        ObscuredFloat local = PlayerPrefs.GetFloat("LocalCostGold", 0);
        local += costGold;
        PlayerPrefs.SetFloat("LocalCostGold",local);
    }

    #endregion

    // 是否在线奖励
    #region OnlineRewards

    public ObscuredInt[] OnlineStates;

    /// <summary>
    /// Last value read by LoadCostMoney.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat CostMoney;

    /// <summary>
    /// Timer compared against the online_time_seconds column; SaveOnlineData persists it as
    /// OnlineCountDownTime.
    /// </summary>
    public float OnlineTime;

    /// <summary>
    /// Thresholds per reward row; CheckState walks them in order and stops at the first one not yet
    /// reached, so the table order matters.
    /// </summary>
    public float[] m_onlineCondition;

    /// <summary>
    /// 读取在线奖励数据
    /// </summary>
    public void LoadOnlineData()
    {
        // Thresholds come from the rows with ids 1 to num.
        m_onlineCondition = new float[online_time_reward.Instance().num()];
        for (int i = 1; i <= m_onlineCondition.Length; i++)
        {
            m_onlineCondition[i - 1] = online_time_reward.Instance().getFloatById(i.ToString(), "online_time_seconds");
        }

        OnlineTime = PlayerPrefs.GetFloat("OnlineCountDownTime", 0);
        OnlineStates = new ObscuredInt[online_time_reward.Instance().num()];
        int onLinecount = PlayerPrefs.GetInt("OnlineCount", 0);
        // OnlineCount records the table size the states were saved with. When it differs, as on a
        // first run or after the table changed size, states and timer are reset in memory and only
        // the new count is saved; the zeros reach the store at the next SaveOnlineData.
        if (onLinecount != online_time_reward.Instance().num())
        {
            PlayerPrefs.SetInt("OnlineCount", online_time_reward.Instance().num());
            OnlineTime = 0;
            for (int i = 0; i < OnlineStates.Length; i++)
            {
                OnlineStates[i] = 0;
            }
        }
        else
        {
            for (int i = 0; i < OnlineStates.Length; i++)
            {
                // States are restored by index from "OnlineStates_" plus the index.
                OnlineStates[i] = PlayerPrefs.GetInt("OnlineStates_" + i.ToString(), 0);
            }
        }
    }

    public void SaveOnlineData()
    {
        // Writes every state and the timer together.
        for (int i = 0; i < OnlineStates.Length; i++)
        {
            PlayerPrefs.SetInt("OnlineStates_" + i.ToString(), OnlineStates[i]);
        }
        PlayerPrefs.SetFloat("OnlineCountDownTime", OnlineTime);
    }

    public void SetOnlineStates(int index, int state)
    {
        // Writes only on a real change, and then saves all states and the timer.
        if (OnlineStates[index] != state)
        {
            OnlineStates[index] = state;
            SaveOnlineData();
        }
    }

    public void CheckState()
    {
        // For thresholds 60, 300 and 900 with OnlineTime 400: indexes 0 and 1 are reached, so a
        // state of 1 there becomes 2; index 2 isn't, so a 0 there becomes 1 and the loop stops. A
        // reached threshold whose state is still 0 stays 0, and rows after the stop are not looked
        // at.
        for (int i = 0; i < m_onlineCondition.Length; i++)
        {
            if (OnlineTime < m_onlineCondition[i])
            {
                if (OnlineStates[i] == 0)
                {
                    SetOnlineStates(i,1);
                }
                break;
            }
            else
            {
                if (OnlineStates[i] == 1)
                {
                    SetOnlineStates(i,2);
                }
            }
        }
    }

    /// <summary>
    /// 重置在线奖励数据
    /// </summary>
    public void ResetOnlineData()
    {
        // Clears memory and then saves it, unlike the count-mismatch reset in LoadOnlineData.
        for (int i = 0; i < OnlineStates.Length; i++)
        {
            OnlineStates[i] = 0;
        }
        OnlineTime = 0;
        SaveOnlineData();
    }

    public bool CheckFirstBuyDiamond()
    {
        // Returns false in every case.
        return false;
    }

    public void FirstBoughtDiamond()
    {
        PlayerPrefs.SetInt("FirstBuyDiamondState",1);
    }

    /// <summary>
    /// 读取商品组数据
    /// </summary>
    /// <param name="kindId"></param>
    public SGood LoadSGoodById(int kindId)
    {
        //取得商品
        SGood tmp = new SGood();
        // The count defaults to 0 under "SGoodsCount" plus the kind id.
        tmp.m_id = kindId;
        tmp.m_count = PlayerPrefs.GetInt("SGoodsCount" + tmp.m_id.ToString(), 0);
        return tmp;
    }

    public void RecodeBuyCount(SGood good, int addCount)
    {
        // Adds to the given good's count and saves it; the int overload below sets a count
        // outright instead.
        good.m_count += addCount;
        SaveSGood(good);
    }

    public void RecodeBuyCount(int kindID, int count)
    {
        // Overwrites the stored count without adding.
        PlayerPrefs.SetInt("SGoodsCount" + kindID.ToString(), count);
    }

    /// <summary>
    /// 储存商品组购买次数
    /// </summary>
    /// <param name="good"></param>
    public void SaveSGood(SGood good)
    {
        // Same key LoadSGoodById reads.
        PlayerPrefs.SetInt("SGoodsCount" + good.m_id.ToString(), good.m_count);
    }

    #endregion OnlineRewards

    // 获取枪墩
    #region 枪墩管理
    public ObscuredInt LoadGunDataIndex()
    {
        // 0 on a fresh save.
        ObscuredInt index = PlayerPrefs.GetInt("GunDataIndex",0);
        return index;
    }

    public void SaveGunDataIndex(ObscuredInt index)
    {
        PlayerPrefs.SetInt("GunDataIndex",index);
    }

    public List<GunData> LoadGunData()
    {
        // GunDataIDArray is the list of unique IDs; each gun's fields live under keys with its ID
        // appended, so ID 7 reads "GunDataWeaponID7".
        int[] indexArray = SaveUtilty.GetIntArray("GunDataIDArray");
        List<GunData> tmpList = new List<GunData>();
        for (int i = 0; i < indexArray.Length; i++)
        {
            GunData data = new GunData();
            data.UniqueID = indexArray[i];
            // Unset fields read as 0.
            data.WeaponID = PlayerPrefs.GetInt("GunDataWeaponID" + indexArray[i]);
            data.WeaponStar = PlayerPrefs.GetInt("GunDataWeaponStar" + indexArray[i]);
            data.Status = PlayerPrefs.GetInt("GunDataStatus" + indexArray[i]);
            data.WeaponBreak = PlayerPrefs.GetInt("GunDataBreak" + indexArray[i]);
            // WeaponID has to be read before this line: when no skill unique ID is stored,
            // SkillDataManager supplies one for that weapon.
            data.SkillUniqueID = PlayerPrefs.GetInt("GunSkillUniqueID" + indexArray[i], SkillDataManager.Instance.GetSkillUniqueID(data.WeaponID));
            tmpList.Add(data);
        }
        return tmpList;
    }

    public void SaveGunData(GunData data)
    {
        // A linear scan decides whether the ID is already listed.
        int[] indexArray = SaveUtilty.GetIntArray("GunDataIDArray");
        bool isHave = false;
        for (int i = 0; i < indexArray.Length; i++)
        {
            if (indexArray[i] == data.UniqueID)
            {
                isHave = true;
            }
        }
        // New IDs are appended at the end, so load order follows the order guns were first saved.
        if (!isHave)
        {
            int[] tmp = new int[indexArray.Length + 1];
            for (int i = 0; i < indexArray.Length; i++)
            {
                tmp[i] = indexArray[i];
            }
            tmp[indexArray.Length] = data.UniqueID;
            SaveUtilty.SetIntArray("GunDataIDArray",tmp);
        }
        // The four fields are written whether or not the ID was new; the skill unique ID key is
        // not written here.
        PlayerPrefs.SetInt("GunDataWeaponID" + data.UniqueID,data.WeaponID);
        PlayerPrefs.SetInt("GunDataWeaponStar" + data.UniqueID, data.WeaponStar);
        PlayerPrefs.SetInt("GunDataStatus" + data.UniqueID, data.Status);
        PlayerPrefs.SetInt("GunDataBreak" + data.UniqueID, data.WeaponBreak);
    }

    public void SaveGunData(List<GunData> dataList)
    {
        // The stored ID list is replaced by this list's order; IDs left out disappear from
        // LoadGunData even though their field keys stay.
        int[] indexArray = new int[dataList.Count];
        int num = dataList.Count;
        for (int i = 0; i < num; i++)
        {
            indexArray[i] = dataList[i].UniqueID;
            PlayerPrefs.SetInt("GunDataWeaponID" + indexArray[i], dataList[i].WeaponID);
            PlayerPrefs.SetInt("GunDataWeaponStar" + indexArray[i], dataList[i].WeaponStar);
            PlayerPrefs.SetInt("GunDataStatus" + indexArray[i], dataList[i].Status);
            PlayerPrefs.SetInt("GunDataBreak" + indexArray[i], dataList[i].WeaponBreak);
        }
        SaveUtilty.SetIntArray("GunDataIDArray", indexArray);
    }

    public void DelGunData(GunData data)
    {
        int[] indexArray = SaveUtilty.GetIntArray("GunDataIDArray");
        // The new list is one shorter than the stored one, so the ID has to appear in it exactly
        // once.
        int[] tmp = new int[indexArray.Length - 1];
        int tmpIdx = 0;
        for (int i = 0; i < indexArray.Length; i++)
        {
            if (indexArray[i] != data.UniqueID)
            {
                tmp[tmpIdx] = indexArray[i];
                tmpIdx += 1;
            }
            else
            {
                continue;
            }
        }
        SaveUtilty.SetIntArray("GunDataIDArray",tmp);
        // Field keys are removed after the shortened list is saved.
        PlayerPrefs.DeleteKey("GunDataWeaponID" + data.UniqueID);
        PlayerPrefs.DeleteKey("GunDataWeaponStar" + data.UniqueID);
        PlayerPrefs.DeleteKey("GunDataStatus" + data.UniqueID);
        PlayerPrefs.DeleteKey("GunDataBreak" + data.UniqueID);
    }

    public ObscuredInt LoadGunSkillDataIndex()
    {
        // 0 on a fresh save.
        ObscuredInt index = PlayerPrefs.GetInt("GunSkillDataIndex", 0);
        return index;
    }

    public void SaveGunSkillDataIndex(ObscuredInt index)
    {
        PlayerPrefs.SetInt("GunSkillDataIndex",index);
    }

    public List<SkillData> LoadGunSkillData() 
    {
        // Same ID-list plus per-ID keys layout as the gun data, under its own keys.
        int[] indexArray = SaveUtilty.GetIntArray("GunSkillDataIDArray");
        List<SkillData> tmpList = new List<SkillData>();
        for (int i = 0; i < indexArray.Length; i++)
        {
            SkillData data = new SkillData();
            data.UniqueID = indexArray[i];
            data.SkillLevel = PlayerPrefs.GetInt("GunSkillDataLevel" + indexArray[i]);
            data.WeaponID = PlayerPrefs.GetInt("GunSkillDataWeaponID" + indexArray[i]);
            // SkillID is not stored: it is looked up in wpnConfig from the saved weapon on each
            // load.
            data.SkillID = wpnConfig.Instance().getIntById(data.WeaponID.ToString(), "skill_ID");
            tmpList.Add(data);
        }
        return tmpList;
    }

    public void SaveGunSkillData(SkillData data)
    {
        // Same append-if-new pattern as SaveGunData.
        int[] indexArray = SaveUtilty.GetIntArray("GunSkillDataIDArray");
        bool isHave = false;
        for (int i = 0; i < indexArray.Length; i++)
        {
            if (indexArray[i] == data.UniqueID)
            {
                isHave = true;
            }
        }

        if (!isHave)
        {
            int[] tmp = new int[indexArray.Length + 1];
            for (int i = 0; i < indexArray.Length; i++)
            {
                tmp[i] = indexArray[i];
            }
            tmp[indexArray.Length] = data.UniqueID;
            SaveUtilty.SetIntArray("GunSkillDataIDArray", tmp);
        }
        // Only level and weapon are saved; SkillID is derived on load.
        PlayerPrefs.SetInt("GunSkillDataLevel" + data.UniqueID,data.SkillLevel);
        PlayerPrefs.SetInt("GunSkillDataWeaponID" + data.UniqueID,data.WeaponID);
    }

    #endregion 枪墩管理

    public void SaveFirstGame(ObscuredInt _isFirstgame)
    {
        PlayerPrefs.SetInt("Firstgame", _isFirstgame);
    }

    public ObscuredInt LoadFirstGame()
    {
        // 0 when never saved.
        return PlayerPrefs.GetInt("Firstgame");
    }

    public void SaveSend500(int Send500)
    {
        PlayerPrefs.SetInt("Send500",Send500);
    }

    public int LoadSend500()
    {
        return PlayerPrefs.GetInt("Send500");
    }

    /// <summary>
    /// 保存游戏版本号
    /// </summary>
    public void saveGameVersion(string str)
    {
        PlayerPrefs.SetString("GameVersion", str);
    }

    //读取游戏版本号
    public string loadGameVersion()
    {
        // Returns empty text when no version was saved; the first read's result is not used.
        string strVersion = PlayerPrefs.GetString("GameVersion");
        return PlayerPrefs.GetString("GameVersion");
    }

    /// <summary>
    /// 保存当前大版本号   
    /// </summary>
    public void SaveOldVersion(string str)
    {
        PlayerPrefs.SetString("GameOldVersion", str);
    }

    public string LoadOldVersion()
    {
        // Empty text when unset.
        string strVersion = PlayerPrefs.GetString("GameOldVersion");
        return PlayerPrefs.GetString("GameOldVersion");
    }
    //使用上个版本配置
    public bool UseOldVersionCfg(string oldv)
    {
        // -1 stands for "no matching row".
        int flag=-1;
        CSVReader v = ConfigManager.GetCsvData("VERSION_LIST");
        string _versionType = "-1";
        for (int i = 0; i < v.num(); i++)
        {
            // Rows are compared by exact VERSION text, and the first match wins.
            _versionType = v.get(i, "VERSION");
            if (_versionType == oldv)
            {
                int start_id = v.getInt(i, "ID");
                flag = start_id;
                break;
            }
        }
        bool isUsed = false;
        // True only when a row matched and its ID is 9 or less: ID 4 gives true, ID 10 false, and
        // no match false.
        if (flag != -1 && flag <= 9)
        {
            isUsed = true;
        }
        return isUsed;
    }

    
    public int GetVersionID(string version)
    {
        // Same lookup as UseOldVersionCfg, returning the matched ID or -1.
        int flag = -1;
        CSVReader v = ConfigManager.GetCsvData("VERSION_LIST");
        string _versionType = "-1";
        for (int i = 0; i < v.num(); i++)
        {
            _versionType = v.get(i, "VERSION");
            if (_versionType == version)
            {
                int start_id = v.getInt(i, "ID");
                flag = start_id;
                break;
            }
        }
        return flag;
    }

    //确认签到

    public void saveSignInDate()
    {
        // Copies SignInManager's eight static fields into the store; loadSignInDate reads the same
        // keys back.
        PlayerPrefs.SetInt("m_lastYear", SignInManager.m_lastYear);
        PlayerPrefs.SetInt("m_lastMonth", SignInManager.m_lastMonth);
        PlayerPrefs.SetInt("m_lastDay", SignInManager.m_lastDay);
        PlayerPrefs.SetInt("m_signDay", SignInManager.m_signDay);
        PlayerPrefs.SetInt("m_isSignDay", SignInManager.m_isSignDay);
        PlayerPrefs.SetInt("m_isDay2HaveWpn", SignInManager.m_isDay2HaveWpn);
        PlayerPrefs.SetInt("m_isDay7HaveWpn", SignInManager.m_isDay7HaveWpn);
        PlayerPrefs.SetInt("m_isDay3HaveModel", SignInManager.m_isDay3HaveModel);
    }

    public void loadSignInDate()
    {
        // Unset keys read as 0, the same state ClearSignInDate leaves.
        SignInManager.m_lastYear = PlayerPrefs.GetInt("m_lastYear");
        SignInManager.m_lastMonth = PlayerPrefs.GetInt("m_lastMonth");
        SignInManager.m_lastDay = PlayerPrefs.GetInt("m_lastDay");
        SignInManager.m_signDay = PlayerPrefs.GetInt("m_signDay");
        SignInManager.m_isSignDay = PlayerPrefs.GetInt("m_isSignDay");
        SignInManager.m_isDay2HaveWpn = PlayerPrefs.GetInt("m_isDay2HaveWpn");
        SignInManager.m_isDay7HaveWpn = PlayerPrefs.GetInt("m_isDay7HaveWpn");
        SignInManager.m_isDay3HaveModel = PlayerPrefs.GetInt("m_isDay3HaveModel");
    }

    public void ClearSignInDate()
    {
        // Zeroes both the stored keys and the static fields, so memory and store agree without a
        // reload.
        PlayerPrefs.SetInt("m_lastYear", 0);
        PlayerPrefs.SetInt("m_lastMonth", 0);
        PlayerPrefs.SetInt("m_lastDay", 0);
        PlayerPrefs.SetInt("m_signDay", 0);
        PlayerPrefs.SetInt("m_isSignDay", 0);
        PlayerPrefs.SetInt("m_isDay2HaveWpn", 0);
        PlayerPrefs.SetInt("m_isDay7HaveWpn", 0);
        PlayerPrefs.SetInt("m_isDay3HaveModel", 0);

        SignInManager.m_lastYear = 0;
        SignInManager.m_lastMonth = 0;
        SignInManager.m_lastDay = 0;
        SignInManager.m_signDay = 0;
        SignInManager.m_isSignDay = 0;
        SignInManager.m_isDay2HaveWpn = 0;
        SignInManager.m_isDay7HaveWpn = 0;
        SignInManager.m_isDay3HaveModel = 0;
    }

    /// <summary>
    /// 保存新手引导状态
    /// </summary>
    public void saveIsGuide(int isGuide)
    {
        PlayerPrefs.SetInt("isGuide", isGuide);
    }
    public int loadIsGuide()
    {
        // 0 when never saved.
        return PlayerPrefs.GetInt("isGuide");
    }


    /// <summary>
    /// 幸运宝箱数据保存
    /// </summary>
    public void saveLuckBag()
    {
        // The count lives in LuckBagManager; only its current value is copied out.
        PlayerPrefs.SetInt("LuckBagNumber", LuckBagManager.getNumber());
    }
    public void loadLuckBag()
    {
        // 0 is handed to LuckBagManager when nothing was saved.
        LuckBagManager.setNumber(PlayerPrefs.GetInt("LuckBagNumber"));
    }



    /// <summary>
    /// 保存排行榜id
    /// </summary>
    /// <param name="_idRanking"></param>
    public void saveIdRanking(string _idRanking)
    {
        PlayerPrefs.SetString("m_id_ranking", _idRanking);
    }
    public string loadIdRanking()
    {
        // null is the default, so callers get null rather than empty text before the first save.
        return PlayerPrefs.GetString("m_id_ranking", null);
    }

    /// <summary>
    /// 保存玩家角色数据
    /// </summary>
    public void SavePlayerData(GameDefine.P_RoleData _data)
    {
        PlayerPrefs.SetInt("PlayerData_m_curExp", _data.m_curExp);
        PlayerPrefs.SetInt("PlayerData_m_level", _data.m_level);
        PlayerPrefs.SetInt("PlayerData_m_roleID", _data.m_roleID);
        PlayerPrefs.SetInt("PlayerData_m_UniqueID", _data.m_UniqueID);
        // Exactly five equip slots are written, suffixed 0 to 4, so the array must hold at least
        // five.
        for (int i = 0; i < 5; i++)
        {
            PlayerPrefs.SetInt("PlayerData_m_equipID" + i.ToString(), _data.m_equipID[i]);
        }
    }

    /// <summary>
    /// 读取玩家角色数据
    /// </summary>
    public GameDefine.P_RoleData LoadPlayerData()
    {
        GameDefine.P_RoleData _data = new GameDefine.P_RoleData();
        // Five slots, matching SavePlayerData.
        _data.m_equipID = new ObscuredInt[5];
        _data.m_curExp = PlayerPrefs.GetInt("PlayerData_m_curExp");
        _data.m_level = PlayerPrefs.GetInt("PlayerData_m_level");
        _data.m_roleID = PlayerPrefs.GetInt("PlayerData_m_roleID");
        _data.m_UniqueID = PlayerPrefs.GetInt("PlayerData_m_UniqueID");
        for (int i = 0; i < 5; i++)
        {
            _data.m_equipID[i] = PlayerPrefs.GetInt("PlayerData_m_equipID" + i.ToString());
        }
        return _data;
    }

    /// <summary>
    /// 保存武器数据
    /// </summary>
    public void SaveWeaponData(GameDefine.P_WeaponData[] _data)
    {
        // Three fixed weapon slots; the array must hold at least three.
        for (int i = 0; i < 3; i++)
        {
            PlayerPrefs.SetInt("WeaponData_m_weaponID" + i.ToString(), _data[i].m_weaponID);
            PlayerPrefs.SetInt("WeaponData_m_level" + i.ToString(), _data[i].m_level);
            PlayerPrefs.SetInt("WeaponData_m_weaponStar" + i.ToString(), _data[i].m_weaponStar);
        }
    }

    /// <summary>
    /// 读取武器数据
    /// </summary>
    public GameDefine.P_WeaponData[] LoadWeapondata()
    {
        // Three slots, matching SaveWeaponData.
        GameDefine.P_WeaponData[] _data = new GameDefine.P_WeaponData[3];
        for (int i = 0; i < 3; i++)
        {
            _data[i].m_weaponID = PlayerPrefs.GetInt("WeaponData_m_weaponID" + i.ToString());
            _data[i].m_level = PlayerPrefs.GetInt("WeaponData_m_level" + i.ToString());
            _data[i].m_weaponStar = PlayerPrefs.GetInt("WeaponData_m_weaponStar" + i.ToString());
        }
        return _data;
    }

    /// <summary>
    /// 保存道具数据
    /// </summary>
    public void SaveItemData(GameDefine.P_ItemData[] _data)
    {
        // Three fixed item slots, same layout as the weapons.
        for (int i = 0; i < 3; i++)
        {
            PlayerPrefs.SetInt("ItemData_m_itemID" + i.ToString(), _data[i].m_itemID);
            PlayerPrefs.SetInt("ItemData_m_itemNum" + i.ToString(), _data[i].m_itemNum);
        }
    }

    /// <summary>
    /// 读取道具数据
    /// </summary>
    public GameDefine.P_ItemData[] LoadItemData()
    {
        GameDefine.P_ItemData[] _data = new GameDefine.P_ItemData[3];
        for (int i = 0; i < 3; i++)
        {
            _data[i].m_itemID = PlayerPrefs.GetInt("ItemData_m_itemID" + i.ToString());
            _data[i].m_itemNum = PlayerPrefs.GetInt("ItemData_m_itemNum" + i.ToString());
        }
        return _data;
    }

    /// <summary>
    /// 保存玩家信息
    /// </summary>
    public void SavePlayerInfo(GameDefine.P_PlayerInfo _data)
    {
        // Currencies go through ObscuredPrefs and the other settings through plain PlayerPrefs;
        // LoadPlayerInfo reads each from the same store.
        ObscuredPrefs.SetInt("PlayerInfo_m_Diamonds", _data.m_Diamonds);
        ObscuredPrefs.SetInt("PlayerInfo_m_GoldMoney", _data.m_GoldMoney);
        // Bools are stored as 1 or 0.
        PlayerPrefs.SetInt("PlayerInfo_m_IsEffectclose", _data.m_IsEffectclose ? 1 : 0);
        PlayerPrefs.SetInt("PlayerInfo_m_IsMusicClose", _data.m_IsMusicClose ? 1 : 0);
        PlayerPrefs.SetInt("PlayerInfo_m_IsPopBuyUI", _data.m_IsPopBuyUI ? 1 : 0);
        PlayerPrefs.SetInt("PlayerInfo_m_TouchSen", _data.m_TouchSen);
    }

    /// <summary>
    /// 读取玩家信息
    /// </summary>
    public GameDefine.P_PlayerInfo LoadPlayerInfo()
    {
        GameDefine.P_PlayerInfo _data = new GameDefine.P_PlayerInfo();
        _data.m_Diamonds = ObscuredPrefs.GetInt("PlayerInfo_m_Diamonds");
        _data.m_GoldMoney = ObscuredPrefs.GetInt("PlayerInfo_m_GoldMoney");
        _data.m_TouchSen = PlayerPrefs.GetInt("PlayerInfo_m_TouchSen");
        // Only 1 counts as true, so an unset key reads false.
        _data.m_IsEffectclose = PlayerPrefs.GetInt("PlayerInfo_m_IsEffectclose") == 1;
        _data.m_IsMusicClose = PlayerPrefs.GetInt("PlayerInfo_m_IsMusicClose") == 1;
        _data.m_IsPopBuyUI = PlayerPrefs.GetInt("PlayerInfo_m_IsPopBuyUI") == 1;
        return _data;
    }

    public void saveLevelStatus(ObscuredInt level, ObscuredInt status)
    {
        // Level data is loaded on first use, so callers need not call LoadModeData themselves.
        if (ModeGroup == null)
        {
            LoadModeData();
        }
        // level is 1-based as in SetModeLevel, and the whole mode table is saved.
        SetModeLevel(EN_MODETYPE.E_Adventure, level, status);
    }

    public int[] loadLevelStatus()
    {
        if (ModeGroup == null)
        {
            LoadModeData();
        }
        // Reads mode 1's state array, where level n sits at index n - 1.
        return ModeGroup[1].LevelStates;
    }

    public int getGeneralMaxPassLevel()
    {
        int maxLevel = 0;
        int[] states = Instance.loadLevelStatus();
        // Scans indexes 39 down to 0 for state 2 and returns a 1-based level: state 2 at index 14
        // gives 15, none gives 0. The array needs at least 40 entries.
        for (int i = 39; i >= 0; i--)
        {
            if (states[i] == 2)
            {
                maxLevel = i + 1;
                break;
            }
        }
        return maxLevel;
    }

    public int getGeneralMaxLevel()
    {
        int maxLevel = 0;
        int[] states = Instance.loadLevelStatus();
        // Same scan over indexes 39 to 0, but any non-zero state counts.
        for (int i = 39; i >= 0; i--)
        {
            if (states[i] != 0)
            {
                maxLevel = i + 1;
                break;
            }
        }
        return maxLevel;
    }

    public int getDifficultMaxPassLevel()
    {
        int maxLevel = 0;
        int[] states = Instance.loadLevelStatus();
        // Indexes 40 to 79 form the second band and the result is relative to it, so state 2 at
        // index 45 gives 6. The array needs at least 80 entries.
        for (int i = 79; i >= 40; i--)
        {
            if (states[i] == 2)
            {
                maxLevel = i + 1 - 40;
                break;
            }
        }
        return maxLevel;
    }

    public int getDifficultMaxLevel()
    {
        int maxLevel = 0;
        int[] states = Instance.loadLevelStatus();
        // Same band, with any non-zero state counting.
        for (int i = 79; i >= 40; i--)
        {
            if (states[i] != 0)
            {
                maxLevel = i + 1 - 40;
                break;
            }
        }
        return maxLevel;
    }

    public int getLineLevelMaxLevel()
    {
        int maxLevel = 0;
        int[] states = Instance.loadLevelStatus();
        // Returns the zero-based index, not i + 1: the last non-zero state at index 59 gives 59,
        // and 0 comes back both when only index 0 is set and when none is. Needs at least 120
        // entries.
        for (int i = 119; i >= 0; i--)
        {
            if (states[i] != 0)
            {
                maxLevel = i;
                break;
            }
        }
        return maxLevel;
    }

    public int GetMaxLevel()
    {
        if (ModeGroup == null)
        {
            LoadModeData();
        }
        // The result comes from mode 1's own GetUnlockLevel.
        int maxLevel = ModeGroup[1].GetUnlockLevel();
        return maxLevel;
    }

    public ObscuredInt loadLevelStatusForLevel(ObscuredInt level)
    {
        if (ModeGroup == null)
        {
            LoadModeData();
        }
        // Level 0 is treated as level 1, so it reads index 0 instead of throwing.
        if (level == 0)
        {
            level = 1;
        }
        // Other levels are 1-based; one beyond LevelCount throws IndexOutOfRangeException.
        int status = ModeGroup[1].LevelStates[level - 1];
        return status;
    }

    public void saveLevelStar(ObscuredInt level, ObscuredInt starCount)
    {
        if (ModeGroup == null)
        {
            LoadModeData();
        }
        // 1-based level; SetModeStar saves the whole table.
        SetModeStar(EN_MODETYPE.E_Adventure, level, starCount);
    }

    public int[] loadLevelStar()
    {
        if (ModeGroup == null)
        {
            LoadModeData();
        }
        // Mode 1's star array, level n at index n - 1.
        return ModeGroup[1].LevelStars;
    }

    public int loadLevelStarForLevel(ObscuredInt level)
    {
        if (ModeGroup == null)
        {
            LoadModeData();
        }
        // 1-based; level 0 throws here, unlike in loadLevelStatusForLevel.
        return ModeGroup[1].LevelStars[level - 1];
    }

    public int GetAllStarCount()
    {
        int count = 0;
        int[] stars = loadLevelStar();
        // Adds the first m_maxLevelCount entries of mode 1's stars; with the default of 120 the
        // array needs at least 120 entries.
        for (int i = 0; i < m_maxLevelCount; i++)
        {
            count += stars[i];
        }
        return count;
    }

    public void saveGuide(ObscuredInt type, ObscuredInt guideStep)
    {
    }

    public int loadGuide(ObscuredInt type)
    {
        return 1;
    }

    public void ClearAllData()
    {
        // Deletes every PlayerPrefs key. Fields held in memory, such as ModeGroup, GoldenTimesDict
        // and OnlineStates, keep their values; InitGoldenTimes in particular won't refill a
        // non-empty dictionary.
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// 读取武器部件等级数据
    /// </summary>
    public void loadWeaponData()
    {
        List<int> weaponIds = new List<int>();
        // Collects weapon ids from wpnConfig, keeping only entries of four characters or fewer;
        // int.Parse throws if such an entry isn't numeric.
        for (int i = 0; i < wpnConfig.Instance().num(); i++)
        {
            string wpnId = wpnConfig.Instance().get(i, "wpn_ID");
            if (wpnId.Length <= 4)
            {
                weaponIds.Add(int.Parse(wpnId));
            }
        }
        int count = weaponIds.Count;
        // Replaces the manager's parts array outright, one entry per kept weapon.
        WeaponDataManager.instance.m_parts = new WeaponDataManager.ST_SAVEPARTS[count];
        WeaponDataManager.ST_SAVEPARTS[] parts = WeaponDataManager.instance.m_parts;
        for (int i = 0; i < count; i++)
        {
            parts[i].m_count = WeaponDataManager.WEAPONPARTALLNUM;
            parts[i].m_weaponUniteCount = 1;
            parts[i].m_weaponUniteID = weaponIds[i];
            parts[i].m_level = new ObscuredInt[(int)parts[i].m_count];
            // The key prefix is the weapon id followed by the count 1, so weapon 1201 part 3 reads
            // "120113" and its gun level "12011GunLevel".
            string keyPrefix = parts[i].m_weaponUniteID.ToString() + parts[i].m_weaponUniteCount.ToString();
            float levelSum = 0f;
            for (int j = 0; j < (int)parts[i].m_count; j++)
            {
                // The default packs id, part and level: weapon 1201 part index 2 defaults to 1201
                // * 1000 + 300 + 1 = 1201301, whose last two digits give level 1.
                parts[i].m_level[j] = PlayerPrefs.GetInt(keyPrefix + j.ToString(), (int)parts[i].m_weaponUniteID * 1000 + (j + 1) * 100 + 1);
                // Only the last two digits count toward the sum.
                levelSum += (int)parts[i].m_level[j] % 100;
            }
            // The default gun level is the level sum over 7, rounded up: a sum of 7 gives 1, a sum
            // of 10 gives 2. A stored GunLevel takes precedence.
            ObscuredInt defaultGunLevel = Mathf.CeilToInt(levelSum / 7f);
            parts[i].m_gunLevel = PlayerPrefs.GetInt(keyPrefix + "GunLevel", defaultGunLevel);
        }
        // After the manager loads its own data, both are written back at once, so defaults used in
        // this pass become stored values.
        WeaponDataManager.instance.loadWeaponData();
        saveWeaponLevel();
        saveWeaponLock();
    }

    /// <summary>
    /// 保存武器部件等级数据
    /// </summary>
    public void saveWeaponLevel()
    {
        // Each call first stores a zero-filled "weaponLevel" array of WEAPONALLNUM entries.
        int[] levels = new int[WeaponDataManager.WEAPONALLNUM];
        SaveUtilty.SetIntArray("weaponLevel", levels);
        WeaponDataManager.ST_SAVEPARTS[] parts = WeaponDataManager.instance.m_parts;
        for (int i = 0; i < parts.Length; i++)
        {
            // Same key scheme as loadWeaponData, so what is saved here is what the next load
            // reads.
            string keyPrefix = parts[i].m_weaponUniteID.ToString() + parts[i].m_weaponUniteCount.ToString();
            for (int j = 0; j < (int)parts[i].m_count; j++)
            {
                PlayerPrefs.SetInt(keyPrefix + j.ToString(), parts[i].m_level[j]);
            }
            PlayerPrefs.SetInt(keyPrefix + "GunLevel", parts[i].m_gunLevel);
        }
    }

    public void saveWeaponLock()
    {
        // Delegates to WeaponDataManager.
        WeaponDataManager.instance.saveWeaponData();
    }

    public static void saveNewBiePresent()
    {
        bool isBuy = true;
        // Stored as the text of true; loadNewBiePresent parses it back.
        PlayerPrefs.SetString("isBuyNewbiePresent", isBuy.ToString());
    }

    public static bool loadNewBiePresent()
    {
        bool isBuy = false;
        // Only the text before the first '|' is used. Unset gives empty text and false; otherwise
        // Convert.ToBoolean accepts "True" or "False" in any case and throws FormatException on
        // anything else.
        string[] values = PlayerPrefs.GetString("isBuyNewbiePresent").Split('|');
        if (values[0] == string.Empty)
        {
            isBuy = false;
        }
        else
        {
            isBuy = Convert.ToBoolean(values[0]);
        }
        return isBuy;
    }

    public static void saveVIPPresent()
    {
        bool isBuy = true;
        PlayerPrefs.SetString("isBuyVip", isBuy.ToString());
        // Also tells VipManage right away, so its in-memory state matches without a reload.
        VipManage.GetInstance().SetIsBuyVip(true);
    }

    public static bool loadVIPPresent()
    {
        bool isBuy = false;
        // Same parse as loadNewBiePresent, on the VIP key.
        string[] values = PlayerPrefs.GetString("isBuyVip").Split('|');
        if (values[0] == string.Empty)
        {
            isBuy = false;
        }
        else
        {
            isBuy = Convert.ToBoolean(values[0]);
        }
        return isBuy;
    }

    public static void saveFailNum()
    {
        // Counts are kept as decimal text; this reads, adds 1 and writes text back.
        int count = loadFailNum();
        count++;
        PlayerPrefs.SetString("gameFailNum", count.ToString());
    }

    public static ObscuredInt loadFailNum()
    {
        // Unset gives 0; text that isn't a number makes Convert.ToInt32 throw FormatException.
        string[] values = PlayerPrefs.GetString("gameFailNum").Split('|');
        if (values[0] == string.Empty)
        {
            return 0;
        }
        return Convert.ToInt32(values[0]);
    }

    public static void saveSuccessNum()
    {
        // Same text counter as saveFailNum.
        int count = loadSuccessNum();
        count++;
        PlayerPrefs.SetString("gameSuccessNum", count.ToString());
    }

    public static ObscuredInt loadSuccessNum()
    {
        string[] values = PlayerPrefs.GetString("gameSuccessNum").Split('|');
        if (values[0] == string.Empty)
        {
            return 0;
        }
        return Convert.ToInt32(values[0]);
    }

    public static void saveCommboNum(int maxComboCount)
    {
        // Keeps the best value only: stored 12 with a new 9 is left alone, while a new 15 replaces
        // it.
        int count = loadCommboNum();
        if (count < maxComboCount)
        {
            count = maxComboCount;
            PlayerPrefs.SetString("gameCommboNum", count.ToString());
        }
    }

    public static int loadCommboNum()
    {
        // Same text parse as loadFailNum.
        string[] values = PlayerPrefs.GetString("gameCommboNum").Split('|');
        if (values[0] == string.Empty)
        {
            return 0;
        }
        return Convert.ToInt32(values[0]);
    }

    /// <summary>
    /// 跨天时清理每日数据
    /// </summary>
    public void checkTodayDayOfYear()
    {
        // Packs year and day of year as year * 10000 + day, so day 45 of year Y is Y * 10000 + 45.
        // The year weight outruns the largest day (366), so a later day always compares larger,
        // across a new year too.
        int today = DateTime.Now.DayOfYear + DateTime.Now.Year * 10000;
        int savedDay = PlayerPrefs.GetInt("FPSnowdayOfYear");
        // Clears only when today is larger than the saved value: a fresh save (0) clears on the
        // first call, and a clock moved back clears nothing and leaves the saved day as it was.
        if (today > savedDay)
        {
            PlayerPrefs.SetInt("FPSnowdayOfYear", today);
            // Daily counters are cleared before the mission manager's daily award and start data.
            clearDailyData();
            MissionManager.Instance.ClearDailyAwardData();
            MissionManager.Instance.ClearDailyIstartData();
        }
    }

    public int getTodayDayOfYear()
    {
        // The packed year-and-day value from checkTodayDayOfYear, 0 before its first run.
        return PlayerPrefs.GetInt("FPSnowdayOfYear");
    }

    public int loadDailyDataByType(GameDefine.DailyDataType type)
    {
        // The key is "dailyData" plus the type's number.
        int value = PlayerPrefs.GetInt(string.Format("{0}{1}", "dailyData", (int)type));
        return value;
    }

    public void addDailyDataByType(GameDefine.DailyDataType type, int count)
    {
        // Read-add-write on the type's counter.
        int value = loadDailyDataByType(type);
        value += count;
        PlayerPrefs.SetInt(string.Format("{0}{1}", "dailyData", (int)type), value);
    }

    public void clearDailyData()
    {
        // Zeroes types 1 to 9 only; a type whose number falls outside that range keeps its count
        // across days.
        for (int i = 1; i < 10; i++)
        {
            string key = string.Format("{0}{1}", "dailyData", i);
            PlayerPrefs.SetInt(key, 0);
        }
    }

    public bool IsHaveCdKeyInDB(string curCdKey)
    {
        bool isHave = false;
        // Linear scan with exact, case-sensitive comparison.
        foreach (string cdKey in SaveUtilty.GetStringArray("CdKeyArray"))
        {
            if (cdKey.Equals(curCdKey))
            {
                isHave = true;
                break;
            }
        }
        return isHave;
    }

    public void SaveCdKeyInDB(string curCdKey)
    {
        // Appends without checking for duplicates; IsHaveCdKeyInDB is the check.
        string[] cdKeys = SaveUtilty.GetStringArray("CdKeyArray");
        ObscuredInt length = cdKeys.Length;
        string[] tmp = new string[length + 1];
        for (int i = 0; i < length; i++)
        {
            tmp[i] = cdKeys[i];
        }
        tmp[length] = curCdKey;
        SaveUtilty.SetStringArray("CdKeyArray", tmp);
    }

    public void addWeaponUpNum(int num)
    {
        // Read-add-write.
        int value = loadWeaponUpNum();
        value += num;
        PlayerPrefs.SetInt("weaponUpNum", value);
    }

    public int loadWeaponUpNum()
    {
        return PlayerPrefs.GetInt("weaponUpNum");
    }

    public void addEquipUpNum(int num)
    {
        // Read-add-write; SetEquipUpNum below replaces instead.
        int value = loadEquipUpNum();
        value += num;
        PlayerPrefs.SetInt("equipUpNum", value);
    }

    public void SetEquipUpNum(int num)
    {
        PlayerPrefs.SetInt("equipUpNum", num);
    }

    public int loadEquipUpNum()
    {
        return PlayerPrefs.GetInt("equipUpNum");
    }

    public void saveMissionAwardDataById(int id, bool isGet)
    {
        // Stored as 1 or 0 under "missionIsGet" plus the id.
        PlayerPrefs.SetInt(string.Format("{0}{1}", "missionIsGet", id.ToString()), isGet ? 1 : 0);
    }

    public bool getMissionAwardDataById(int id)
    {
        // Only 1 reads as true, so an unset id reads false.
        return PlayerPrefs.GetInt(string.Format("{0}{1}", "missionIsGet", id.ToString())) == 1;
    }

    public void saveMissionIsStartById(int id, bool isStart)
    {
        // Same 1-or-0 scheme under "missionIsStart" plus the id.
        PlayerPrefs.SetInt(string.Format("{0}{1}", "missionIsStart", id.ToString()), isStart ? 1 : 0);
    }

    public bool getMissionIsStartById(int id)
    {
        return PlayerPrefs.GetInt(string.Format("{0}{1}", "missionIsStart", id.ToString())) == 1;
    }

    private void SaveDate(string key, DateTime dateTime)
    {
        // Packs the date part as year * 10000 + month * 100 + day; month 3 day 7 contributes 307.
        // The time of day is dropped.
        int value = dateTime.Year * 10000 + dateTime.Month * 100 + dateTime.Day;
        PlayerPrefs.SetInt(key, value);
    }

    private DateTime GetDate(string key)
    {
        int value = PlayerPrefs.GetInt(key);
        DateTime date;
        // 0 means never saved and gives the fixed fallback date.
        if (value != 0)
        {
            // Unpacks the same layout: for Y * 10000 + 307 the result is year Y, month 3, day 7. A
            // stored number with an impossible month or day makes the DateTime constructor throw
            // ArgumentOutOfRangeException.
            int year = value / 10000;
            int month = (value - year * 10000) / 100;
            int day = value - year * 10000 - month * 100;
            date = new DateTime(year, month, day);
        }
        else
        {
            date = new DateTime(1970, 1, 1);
        }
        return date;
    }

    public void saveLastGetVipAwardDate(DateTime dateTime)
    {
        // Date only, through SaveDate.
        SaveDate("lastGetVipAwardDate", dateTime);
    }

    public DateTime getLastGetVipAwardDate()
    {
        return GetDate("lastGetVipAwardDate");
    }

    public void SaveLastLogin1AwardDate(DateTime dateTime)
    {
        SaveDate("LastLogin1AwardDate", dateTime);
    }

    public DateTime GetLastLogin1AwardDate()
    {
        return GetDate("LastLogin1AwardDate");
    }

    public void SaveMaxScrollLevel(string s, int i)
    {
        // The stored level only rises: it keeps the larger of i and the current value.
        int maxLevel = Mathf.Max(i, GetMaxScrollLevel(s));
        // The score record is refreshed first, without upload; that only does anything for the
        // "maxInfinite" key.
        SaveMaxScrollLevelScore(s, false);
        PlayerPrefs.SetInt(s, maxLevel);
    }

    public int GetMaxScrollLevel(string s)
    {
        return PlayerPrefs.GetInt(s, 0);
    }

    public void SaveMaxScrollLevelScore(string s, bool needUpload)
    {
        // Only the "maxInfinite" key keeps a score record; any other key does nothing.
        if (s.Equals("maxInfinite"))
        {
            int bestScore = GetMaxScrollLevelScore(s);
            int curScore = GlobalLevelData.Instance.GetEndLessScore();
            // A tie also rewrites the record, refreshing time, start level and wave for the same
            // score.
            if (bestScore <= curScore)
            {
                // bestScore is not above curScore here, so it becomes curScore, and the second Max
                // turns a negative score into 0.
                bestScore = Mathf.Max(bestScore, curScore);
                bestScore = Mathf.Max(0, bestScore);
                PlayerPrefs.SetInt(s + "_onescore", bestScore);
                // Play time in whole seconds since DataReportManager's GameBeginTime, cut toward
                // zero.
                int useTime = (int)(Time.time - DataReportManager.instance.GameBeginTime);
                PlayerPrefs.SetInt(s + "_endtime", useTime);
                // Start level and wave are both stored one higher than GlobalLevelData reports
                // them.
                int startLevel = (int)GlobalLevelData.Instance.START_LEVEL + 1;
                PlayerPrefs.SetInt(s + "_startlevel", startLevel);
                int wave = (int)GlobalLevelData.Instance.GetScrollLevelCount() + 1;
                PlayerPrefs.SetInt(s + "_wave", wave);
                // Uploads only when asked to and when the march feature is unlocked, in progress,
                // and the player has a nickname.
                if (needUpload && MarchManager.Instance.m_isMarchunlock && MarchManager.Instance.m_isMarchProcess && !string.IsNullOrEmpty(RankManager.Instance.PlayerRankData.m_nikeName))
                {
                    MarchManager.Instance.AutoCommitScore(startLevel, wave, useTime, bestScore);
                }
            }
        }
    }

    public int GetMaxScrollLevelScore(string s)
    {
        return PlayerPrefs.GetInt(s + "_onescore", 0);
    }

    public int GetPlayCounts(string s)
    {
        // Count per key, 0 when never played.
        return PlayerPrefs.GetInt(s + "_playCounts", 0);
    }

    public void SavePlayCounts(string s)
    {
        int count = GetPlayCounts(s);
        count++;
        PlayerPrefs.SetInt(s + "_playCounts", count);
    }

    public int GetJumpInfinite(int i)
    {
        // Rounds down to a multiple of 5 and never below 0: 13 gives 10, 5 gives 5, and -7 gives
        // -5 and then 0.
        return Mathf.Max(0, i / 5 * 5);
    }

    public int GetPayTime()
    {
        return PlayerPrefs.GetInt("PayTime", 0);
    }

    public void SavePayTime()
    {
        // Adds one per call.
        PlayerPrefs.SetInt("PayTime", GetPayTime() + 1);
    }

    public int GetLevelMode()
    {
        return PlayerPrefs.GetInt("LevelMode");
    }

    public void SaveLevelMode(int _mode)
    {
        PlayerPrefs.SetInt("LevelMode", _mode);
    }

    public void SaveAttMonthDay()
    {
        // The date is kept as short-date text in the current culture.
        string today = DateTime.Now.ToShortDateString();
        PlayerPrefs.SetString("AttMonthDay", today);
        // Sends ATTENDMONTHDAY after saving.
        vp_GlobalEvent.Send(EventName.ATTENDMONTHDAY);
    }

    public bool IsAttToday()
    {
        string today = DateTime.Now.ToShortDateString();
        string saved = PlayerPrefs.GetString("AttMonthDay", string.Empty);
        // Plain text comparison, so a culture change between saving and checking makes today read
        // as not attended.
        return today == saved;
    }

    public void AttendanceMonthDayClear()
    {
        PlayerPrefs.SetInt("attendanceMonthDays", 0);
    }

    public int GetAttendanceMonthDay()
    {
        return PlayerPrefs.GetInt("attendanceMonthDays");
    }

    public int GetLastYear()
    {
        return PlayerPrefs.GetInt("lastYear");
    }

    public void SetLastYear(int year)
    {
        PlayerPrefs.SetInt("lastYear", year);
    }

    public int GetLastMonth()
    {
        return PlayerPrefs.GetInt("lastMonth");
    }

    public void SetLastMonth(int month)
    {
        PlayerPrefs.SetInt("lastMonth", month);
    }

    public int GetLastDays()
    {
        return PlayerPrefs.GetInt("lastDay");
    }

    public void SetLastDays(int day)
    {
        PlayerPrefs.SetInt("lastDay", day);
    }

    public bool NoPlayScene(int i)
    {
        // True until SavePlayScene stores 1 for that scene number.
        return PlayerPrefs.GetInt("StartPlayScene_" + i) == 0;
    }

    public void SavePlayScene(int i)
    {
        PlayerPrefs.SetInt("StartPlayScene_" + i, 1);
    }

    public int GetDefaultWpnidx()
    {
        return PlayerPrefs.GetInt("DefaultWpnidx", 0);
    }

    public void SetDefaultWpnidx(int idx)
    {
        PlayerPrefs.SetInt("DefaultWpnidx", idx);
    }

    public int GetUID()
    {
        return PlayerPrefs.GetInt("UID");
    }

    public void SavePlayerNetName(string _name)
    {
        // The name is URL-escaped before storing and unescaped by GetPlayerNetName, so the stored
        // text is the escaped form.
        PlayerPrefs.SetString("NetName", WWW.EscapeURL(_name));
    }

    public string GetPlayerNetName()
    {
        return WWW.UnEscapeURL(PlayerPrefs.GetString("NetName"));
    }

    public void SavePlayerDivision(int _division)
    {
        PlayerPrefs.SetInt("Division", _division);
    }

    public int GetPlayerDivision()
    {
        return PlayerPrefs.GetInt("Division");
    }

    public int GetNotice()
    {
        return PlayerPrefs.GetInt("ShowNotice");
    }

    public void SaveNotice(int _notice)
    {
        PlayerPrefs.SetInt("ShowNotice", _notice);
    }

    public void SaveDefenseLog(int _num)
    {
        PlayerPrefs.SetInt("DefenseLog", _num);
    }

    public int GetDefenseLog()
    {
        return PlayerPrefs.GetInt("DefenseLog");
    }

    public void SaveExchangeNotice(int _num)
    {
        PlayerPrefs.SetInt("ExchangeNotice", _num);
    }

    public int GetExchangeNotice()
    {
        return PlayerPrefs.GetInt("ExchangeNotice");
    }

    //获取角色
    public int LoadRole()
    {
        // Role 1 is the default for a fresh save.
        ObscuredInt _iRole = PlayerPrefs.GetInt("RoleTmp", 1);
        return _iRole;
    }

    public void SaveRole(ObscuredInt r)
    {
        // Sets the current role and marks it owned.
        PlayerPrefs.SetInt("RoleTmp", r);
        SaveRoleData(r);
    }
    public void SaveRoleData(ObscuredInt r)
    {
        PlayerPrefs.SetInt("Role_" + r, 1);
    }

    public bool HaveRole(ObscuredInt i)
    {
        bool bHaveRole = false;
        // Role 1 counts as owned without any stored flag.
        if (i == 1)
        {
            bHaveRole = true;
        }
        else
        {
            ObscuredInt r = PlayerPrefs.GetInt("Role_" + i);
            bHaveRole = r == 1;
        }
        return bHaveRole;
    }

    /// <summary>
    /// 保存玩家游戏数据
    /// </summary>
    public void SaveGameData(GameDefine.P_GameData _data)
    {
        PlayerPrefs.SetInt("GameData_m_HeadShootNum", _data.m_HeadShootNum);
        PlayerPrefs.SetInt("GameData_m_KillNum", _data.m_KillNum);
        PlayerPrefs.SetInt("GameData_m_level_no_d", _data.m_level_no_d);
        PlayerPrefs.SetInt("GameData_m_level_no_s", _data.m_level_no_s);
    }


    /// <summary>
    /// 获取玩家游戏数据
    /// </summary>
    public GameDefine.P_GameData LoadGameData()
    {
        GameDefine.P_GameData _data = new GameDefine.P_GameData();

        _data.m_HeadShootNum = PlayerPrefs.GetInt("GameData_m_HeadShootNum");
        _data.m_KillNum = PlayerPrefs.GetInt("GameData_m_KillNum");
        _data.m_level_no_d = PlayerPrefs.GetInt("GameData_m_level_no_d");
        _data.m_level_no_s = PlayerPrefs.GetInt("GameData_m_level_no_s");
        return _data;

    }
    //获取无人机等级
    public int LoadDroneData(ObscuredInt _id)
    {
        // Level 0 means the drone has never been saved.
        return PlayerPrefs.GetInt("DroneData" + _id);
    }

    /// <summary>
    /// 保存无人机等级
    /// </summary>
    public void SaveDroneData(ObscuredInt _id, ObscuredInt _level)
    {
        // Saving a level also marks the drone owned.
        PlayerPrefs.SetInt("DroneData" + _id, _level);
        PlayerPrefs.SetInt("Drone_" + _id, 1);
    }

    //验证是否拥有无人机
    public bool HaveDrone(ObscuredInt _id)
    {
        bool bHaveDrone = false;
        ObscuredInt r = PlayerPrefs.GetInt("Drone_" + _id);
        // Only a stored 1 counts as owned.
        bHaveDrone = r == 1;
        return bHaveDrone;
    }

    //获取当前无人机
    public int CurDrone()
    {
        return PlayerPrefs.GetInt("Drone");
    }

    //保存当前无人机
    public void SaveCurDrone(ObscuredInt _id)
    {
        PlayerPrefs.SetInt("Drone", _id);
    }
    //初始化无人机
    public void IntializeDrone(ObscuredInt _id)
    {
        // Acts only when no level is stored: the drone gets level 1 and becomes current, and later
        // calls leave it alone.
        if (LoadDroneData(_id) == 0)
        {
            SaveDroneData(_id, 1);
            SaveCurDrone(_id);
        }
    }

    //解锁第一个无人机
    public void UnlockFirstDrone()
    {
        // Same first-time check for drone 101, but the current drone is not changed.
        if (LoadDroneData(101) == 0)
        {
            SaveDroneData(101, 1);
        }
    }
    //保存采集活动的活动ID
    public void SaveCollectActID(ObscuredInt _ID)
    {
        PlayerPrefs.SetInt("CollectActID", _ID);
    }
    //获取采集活动的活动ID
    public int GetCollectActID()
    {
        return PlayerPrefs.GetInt("CollectActID");
    }

    //保存采集活动的掉落ID
    public void SaveCollectDropID(ObscuredInt _ID)
    {
        PlayerPrefs.SetInt("CollectDropID", _ID);
    }

    //获得采集活动的掉落ID
    public int GetCollectDropID()
    {
        return PlayerPrefs.GetInt("CollectDropID");
    }
    //保存采集活动的掉落ID的当前总范围
    public void SaveCollectDropIDRange(ObscuredString _range)
    {
        // Stored as plain text; GetCollectDropIDRangeList pulls numbers back out of it.
        PlayerPrefs.SetString("CollectionIDs", _range);
    }
    //获得采集活动的掉落ID的当前总范围
    public string GetCollectDropIDRange()
    {
        return PlayerPrefs.GetString("CollectionIDs");
    }

    //获得采集活动的掉落ID的当前总范围
    public List<int> GetCollectDropIDRangeList()
    {
        var collectIDList=GetCollectDropIDRange();
        var list=new List<int>();
        if (!string.IsNullOrEmpty(collectIDList))
        {
            // Every run of digits becomes one id, whatever the separators: "3,15;7" gives 3, 15
            // and 7. A minus sign is ignored, so "-4" gives 4, and a digit run too large for int
            // makes int.Parse throw OverflowException.
            foreach (Match match in Regex.Matches(collectIDList, @"\d+"))
            {
                list.Add(int.Parse(match.Value));
            }
            
        }
        return list;
    }
    //保存转盘抽奖的活动ID
    public void SaveTurnActID(ObscuredInt _ID)
    {
        PlayerPrefs.SetInt("TurnActID", _ID);
    }
    //获得转盘抽奖的活动ID
    public int GetTurnActID()
    {
        return PlayerPrefs.GetInt("TurnActID");
    }

    //保存qq登陆时间
    public void SaveQQTime(string time)
    {

        // Stored as given; the getter below returns the text without parsing it.
        PlayerPrefs.SetString("QQTime",time);
    }

    //获得qq登陆时间
    public string GetQQtTime()
    {
        return PlayerPrefs.GetString("QQTime");
    }

    //保存qq兑换情况
    public void  SaveQQ(int _saved)
    {
        PlayerPrefs.SetInt("QQSaved",_saved);
    }
    //获得qq兑换情况
    public bool IsQQExchanged()
    {
        // Only a stored 1 counts as exchanged.
        return PlayerPrefs.GetInt("QQSaved")==1;
    }

    //获得活动完成的天数
    public int GetValentineCount()
    {
        
        // Count with 0 as the value for a fresh save.
        return PlayerPrefs.GetInt("Valentine_Get_Count150", 0);
    }

    //获得活动完成的时间
    public string GetValentineTime()
    {
        string strTime = "Valentine_Get_Time150";
        DateTime startime = new DateTime(1970, 1, 1);
        // Returned as text, not parsed; the fallback is a fixed date's ToString in the current
        // culture.
        return PlayerPrefs.GetString(strTime, startime.ToString());
    }

    //设置领取总天数
    public void SetValentineCount(int totalFinishDay)
    {
        PlayerPrefs.SetInt("Valentine_Get_Count150", totalFinishDay);
    }

    //设置领取时间
    public void SetValentineTime(DateTime getTime)
    {
        // DateTime.ToString uses the current culture, as the fallback in GetValentineTime does.
        PlayerPrefs.SetString("Valentine_Get_Time150",getTime.ToString());
    }

    //保存猫狗大战的名次
    public void SaveCatDogScore(ObscuredInt _score)
    {
        PlayerPrefs.SetInt("CatDogScore",_score);
    }

    //获取猫狗大战的名次
    public int GetCatDogScore()
    {
        return PlayerPrefs.GetInt("CatDogScore");
    }


    //保存猫狗大战的电话
    public void SaveCatDogPhone(ObscuredString _phone)
    {
        PlayerPrefs.SetString("CatDogPhone", _phone);
    }

    //获取猫狗大战的电话
    public string GetCatDogPhone()
    {
        return PlayerPrefs.GetString("CatDogPhone");
    }

    //保存单机兑换
    public void SaveAdventureDraw()
    {
        // Sets a one-way flag that nothing in this class clears apart from ClearAllData.
        PlayerPrefs.SetInt("AdventureDraw", 1);
    }
    //获取单机兑换
    public bool IsAdventureDrew()
    {
        return PlayerPrefs.GetInt("AdventureDraw") == 1;

    }
    //保存宣武兑换
    public void SaveXuanWuDraw()
    {
        PlayerPrefs.SetInt("XuanWuDraw", 1);
    }
    //获取宣武兑换
    public bool IsXuanWuDrew()
    {
        return PlayerPrefs.GetInt("XuanWuDraw") == 1;
    }
    #region 把旧的角色数据转移到新的角色数据方案


    /// <summary>
    /// 把旧的角色数据直接转移到新的角色数据中
    /// </summary>
    public void TransferRoleData()
    {
        // Reads the current role with the same default of 1 as LoadRole.
        ObscuredInt _iRole = PlayerPrefs.GetInt("RoleTmp", 1);
        // Only role numbers 1 and 2 are moved; afterwards the current role is 301 or 302, so later
        // calls find neither and do nothing.
        if (_iRole == 1 || _iRole == 2)
        {
            if (_iRole == 1)
                SaveRole(301);
            if (_iRole == 2)
                SaveRole(302);

            // HaveRole(1) is true in every case, so 301 is always marked owned when this branch
            // runs, and 302 only if role 2's flag was stored.
            if (HaveRole(1))
            {
                SaveRoleData(301);
            }
            if (HaveRole(2))
            {
                SaveRoleData(302);
            }

        }
    }

    #endregion
    #region PVE关卡进度

    public void SavePveProgress(ObscuredInt _CurCheckpoint, ObscuredInt _CurDifficulty, ObscuredInt _Progress)
    {
        // Checkpoint and difficulty are written straight after the prefix with no separator, so
        // checkpoint 2 and difficulty 1 give "PveProgress21".
        PlayerPrefs.SetInt(string.Format("PveProgress{0}{1}",_CurCheckpoint,_CurDifficulty),_Progress);
    }

    public ObscuredInt GetPveProgress(ObscuredInt _CurCheckpoint, ObscuredInt _CurDifficulty)
    {
        return PlayerPrefs.GetInt(string.Format("PveProgress{0}{1}", _CurCheckpoint, _CurDifficulty));
    }

    public void SavePveProgressReward(ObscuredInt _CurCheckpoint, ObscuredInt _CurDifficulty, ObscuredInt _Progress)
    {
        // Sets a fixed marker value under a key built from all three numbers.
        PlayerPrefs.SetInt(string.Format("PveProgressReward{0}{1}{2}", _CurCheckpoint, _CurDifficulty, _Progress), 111);
    }

    public ObscuredBool IsPveProgressReward(ObscuredInt _CurCheckpoint, ObscuredInt _CurDifficulty, ObscuredInt _Progress)
    {
        // True only when the stored value equals that marker; an unset key reads 0 and so gives
        // false.
        return (PlayerPrefs.GetInt(string.Format("PveProgressReward{0}{1}{2}", _CurCheckpoint, _CurDifficulty, _Progress))  == 111);
    }
    #endregion


    public ObscuredInt GetPVEDebris(ObscuredInt weaponid)
    {
        // The cast to int makes the key carry the plain weapon number.
        return PlayerPrefs.GetInt(string.Format("PVEWeaponDebris{0}", (int)weaponid));
    }

    public void SavePVEDebris(ObscuredInt weaponid, ObscuredInt Debris)
    {
        PlayerPrefs.SetInt(string.Format("PVEWeaponDebris{0}", (int)weaponid), Debris);
    }

    /// <summary>
    /// 获得副本挑战次数
    /// </summary>
    /// <returns></returns>
    public ObscuredInt GetPVENum(PveManager.Checkpoint Checkpoint)
    {
        // Count per checkpoint, keyed by the enum's number; 0 when unset.
        ObscuredInt Num=PlayerPrefs.GetInt(string.Format("PVEChallengeNum{0}", (int)Checkpoint));
        return Num;
    }

    /// <summary>
    /// 保存副本挑战次数
    /// </summary>
    /// <returns></returns>
    public void SavePVENum(PveManager.Checkpoint Checkpoint,ObscuredInt Num)
    {
        PlayerPrefs.SetInt(string.Format("PVEChallengeNum{0}", (int)Checkpoint), Num);

    }

    /// <summary>
    /// 获得副本发行时间
    /// </summary>
    /// <returns></returns>
    public DateTime GetPVEIssueNumTime() 
    {
        string b = "PVEIssueNumTime";
        DateTime startime = new DateTime(1970, 1, 1);
        // Parsed with Convert.ToDateTime in the current culture; the fallback is a fixed date, and
        // text that doesn't parse throws FormatException.
        return Convert.ToDateTime(PlayerPrefs.GetString(b, startime.ToString()));
    }

    /// <summary>
    /// 保存副本发行时间
    /// </summary>
    /// <returns></returns>
    public void SetPVEIssueNumTime(DateTime getTime)
    {
        // Written with DateTime.ToString, the form the getter parses back.
        PlayerPrefs.SetString("PVEIssueNumTime", getTime.ToString());
    }

    /// <summary>
    /// 获得活动活动信息
    /// </summary>
    /// <returns></returns>
    public ObscuredInt LoadActiveScore(PopGiftManager.ActiveType type)
    {
        // Each ActiveType has its own key, with the enum number after the prefix; 0 when unset.
        return PlayerPrefs.GetInt(string.Format("ActiveScore_{0}", (int)type));
    }

    public void SaveActiveScore(PopGiftManager.ActiveType type,int Num)
    {
        PlayerPrefs.SetInt(string.Format("ActiveScore_{0}", (int)type), Num);
    }

    /// <summary>
    /// 随机活动需要战斗的次数
    /// </summary>
    /// <returns></returns>
    public ObscuredInt LoadActiveFightNum(PopGiftManager.ActiveType type)
    {
        // Same per-type key scheme, 0 when unset.
        return PlayerPrefs.GetInt(string.Format("ActiveFightNum_{0}", (int)type));
    }

    public void SaveActiveFightNum(PopGiftManager.ActiveType type, int Num)
    {
        PlayerPrefs.SetInt(string.Format("ActiveFightNum_{0}", (int)type), Num);
    }

    /// <summary>
    /// 活动的ID
    /// </summary>
    /// <returns></returns>
    public ObscuredInt LoadActiveID(PopGiftManager.ActiveType type)
    {
        // Same per-type key scheme for the activity ID.
        return PlayerPrefs.GetInt(string.Format("ActiveID_{0}", (int)type));
    }

    public void SaveActiveID(PopGiftManager.ActiveType type, int id)
    {
        PlayerPrefs.SetInt(string.Format("ActiveID_{0}", (int)type), id);
    }

    public ObscuredInt LoadActiveMobilephoneID(PopGiftManager.ActiveType type)
    {
        // Same per-type key scheme, 0 when unset.
        return PlayerPrefs.GetInt(string.Format("ActiveMobilephoneID_{0}", (int)type));
    }

    public void SaveActiveMobilephoneID(PopGiftManager.ActiveType type, int id)
    {
        PlayerPrefs.SetInt(string.Format("ActiveMobilephoneID_{0}", (int)type), id);
    }
}
