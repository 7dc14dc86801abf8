// 请求发往的服务（HttpUtility.HttpRequest 的第一个参数）
public static class HttpID
{
    public const int SYNC_VERIFY = 3;   // 游戏服
    public const int MULTI_PVP = 6;     // PVP 战斗服
}
