/*
 * Answers mission questions against save data. A mission counts as complete once the saved daily
 * counter for its DailyType reaches its Count. The reward and started flags are kept in
 * SaveManager, keyed by mission ID. The mission list is read from the config table on first use
 * and kept for the singleton's lifetime. The two Clear methods reset those flags only for
 * daily-type missions and leave every other type alone.
 */
using System.Collections.Generic;

/// <summary>
/// 任务进度：每日任务按 SaveManager 的每日计数判断完成；开始与领奖标记存在 SaveManager
/// （missionIsStart / missionIsGet），跨天时清掉每日任务的标记。
/// </summary>
public class MissionManager
{
    private static MissionManager m_instance;
    public static MissionManager Instance
    {
        get
        {
            // Created lazily on first access, with no locking.
            if (m_instance == null)
            {
                m_instance = new MissionManager();
            }
            return m_instance;
        }
    }

    private List<MissionDataManager.MissionData> m_missions;

    private List<MissionDataManager.MissionData> Missions
    {
        get
        {
            // Loaded once and never reloaded, so every query uses the table as it stood at first
            // access.
            if (m_missions == null)
            {
                m_missions = MissionDataManager.LoadMissions();
            }
            return m_missions;
        }
    }

    public bool IsMissionComplete(MissionDataManager.MissionData mission)
    {
        // Example: Count 3 and a saved daily value of 3 gives true; a Count of 0 or less is
        // complete even with nothing saved.
        return SaveManager.Instance.loadDailyDataByType(mission.DailyType) >= mission.Count;
    }

    /// <summary>
    /// 有没有某类型（e_null 为任意类型）已完成但还没领奖的任务
    /// </summary>
    public bool IsAnyMissionCompleteNotGetByType(MissionDataManager.EN_MissionType type)
    {
        foreach (MissionDataManager.MissionData mission in Missions)
        {
            // Passing e_null skips this filter, so every mission is checked; the loop returns at
            // the first complete but unclaimed mission.
            if (type != MissionDataManager.EN_MissionType.e_null && mission.Type != type)
            {
                continue;
            }
            if (IsMissionComplete(mission) && !SaveManager.Instance.getMissionAwardDataById(mission.ID))
            {
                return true;
            }
        }
        return false;
    }

    public void ClearDailyAwardData()
    {
        foreach (MissionDataManager.MissionData mission in Missions)
        {
            if (mission.Type == MissionDataManager.EN_MissionType.e_daily)
            {
                // Sets the reward flag back to false for each daily mission, so it can be claimed
                // again.
                SaveManager.Instance.saveMissionAwardDataById(mission.ID, false);
            }
        }
    }

    public void ClearDailyIstartData()
    {
        foreach (MissionDataManager.MissionData mission in Missions)
        {
            if (mission.Type == MissionDataManager.EN_MissionType.e_daily)
            {
                // Same pass as ClearDailyAwardData, but for the started flag.
                SaveManager.Instance.saveMissionIsStartById(mission.ID, false);
            }
        }
    }
}
