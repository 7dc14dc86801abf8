/*
 * Plain data for one activity entry. The JSONNode fields keep raw config values, and m_mission
 * tracks this activity's task progress.
 */
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 一个活动（act 配置的一项）：窗口时间、展示文字、加成倍率、奖励和任务进度。
/// </summary>
public class UDAct
{
    public int m_id;
    public int m_status;        //1 开启
    public int m_classify;      //2 活动页 3 公告页
    public int m_priority;      //公告排序
    public JSONNode m_name;
    public int m_mark;
    public int m_mode;          //活动类型，对应 active_mission 的 active_mode
    public JSONNode m_title;
    public string m_description;
    public JSONNode m_pic;
    public JSONNode m_beginTime;
    public JSONNode m_endTime;
    public JSONNode m_tips;
    /// <summary>
    /// Both ratios default to 1.0, the neutral value for a multiplier.
    /// </summary>
    public float m_dropRatio = 1.0f;
    public float m_expRatio = 1.0f;
    public int m_rewardNum;
    /// <summary>第 n 份奖励（从 1 开始）</summary>
    public Dictionary<int, List<GameDefine.ObjectInfo>> m_rewards = new Dictionary<int, List<GameDefine.ObjectInfo>>();
    public List<float> m_rebates = new List<float>();   //返利比例
    public List<int> m_payPoints = new List<int>();     //返利档位
    /// <summary>
    /// Created together with the activity, so a new UDAct never has a null m_mission.
    /// </summary>
    public UDActMission m_mission = new UDActMission();
}
