/*
 * Turns activity rows from server JSON into UDAct records and tracks their tasks. RequestAct sorts
 * started, enabled rows into waiting lists for the activity page and the notice page. OpenAct then
 * moves those whose time window holds now into open lists, gives each a task set from GetConfig
 * and loads saved progress from PlayerPrefs under keys prefixed by the activity id. Game events
 * reach StatisticsData, which updates task counts and calls RefreshTaskState to mark finished
 * tasks and move chapters on. ReadLocal rebuilds the open list from PlayerPrefs alone and SaveDate
 * writes it back, while OpenRebate checks rebate activities against a given network time.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJSON;

public class UDActMgr
{
    /// <summary>
    /// Backing field for Instance; it is created on first access and reused after that.
    /// </summary>
    static UDActMgr m_instance;

    /// <summary>
    /// Creates all six lists empty, so the Clear and Add calls below never meet a null list.
    /// </summary>
    public UDActMgr()
    {
        m_waitActList = new List<UDAct>();
        m_openActList = new List<UDAct>();
        m_waitNoticeList = new List<UDAct>();
        m_openNoticeList = new List<UDAct>();
        m_waitRebateList = new List<UDAct>();
        m_openRebateList = new List<UDAct>();
    }

    /// <summary>
    /// 实际上活动表中的活动列表
    /// </summary>
    public List<UDAct> m_waitActList;
    /// <summary>
    /// 实际上在活动界面展示出来的活动列表
    /// </summary>
    public List<UDAct> m_openActList;
    /// <summary>
    /// 要在公告页展示的活动
    /// </summary>
    public List<UDAct> m_waitNoticeList;
    /// <summary>
    /// 已经在公告页展示的活动
    /// </summary>
    public List<UDAct> m_openNoticeList;

    /// <summary>
    /// 要在返利页展示的活动
    /// </summary>
    public List<UDAct> m_waitRebateList;
    /// <summary>
    /// 已经在返利页展示的活动
    /// </summary>
    public List<UDAct> m_openRebateList;
    /// <summary>
    /// 单例
    /// </summary>
    public static UDActMgr Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new UDActMgr();
            }
            return m_instance;
        }

    }

    /// <summary>
    /// 首次进入游戏请求
    /// </summary>
    /// <param name="Node"></param>
    public void RequestAct(JSONNode Node)
    {
        // Only the two waiting lists are cleared, so a repeated request replaces them; the open
        // lists keep their entries until OpenAct rebuilds them.
        m_waitActList.Clear();
        m_waitNoticeList.Clear();
        for (int i = 0; i < Node.Count; i++)
        {
            UDAct act = new UDAct();
            act.m_id = Node[i]["active_ID"].AsInt;
            act.m_status = Node[i]["Status"].AsInt;
            act.m_classify = Node[i]["Classify"].AsInt;
            act.m_priority = Node[i]["Priority"].AsInt;
            act.m_name = Node[i]["Name"];
            act.m_mark = Node[i]["Mark"].AsInt;
            act.m_mode = Node[i]["Mode"].AsInt;
            act.m_title = Node[i]["Title"];             
            act.m_description = Node[i]["Description"];
            // Every '&' in the description becomes a line break, so "A&B" displays as two lines.
            act.m_description = act.m_description.Replace("&","\n");
            act.m_pic = Node[i]["PictureID"];
            act.m_beginTime = Node[i]["StartTime"];
            act.m_endTime = Node[i]["Deadline"];
            act.m_tips = Node[i]["Tips"];
            act.m_dropRatio = Node[i]["DropRate"].AsFloat;
            act.m_expRatio = Node[i]["ExpRate"].AsFloat;
            // reward_nub gives how many RewardN fields to read; rewards are keyed from 1, so key 1
            // holds the items of Reward1.
            act.m_rewardNum = Node[i]["reward_nub"].AsInt;
            for (int j = 1; j <= act.m_rewardNum; j++)
            {
                // Each RewardN value is written back to text and parsed as its own node, whose
                // elements each give type, ID and nub for one reward item.
                JSONNode contentNode = SimpleJSON.JSONNode.Parse(Node[i]["Reward" + j.ToString()].ToString());
                List<GameDefine.ObjectInfo> valueInfor = new List<GameDefine.ObjectInfo>();
                for (int m = 0; m < contentNode.Count; m++)
                {
                    GameDefine.ObjectInfo _tmpObj = new GameDefine.ObjectInfo();

                    _tmpObj.objectType = (GameDefine.EN_ObjectType)contentNode[m]["type"].AsInt;
                    _tmpObj.objectId = contentNode[m]["ID"].AsInt;
                    _tmpObj.objectNum = contentNode[m]["nub"].AsInt;
                    valueInfor.Add(_tmpObj);
                }
                act.m_rewards.Add(j, valueInfor);
            }
            // Convert.ToDateTime parses with the current culture and throws FormatException on
            // text it cannot read, which ends the whole loop.
            DateTime curTime = Convert.ToDateTime(act.m_beginTime);
            
            // Only status 1 rows that have already started are kept, and the end time is not
            // checked here; OpenAct checks it later. Classify 2 goes to the activity list and 3 to
            // the notice list, and any other classify value is dropped.
            if (act.m_status == 1
                && (DateTime.Compare(curTime, DateTime.Now) <= 0))
            {
                if (act.m_classify == 2)
                {
                    m_waitActList.Add(act);                    
                }
                else if (act.m_classify == 3)
                {
                    m_waitNoticeList.Add(act);
                }
            }            
        }
    }
    /// <summary>
    /// 活动是否可以打开
    /// </summary>
    public bool CanOpenAct(UDAct act)
    {
        // Both ends of the window are inclusive: now equal to the end time still counts as open,
        // but one second later it does not.
        DateTime beginTime = Convert.ToDateTime(act.m_beginTime);
        DateTime endTime = Convert.ToDateTime(act.m_endTime);
        if ((DateTime.Compare(beginTime, DateTime.Now) <= 0)
            && (!(DateTime.Compare(DateTime.Now, endTime) > 0)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 活动是否过期
    /// </summary>
    public bool IsActPast(UDAct act)
    {
        DateTime endTime = Convert.ToDateTime(act.m_endTime);
        
        // Returns true while now is on or before the end time and false once it has passed.
        if (DateTime.Compare(DateTime.Now, endTime) <= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 打开活动
    /// </summary>
    public void OpenAct()
    {
        // Both ratios are reset to 1 and then raised to the highest ratio of the open activities.
        // With drop rates 1.5 and 2.0 the result is 2.0; with no open activity it stays 1.0.
        // Because it starts at 1, a ratio below 1 never lowers it.
        GlobalData.m_expRatio = 1.0f;
        GlobalData.m_dropRatio = 1.0f;
        int cout = m_waitActList.Count;
        for (int j = 0; j < cout; j++)
        {    
            // CheckPastAct compares against m_openActList as it was before this call, for example
            // as filled by ReadLocal, so it must run before the clear below.
            CheckPastAct(m_waitActList[j]);
        }
        m_openActList.Clear();
        m_openNoticeList.Clear();
        for (int i = 0; i < cout; i++)
        {
            UDAct act = m_waitActList[i];     
            if (CanOpenAct(act))
            {
                // Each open activity gets a new mission whose count and state arrays match the
                // length of its configured task array.
                act.m_mission = new UDActMission();
                act.m_mission.m_tasks = GetConfig(act.m_mode);
                act.m_mission.m_taskCount = new ObscuredInt[act.m_mission.m_tasks.Length];
                act.m_mission.TasksStates = new ObscuredInt[act.m_mission.m_tasks.Length];
                // When no chapter was saved, the chapter index starts at 1.
                act.m_mission.m_chapterIndex = PlayerPrefs.GetInt(act.m_id.ToString() + "chapterIndex", 1);

                GlobalData.m_dropRatio = (float)GlobalData.m_dropRatio > act.m_dropRatio ? GlobalData.m_dropRatio : (ObscuredFloat)act.m_dropRatio;
                GlobalData.m_expRatio = (float)GlobalData.m_expRatio > act.m_expRatio ? GlobalData.m_expRatio : (ObscuredFloat)act.m_expRatio;
                // When no chapter time was saved, it defaults to the current time, written as text
                // and parsed back.
                act.m_mission.m_chapterTime = Convert.ToDateTime(PlayerPrefs.GetString(act.m_id.ToString() + "chapterTime", DateTime.Now.ToString()));

                for (int j = 0; j < act.m_mission.m_taskCount.Length; j++)
                {
                    // Tasks with read type 1 take their count from current game state through
                    // ReadDefault on each open. Other types use the saved count, and if none is
                    // saved they fall back to SpecialProcess.
                    if (act.m_mission.m_tasks[j].m_readType == 1)
                    {
                        act.m_mission.m_taskCount[j] = ReadDefault(act.m_mission.m_tasks[j].m_readType, act.m_mission.m_tasks[j].m_cdtType, act.m_mission.m_tasks[j].m_cdtCondition);
                    }
                    else
                    {
                        // For the two upgrade types, a nonzero SpecialProcess result also
                        // overrides the saved count. With m_cdtCount 10 and 4 total weapon
                        // upgrades, the count becomes 10; with 12 upgrades, SpecialProcess returns
                        // 0 and the saved count is kept.
                        int defCount = SpecialProcess((EN_CDTYPE)act.m_mission.m_tasks[j].m_cdtType,act.m_mission.m_tasks[j].m_cdtCount);
                        act.m_mission.m_taskCount[j] = PlayerPrefs.GetInt(act.m_id.ToString() + "taskCount" + j, defCount);
                        act.m_mission.m_taskCount[j] = WpnAndEquipProccess((EN_CDTYPE)act.m_mission.m_tasks[j].m_cdtType, act.m_mission.m_taskCount[j], act.m_mission.m_tasks[j].m_cdtCount);
                    }
                    // A task with no saved state starts in state 0, which InitTaskStateByTye later
                    // raises to 1.
                    act.m_mission.TasksStates[j] = PlayerPrefs.GetInt(act.m_id.ToString() + "taskStates" + j, 0);

                    // Types 17 to 20 are weekday tasks: on any other weekday a task not in state 3
                    // is put back to state 1, as it can be claimed only on its own day, and any
                    // task last finished seven or more days ago is reopened regardless of weekday.
                    if (act.m_mission.m_tasks[j].m_cdtType == 17 ||
                        act.m_mission.m_tasks[j].m_cdtType == 18 ||
                        act.m_mission.m_tasks[j].m_cdtType == 19 ||
                        act.m_mission.m_tasks[j].m_cdtType == 20)
                    {
                        if (act.m_mission.TasksStates[j] != 1)
                        {
                            // When no finish time was saved it defaults to now, so zero days have
                            // passed and the seven-day reset below does not fire.
                            DateTime taskFinishTime = Convert.ToDateTime(PlayerPrefs.GetString(act.m_id.ToString() + "taskFinishTime" + j, DateTime.Now.ToString()));

                            if (CheckToday(act.m_mission.m_tasks[j].m_cdtCondition, DateTime.Now) == 0 && act.m_mission.TasksStates[j] != 3)
                            {
                                act.m_mission.TasksStates[j] = 1;
                            }
                            if (DateTime.Now.Subtract(taskFinishTime).TotalDays >= 7)
                            {
                                act.m_mission.TasksStates[j] = 1;
                            }
                        }
                    }

                }

                m_openActList.Add(act);
            }
            else
            {
                // Activities outside their window still get sized, zeroed mission arrays but are
                // not added to the open list.
                act.m_mission = new UDActMission();
                act.m_mission.m_tasks = GetConfig(act.m_mode);
                act.m_mission.m_taskCount = new ObscuredInt[act.m_mission.m_tasks.Length];
                act.m_mission.TasksStates = new ObscuredInt[act.m_mission.m_tasks.Length];
            }
        }
        // Runs after m_openNoticeList was cleared above, so the notice list is rebuilt rather than
        // appended to.
        OpenNotice();
    }

    /// <summary>
    /// 打开返利活动
    /// </summary>
    public void OpenRebate(JSONNode node, DateTime netTime)
    {
        // Both rebate lists are rebuilt from this node on every call.
        m_openRebateList.Clear();
        m_waitRebateList.Clear();
        for (int k = 0; k < node.Count; k++)
        {
            UDAct act = new UDAct();
            act.m_id = node[k]["active_ID"].AsInt;
            act.m_status = node[k]["Status"].AsInt;
            act.m_classify = node[k]["Classify"].AsInt;
            act.m_priority = node[k]["Priority"].AsInt;
            act.m_name = node[k]["Name"];
            act.m_mark = node[k]["Mark"].AsInt;
            act.m_mode = node[k]["Mode"].AsInt;
            act.m_title = node[k]["Title"];
            act.m_description = node[k]["Description"];
            act.m_description = act.m_description.Replace("&", "\n");
            act.m_pic = node[k]["PictureID"];
            act.m_beginTime = node[k]["StartTime"];
            act.m_endTime = node[k]["Deadline"];
            act.m_tips = node[k]["Tips"];
            act.m_dropRatio = node[k]["DropRate"].AsFloat;
            act.m_expRatio = node[k]["ExpRate"].AsFloat;
            // The reward count comes from row k of the active table rather than from the node, so
            // that row is paired with element k of the node.
            act.m_rewardNum = active.Instance().getInt(k, "reward_nub");
            act.m_mission = new UDActMission();
            act.m_mission.m_tasks = GetConfig(act.m_mode);
            act.m_mission.m_taskCount = new ObscuredInt[act.m_mission.m_tasks.Length];
            act.m_mission.TasksStates = new ObscuredInt[act.m_mission.m_tasks.Length];

            //返利活动表(json数据) 
            act.m_rebates.Clear();
            // Rebate values are read as floats and pay-view values as ints, in array order; a
            // missing array gives a count of 0 and leaves the list empty.
            for (int p = 0; p < node[k]["Rebate"].Count; p++)
            {
                float rebateNumber = node[k]["Rebate"][p].AsFloat;
                act.m_rebates.Add(rebateNumber);
            }
            act.m_payPoints.Clear();
            for (int p = 0; p < node[k]["pay-view"].Count; p++)
            {
                int rebateNumber = node[k]["pay-view"][p].AsInt;
                act.m_payPoints.Add(rebateNumber);
            }
            DateTime beginTime = Convert.ToDateTime(act.m_beginTime);
            DateTime endTime = Convert.ToDateTime(act.m_endTime);

            // Enabled rebates inside the window, ends included and judged by netTime, go to the
            // open list. Those already past their end go to the wait list. Those not yet started
            // go to neither.
            if (act.m_status == 1)
            {
                if ((DateTime.Compare(beginTime, netTime) <= 0)
                    && (DateTime.Compare(netTime, endTime) <= 0))
                {
                    m_openRebateList.Add(act);
                }
                else if (DateTime.Compare(netTime, endTime) > 0)
                {
                    m_waitRebateList.Add(act);
                }
            }
        }
    }

    /// <summary>
    /// 公告页打开活动
    /// </summary>
    void OpenNotice()
    {
        // Appends without clearing, so it relies on OpenAct clearing m_openNoticeList first.
        int cout = m_waitNoticeList.Count;
        for (int i = 0; i < cout;i++ )
        {
            UDAct act = m_waitNoticeList[i];
            if (CanOpenAct(act))
            {
                m_openNoticeList.Add(act);
            }
        }

        //排个序 优先级
        m_openNoticeList.Sort( delegate(UDAct left,UDAct right)
        {
            return left.m_priority.CompareTo(right.m_priority);
        });
    }

    /// <summary>
    /// For the two upgrade types, returns the SpecialProcess result when it is nonzero and defvalue
    /// otherwise; every other type gets defvalue back unchanged.
    /// </summary>
    public static int WpnAndEquipProccess(EN_CDTYPE cdType,int defvalue , int requestCount)
    {
        if (cdType == EN_CDTYPE.UpgradeWeaponPart || 
            cdType == EN_CDTYPE.UpgradeEquip)
        {
            int value = SpecialProcess(cdType, requestCount);
            if (value == 0)
            {
                return defvalue;
            }
            return value;
        }
        return defvalue;
    }

    /// <summary>
    /// Returns requestCount when the game-wide total of upgrades is still below requestCount, and 0
    /// when the total has reached it or the type is not one of the two upgrade types.
    /// </summary>
    public static int SpecialProcess(EN_CDTYPE cdType, int requestCount)
    {
        int value = 0;
        switch (cdType)
        {
            case EN_CDTYPE.UpgradeWeaponPart:
                if (WeaponDataManager.instance.GetAllWeaponUpCount() < requestCount)
                {
                    value = requestCount;
                }
                break;
            case EN_CDTYPE.UpgradeEquip:
                if (EquipDataManager.Instance.GetAllEquipUpCount() < requestCount)
                {
                    value = requestCount;
                }
                break;
        }
        return value;
    }

    /// <summary>
    /// 如果本地没有存，且是已达成条件的 直接解锁
    /// </summary>
    /// <param name="readType"></param>
    /// <param name="cdtType"></param>
    /// <param name="cdtCondition"></param>
    /// <returns></returns>
    public static int ReadDefault(int readType, int cdtType, int cdtCondition)
    {
        // readType is not used; the result depends only on cdtType. Case 8 returns the player
        // level as the count. Cases 5, 11, 12, 17 to 22 return 1 or 0 for a condition that is met
        // or not. Unknown types return 0.
        switch (cdtType)
        {
            case 5: return SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock(25) ? 1 : 0;
            case 8: return (int)PlayerDataManager.GetInstance().GetPlayerLevel();
            case 11: return !WeaponDataManager.instance.IsNoHaveGunById(1304) ? 1 : 0;
            case 12: return !WeaponDataManager.instance.IsNoHaveGunById(1205) ? 1 : 0;
            case 17: return CheckToday(cdtCondition, DateTime.Now);
            case 18: return CheckToday(cdtCondition, DateTime.Now);
            case 19: return CheckToday(cdtCondition, DateTime.Now);
            case 20: return CheckToday(cdtCondition, DateTime.Now);

            case 21: return SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock(cdtCondition) ? 1 : 0;
            // cdtCondition serves both as the good id to load and, cast, as the kind checked with
            // BuyManager.
            case 22: SGood good = SaveManager.Instance.LoadSGoodById(cdtCondition);
                     if (good.m_count > 0 || BuyManager.GetInstance().IsHavedByKindId((BuyManager.EN_KindType)cdtCondition)) return 1;
                     return 0;
            default: return 0;
        }
    }

    public static int CheckToday(int week, DateTime date)
    {
        //5 == Friday 周五
        //6 == Saturday 周六
        //0 == Sunday 周日
        //1 == Monday 周一
        int todayWeek = Convert.ToInt32(date.DayOfWeek);      
        if (todayWeek == week)
        {
            return 1;
        }
        return 0;
    }

    public static bool CheckNetTimeByTask(int cdtType, DateTime date)
    {
        // The weekday here is fixed per type rather than taken from the task condition, and it is
        // checked against the given date, not the device clock: 17 is Friday, 18 Saturday, 19
        // Sunday, 20 Monday, and other types give false.
        switch (cdtType)
        {
            case 17: return (CheckToday(5, date) == 1);
            case 18: return (CheckToday(6, date) == 1);
            case 19: return (CheckToday(0, date) == 1);
            case 20: return (CheckToday(1, date) == 1);
            default: return false;
        }
    }


    /// <summary>
    /// 离线活动
    /// </summary>
    public void ReadLocal()
    {
        // Rebuilds the open list only from keys written by SaveDate: ActivityCount gives how many
        // indexed entries to read, and each index gives an id and mode. A missing begin or end
        // time defaults to the current time string.
        m_openActList.Clear();
        int cout = PlayerPrefs.GetInt("ActivityCount", 0);
        GlobalData.m_expRatio = 1.0f;
        GlobalData.m_dropRatio = 1.0f;
        for (int i = 0; i < cout; i++)
        {
            UDAct act = new UDAct();
            act.m_id = PlayerPrefs.GetInt("ActivityCount" + i.ToString(), 0);
            act.m_mode = PlayerPrefs.GetInt("ActivityCountMode" + i.ToString(), 0);
            act.m_beginTime = PlayerPrefs.GetString(act.m_id.ToString() + "activityBeginTime", DateTime.Now.ToString());
            act.m_endTime = PlayerPrefs.GetString(act.m_id.ToString() + "activityEndTime", DateTime.Now.ToString());
            act.m_dropRatio = PlayerPrefs.GetFloat(act.m_id.ToString() + "dropRatio", 1.0f);
            act.m_expRatio = PlayerPrefs.GetFloat(act.m_id.ToString() + "expRatio", 1.0f);
            act.m_mission = new UDActMission();
            act.m_mission.m_tasks = GetConfig(act.m_mode);
            act.m_mission.m_taskCount = new ObscuredInt[act.m_mission.m_tasks.Length];
            act.m_mission.TasksStates = new ObscuredInt[act.m_mission.m_tasks.Length];
            act.m_mission.m_chapterIndex = PlayerPrefs.GetInt(act.m_id.ToString() + "chapterIndex", 1);
            act.m_mission.m_chapterTime = Convert.ToDateTime(PlayerPrefs.GetString(act.m_id.ToString() + "chapterTime", DateTime.Now.ToString()));
            for (int j = 0;j < act.m_mission.m_taskCount.Length;j++)
            {

                // Unlike OpenAct, every read type here prefers the saved count and uses
                // ReadDefault only when nothing is saved.
                act.m_mission.m_taskCount[j] = PlayerPrefs.GetInt(act.m_id.ToString() + "taskCount" + j, ReadDefault(act.m_mission.m_tasks[j].m_readType, act.m_mission.m_tasks[j].m_cdtType, act.m_mission.m_tasks[j].m_cdtCondition));
                act.m_mission.TasksStates[j] = PlayerPrefs.GetInt(act.m_id.ToString() + "taskStates" + j, 0);
            }
            if (CanOpenAct(act))
            {

                GlobalData.m_dropRatio = (float)GlobalData.m_dropRatio > act.m_dropRatio ? GlobalData.m_dropRatio : (ObscuredFloat)act.m_dropRatio;
                GlobalData.m_expRatio = (float)GlobalData.m_expRatio > act.m_expRatio ? GlobalData.m_expRatio : (ObscuredFloat)act.m_expRatio;
                m_openActList.Add(act);
            }
        }
        // Rewrites the saved index with only the activities that opened, so entries that failed
        // CanOpenAct drop out of ActivityCount.
        SaveDate();
    }
    /// <summary>
    /// 保存
    /// </summary>
    public void SaveDate()
    {
        // Writes the index and the metadata for each id; task counts and states are saved by
        // StatisticsData and RefreshTaskState instead. Index keys beyond the new count remain
        // stored but are never read, since the count bounds ReadLocal.
        PlayerPrefs.SetInt("ActivityCount", m_openActList.Count);
        for (int i = 0; i < m_openActList.Count; i++)
        {
            PlayerPrefs.SetInt("ActivityCount" + i.ToString(), m_openActList[i].m_id);
            PlayerPrefs.SetInt("ActivityCountMode" + i.ToString(), m_openActList[i].m_mode);
            PlayerPrefs.SetInt(m_openActList[i].m_id.ToString() + "chapterIndex", m_openActList[i].m_mission.m_chapterIndex);
            PlayerPrefs.SetString(m_openActList[i].m_id.ToString() + "chapterTime", m_openActList[i].m_mission.m_chapterTime.ToString());

            PlayerPrefs.SetString(m_openActList[i].m_id.ToString() + "activityBeginTime", m_openActList[i].m_beginTime);
            PlayerPrefs.SetString(m_openActList[i].m_id.ToString() + "activityEndTime", m_openActList[i].m_endTime);
            PlayerPrefs.SetFloat(m_openActList[i].m_id.ToString() + "dropRatio", m_openActList[i].m_dropRatio);
            PlayerPrefs.SetFloat(m_openActList[i].m_id.ToString() + "expRatio", m_openActList[i].m_expRatio);
        }
    }
    /// <summary>
    /// 清除过期本地缓存
    /// </summary>
    /// <param name="act">过期的活动</param>  
    public void CheckPastAct(UDAct act)
    {
        // A saved open activity with the same id counts as an earlier run when the incoming
        // activity starts after that run's end, and its saved keys are then deleted. For example,
        // a saved end on day 7 and a new start on day 14 clear it, so the new run starts from
        // fresh progress.
        for (int i = 0; i < m_openActList.Count; i++)
        {
            if (IsLocalSave(act, m_openActList[i]))
            {
                DateTime beginTime = Convert.ToDateTime(act.m_beginTime);
                DateTime endTime = Convert.ToDateTime(m_openActList[i].m_endTime);
                if (DateTime.Compare(beginTime, endTime) > 0)
                {                
                    ClearLocal(m_openActList[i], i);
                }
            }
        }
    }
    /// <summary>
    /// 首次请求是不是本地存了活动
    /// </summary>
    /// <param name="netAct">网络活动</param>
    /// <param name="localAct">本地活动</param>
    /// <returns></returns>
    public bool IsLocalSave(UDAct netAct, UDAct localAct)
    {
        bool rslt = false;

        if (netAct.m_id == localAct.m_id)
        {
            rslt = true;
        }

        return rslt;
    }
    /// <summary>
    /// 清除过期本地缓存活动
    /// </summary>
    /// <param name="act"></param>
    /// <param name="index"></param>
    public void ClearLocal(UDAct act,int index)
    {
        PlayerPrefs.DeleteKey("ActivityCount" + index.ToString());
        PlayerPrefs.DeleteKey("ActivityCountMode" + index.ToString());
        PlayerPrefs.DeleteKey(act.m_id.ToString() + "activityBeginTime");
        PlayerPrefs.DeleteKey(act.m_id.ToString() + "activityEndTime");
        PlayerPrefs.DeleteKey(act.m_id.ToString() + "dropRatio");
        PlayerPrefs.DeleteKey(act.m_id.ToString() + "expRatio");
        PlayerPrefs.DeleteKey(act.m_id.ToString() + "chapterIndex");
        PlayerPrefs.DeleteKey(act.m_id.ToString() + "chapterTime");
        // Keys are removed for as many tasks as the old mission had, using its count array length.
        for (int i = 0; i < act.m_mission.m_taskCount.Length; i++ )
        {
            PlayerPrefs.DeleteKey(act.m_id.ToString() + "taskCount" + i.ToString());
            PlayerPrefs.DeleteKey(act.m_id.ToString() + "taskStates" + i.ToString());
        }
    }

    /// <summary>
    /// 通过活动Mode查询配置表 new ST_ACTTASK
    /// </summary>
    /// <param name="actType"></param>
    /// <returns></returns>
    public ST_ACTTASK[] GetConfig(int actType)
    {
        // Works in two passes over the active_mission table: first it collects the ids of rows
        // whose active_mode equals actType, then it reads each task's fields by id. Tasks follow
        // table row order, and no match gives an empty array.
        ST_ACTTASK[] tasks = null;
        List<int> actId = new List<int>();

        for (int i = 0; i < active_mission.Instance().num(); i++)
        {
            if (active_mission.Instance().getInt(i, "active_mode") == actType)
            {
                actId.Add(active_mission.Instance().getInt(i,"id"));
            }
        }
        tasks = new ST_ACTTASK[actId.Count];
        for (int j = 0 ;j < tasks.Length;j++)
        {
            tasks[j].m_chapter = active_mission.Instance().getIntById(actId[j].ToString(), "active_days");
            tasks[j].m_chapterCount = active_mission.Instance().getIntById(actId[j].ToString(), "active_mission_type");
            tasks[j].m_Desciption = active_mission.Instance().getById(actId[j].ToString(), "active_mission_describe");
            tasks[j].m_readType = active_mission.Instance().getIntById(actId[j].ToString(), "mission_complete_type");
            tasks[j].m_cdtType = active_mission.Instance().getIntById(actId[j].ToString(), "active_mission_complete");
            tasks[j].m_cdtCount = active_mission.Instance().getIntById(actId[j].ToString(), "active_mission_complete_number");
            tasks[j].m_Name = active_mission.Instance().getById(actId[j].ToString(), "beizhu");
            tasks[j].m_cdtCondition = active_mission.Instance().getIntById(actId[j].ToString(), "mission_complete_condition"); 
        }
        return tasks;
    }
    /// <summary>
    /// 初始化任务状态
    /// </summary>
    public void InitTaskState()
    {
        // Takes the count once before the loop and initialises the task states of each open
        // activity.
        int cout = m_openActList.Count;
        for (int i = 0; i < cout;i++ )
        {
            InitTaskStateByTye(m_openActList[i]);
        }
    }
    /// <summary>
    /// 根据类型把限时 排序初始化任务状态
    /// </summary>
    /// <param name="act"></param>
    public void InitTaskStateByTye(UDAct act)
    {
        // Mode 1 opens tasks one chapter at a time; every other mode opens all tasks at once. In
        // both cases only states 0 and 1 become 1, and higher states are left alone.
        switch (act.m_mode)
        {
            //限时 1天 1个任务
            case 1:
                #region 限时活动

                for (int j = 0; j < act.m_mission.m_tasks.Length; j++)
                {
                    if ((int)act.m_mission.m_chapterIndex - 1 != 0)
                    {
                        // Dates as yyyyMMdd integers compare in calendar order, so a chapter after
                        // the first opens only on a later calendar day than the saved chapterTime.
                        int currenTime = Int32.Parse(DateTime.Now.ToString("yyyyMMdd"));
                        int readTime = Int32.Parse(act.m_mission.m_chapterTime.ToString("yyyyMMdd"));
                        if (currenTime > readTime &&
                            (int)act.m_mission.m_chapterIndex == act.m_mission.m_tasks[j].m_chapter)
                        {
                            //重置了之前完成的任务的状态
                            if (act.m_mission.TasksStates[j] == 0 ||
                                act.m_mission.TasksStates[j] == 1)
                            {
                                act.m_mission.TasksStates[j] = 1;
                            }
                        }
                    }
                    else
                    {
                        if ((int)act.m_mission.m_chapterIndex == act.m_mission.m_tasks[j].m_chapter)
                        {
                            if (act.m_mission.TasksStates[j] == 0 ||
                            act.m_mission.TasksStates[j] == 1)
                            {
                                act.m_mission.TasksStates[j] = 1;
                            }
                        }
                    }
                }
                #endregion           
                break;
            default:
                for (int j = 0; j < act.m_mission.m_tasks.Length; j++)
                {
                    if (act.m_mission.TasksStates[j] == 0 ||
                                act.m_mission.TasksStates[j] == 1)
                    {
                        act.m_mission.TasksStates[j] = 1;
                    }
                }
                break;
        }
    }
    /// <summary>
    /// 刷新任务状态
    /// </summary>
    public void RefreshTaskState()
    {
        //按天来重置的是不重置进度的
        for (int j = 0; j < m_openActList.Count; j++)
        {
            RefreshTaskState(m_openActList[j].m_mission, m_openActList[j].m_mode, m_openActList[j].m_id.ToString());
        }
    }
    /// <summary>
    /// 刷新任务状态
    /// </summary>
    public void RefreshTaskState(UDActMission mission, int mode, string saveID)
    {

        // For mode 1, tasks of the current chapter move from 1 to 2 once their count reaches
        // m_cdtCount and are saved. Earlier chapters are only re-saved, and later chapters are not
        // written at all.
        switch (mode)
        {
            //限时 1天 1个任务
            case 1:
                #region 限时活动
                int num = 0;
                for (int taskIndex = 0; taskIndex < mission.m_tasks.Length; taskIndex++)
                {
                    if ((int)mission.m_chapterIndex == mission.m_tasks[taskIndex].m_chapter)
                    {
                        if (mission.TasksStates[taskIndex] == 1 &&
                            mission.m_taskCount[taskIndex] >= mission.m_tasks[taskIndex].m_cdtCount)
                        {
                            mission.TasksStates[taskIndex] = 2;
                        }
                        if (mission.TasksStates[taskIndex] == 2)
                        {
                            num += 1;
                        }
                        PlayerPrefs.SetInt(saveID + "taskStates" + taskIndex, mission.TasksStates[taskIndex]);
                    }
                    else if((int)mission.m_chapterIndex > mission.m_tasks[taskIndex].m_chapter)
                    {
                        PlayerPrefs.SetInt(saveID + "taskStates" + taskIndex, mission.TasksStates[taskIndex]);
                    }
                }
                // Two or more finished tasks in the current chapter advance it and stamp the time;
                // only tasks in state 2 count. For example, if two of chapter 2's three tasks
                // reach their counts, the index becomes 3, and InitTaskStateByTye opens chapter 3
                // only on a later day.
                if (num >= 2)
                {
                    mission.m_chapterIndex++;
                    mission.m_chapterTime = DateTime.Now;
                    PlayerPrefs.SetInt(saveID + "chapterIndex", mission.m_chapterIndex);
                    PlayerPrefs.SetString(saveID + "chapterTime", mission.m_chapterTime.ToString());
                }
                #endregion
                break;
            default:
                for (int j = 0; j < mission.m_tasks.Length; j++)
                {
                    if (mission.TasksStates[j] == 1 &&
                        mission.m_taskCount[j] >= mission.m_tasks[j].m_cdtCount)
                    {
                        mission.TasksStates[j] = 2;    
                        // The finish time saved here is what OpenAct's seven-day check reads for
                        // weekday tasks.
                        PlayerPrefs.SetString(saveID + "taskFinishTime" + j, DateTime.Now.ToString());
                    }
                    PlayerPrefs.SetInt(saveID + "taskStates" + j, mission.TasksStates[j]);
                }
                break;
        }
    }
    /// <summary>
    /// 统计数据
    /// </summary>
    public void StatisticsData(EN_CDTYPE cdType,int data)
    {
        // Passes the enum's integer value to the overload below.
        StatisticsData((int)cdType, data);
    }
    /// <summary>
    /// 统计数据
    /// </summary>
    public void StatisticsData(int cdType, int addData)
    {
        for (int i = 0; i < m_openActList.Count;i++ )
        {
            StatisticsData(m_openActList[i].m_mission, cdType, addData, m_openActList[i].m_id.ToString());
        }
    }
    /// <summary>
    /// 统计数据
    /// </summary>
    public void StatisticsData(UDActMission mission, int cdType, int addData, string saveID)
    {
        // Only tasks in state 1 change. Read type 2 adds to the count, so 3 plus 2 gives 5, while
        // read type 1 replaces it, so 2 gives 2. Every state-1 task's count is saved, even when
        // its type did not match.
        for (int j = 0; j < mission.m_tasks.Length; j++)
        {
            if (mission.TasksStates[j] != 1)
            {
                continue;
            }
            if (mission.m_tasks[j].m_readType == 2 &&
            mission.m_tasks[j].m_cdtType == cdType)
            {
                mission.m_taskCount[j] += addData;
            }
            else if (mission.m_tasks[j].m_readType == 1 &&
                     mission.m_tasks[j].m_cdtType == cdType)
            {
                mission.m_taskCount[j] = addData;  
            }

            PlayerPrefs.SetInt(saveID + "taskCount" + j, mission.m_taskCount[j]);
        }
        // Refreshes all open activities, not just this mission, so one StatisticsData(int, int)
        // call with n open activities runs n full refreshes.
        RefreshTaskState();
    }
    /// <summary>
    /// 检查活动任务
    /// </summary>
    /// <returns></returns>
    public static bool CheckActTask(int mode, UDAct act)
    {
        // An activity outside its time window always reports false before any task is checked.
        if (!Instance.CanOpenAct(act))
        {
            return false;
        }
        UDActMission mission = act.m_mission;
        switch (mode)
        {
            // Mode 1 checks the chapter before the current one, which is the chapter
            // RefreshTaskState has just completed by finding two finished tasks in it. Note that
            // the mode used is the parameter, not act.m_mode.
            case 1:
                int num = 0;
                for (int taskIndex = 0; taskIndex < mission.m_tasks.Length; taskIndex++)
                {
                    if ((int)mission.m_chapterIndex - 1 == mission.m_tasks[taskIndex].m_chapter &&
                    mission.TasksStates[taskIndex] == 2)
                    {
                        num += 1;
                    }
                }
                if (num >= 2)
                {
                    return true;
                }
                break;
            case 5:
                return false;                
            default:
                // Any other mode except 5 reports true as soon as one task is in state 2.
                for (int j = 0; j < mission.m_tasks.Length; j++)
                {
                    if (mission.TasksStates[j] == 2)
                    {
                        mission.TasksStates[j] = 2;
                        return true;
                    }
                }
                break;
        }
        return false;
    }
    /// <summary>
    /// 获得特定类型活动
    /// </summary>
    /// <returns></returns>
    public static UDAct GetActByMode(int mode)
    {
        // Returns the first open activity with the given mode, or null if there is none.
        int cout = Instance.m_openActList.Count;
        for (int i = 0; i < cout;i++ )
        {
            if (Instance.m_openActList[i].m_mode == mode)
            {
                return Instance.m_openActList[i];
            }
        }
        return null;
    }

    public static void CheckActData(UDAct act)
    {
        // Reloads task counts and states exactly as OpenAct does, but without the weekday and
        // seven-day state resets.
        for (int j = 0; j < act.m_mission.m_taskCount.Length; j++)
        {
            if (act.m_mission.m_tasks[j].m_readType == 1)
            {
                act.m_mission.m_taskCount[j] = ReadDefault(act.m_mission.m_tasks[j].m_readType, act.m_mission.m_tasks[j].m_cdtType, act.m_mission.m_tasks[j].m_cdtCondition);
            }
            else
            {
                int defCount = SpecialProcess((EN_CDTYPE)act.m_mission.m_tasks[j].m_cdtType, act.m_mission.m_tasks[j].m_cdtCount);
                act.m_mission.m_taskCount[j] = PlayerPrefs.GetInt(act.m_id.ToString() + "taskCount" + j, defCount);
                act.m_mission.m_taskCount[j] = WpnAndEquipProccess((EN_CDTYPE)act.m_mission.m_tasks[j].m_cdtType, act.m_mission.m_taskCount[j], act.m_mission.m_tasks[j].m_cdtCount);
            }
            act.m_mission.TasksStates[j] = PlayerPrefs.GetInt(act.m_id.ToString() + "taskStates" + j, 0);           
        }
    }  
}
