// 网络服务
public class UnityNetwork
{
    // 请求发往的服务（HttpUtility.HttpRequest 的第一个参数）
    public enum ServiceType
    {
        GamePHP = 3,
    }
}
