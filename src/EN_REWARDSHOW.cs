/// <summary>
/// RewardManager.ShowReward 的展示方式：e_ShowAndGet 展示并发放；e_ShowPhone 只展示（实物奖励，需留电话）。
/// </summary>
public enum EN_REWARDSHOW
{
    e_ShowAndGet = 0,
    e_ShowPhone = 1,
}
