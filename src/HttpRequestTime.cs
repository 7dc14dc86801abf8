// 普通请求（游戏服，HttpUtility.HttpRequest 的第一个参数）
public static class HttpRequestTime
{
    /// <summary>
    /// Passed as HttpRequest's service; any value other than SERVERTYPE.PVP selects the game
    /// server.
    /// </summary>
    public const int NORMAL = 3;
}
