/*
 * Request-type constants; NEWNORMAL is the only one defined.
 */
namespace Network
{
    // 普通请求（游戏服，HttpUtility.HttpRequest 的第一个参数）
    public static class REQUESTTYPE
    {
        public const int NEWNORMAL = 3;
    }
}
