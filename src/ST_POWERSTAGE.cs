/// <summary>
/// 无尽模式阶段奖励（endless_level_reward 表一行）及领取状态
/// </summary>
public struct ST_POWERSTAGE
{
    public int m_id;
    /// <summary>达到的波数</summary>
    public int m_wave;
    public int m_rewardID;
    public string m_describe;
    public int m_state;
}
