/*
 * Keeps the player's own endless-mode rank record. Init loads it from the save and fills a missing
 * nickname from the network name. CommitScore folds in the best endless score and saves the
 * record. Init should run first, or CommitScore starts from an empty record.
 */
using UnityEngine;

/// <summary>
/// 无尽模式排行：自己的排行记录（PlayerRankData，存档见 SaveManager.LoadRankData/SaveRankData）、
/// 提交成绩、随机昵称。
/// </summary>
public class RankManager
{
    public static readonly RankManager Instance = new RankManager();

    public RankData PlayerRankData = new RankData();

    static readonly string[] NAME_HEAD = { "暗夜", "钢铁", "疾风", "烈焰", "寒冰", "雷霆", "孤狼", "猎鹰", "黑鹰", "赤焰" };
    static readonly string[] NAME_TAIL = { "狙击手", "突击兵", "特工", "战士", "枪王", "游侠", "指挥官", "猎手", "佣兵", "守卫" };

    private RankManager()
    {
    }

    public void Init()
    {
        PlayerRankData = SaveManager.Instance.LoadRankData();
        if (string.IsNullOrEmpty(PlayerRankData.m_nikeName))
        {
            PlayerRankData.m_nikeName = SaveManager.Instance.GetPlayerNetName();
        }
    }

    /// <summary>
    /// 随机组一个昵称：前缀 + 后缀 + 两位数字
    /// </summary>
    public string ComposeName()
    {
        // Integer Random.Range excludes its maximum, so every head and tail can be picked and the
        // number runs from 10 to 99.
        return NAME_HEAD[Random.Range(0, NAME_HEAD.Length)] + NAME_TAIL[Random.Range(0, NAME_TAIL.Length)] + Random.Range(10, 100).ToString();
    }

    /// <summary>
    /// 把无尽模式的最好成绩记入自己的排行记录
    /// </summary>
    public void CommitScore()
    {
        int best = SaveManager.Instance.GetMaxScrollLevelScore(GameDefine.MAX_INFINITE);
        // The wave is read only when the score improves, so a better wave with a lower score is
        // not recorded.
        if (best > PlayerRankData.m_score)
        {
            PlayerRankData.m_score = best;
            PlayerRankData.m_wave = PlayerPrefs.GetInt(GameDefine.MAX_INFINITE + "_wave", 0);
        }
        if (string.IsNullOrEmpty(PlayerRankData.m_id))
        {
            // The UID fills the id only while it is empty.
            PlayerRankData.m_id = SaveManager.Instance.GetUID().ToString();
        }
        SaveManager.Instance.SaveRankData(PlayerRankData);
    }
}
