/// <summary>
/// 排行奖励（ranking_list 表的一个名次）：奖励ID和领取状态（3 = 该名次无奖励）
/// </summary>
public struct ST_RANKAWARD
{
    public int m_rank;
    public int m_rewardID;
    public int m_state;
}
