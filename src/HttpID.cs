// 请求发往的服务（HttpUtility.HttpRequest 的第一个参数）
public static class HttpID
{
    public const int SYNC_VERIFY = (int)UnityNetwork.ServiceType.GamePHP;   // 游戏服
    public const int MULTI_PVP = SERVERTYPE.PVP;                            // PVP 战斗服
}
