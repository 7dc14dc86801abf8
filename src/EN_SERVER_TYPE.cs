// 服务器类型（HttpUtility.HttpRequest 的第一个参数）
public enum EN_SERVER_TYPE
{
    ST_MainSvr = 3,
}
