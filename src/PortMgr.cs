/// <summary>
/// Endpoint strings, each a port number followed by a path.
/// </summary>
public class PortMgr
{
    public static string CollectGetReward = "9080/collect_get_reward";
    public static string CollectRewardStatus = "9080/collect_reward_status";
    public static string FpsUserInfo = "9080/fps_user_info";
}
