// 普通 POST 请求（游戏服，HttpUtility.HttpRequest 的第一个参数）
public static class RequestType
{
    public const int TYPE_POST = 3;
}
