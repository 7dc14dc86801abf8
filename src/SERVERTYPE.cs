// 服务器类型（HttpUtility.HttpRequest 的第一个参数）：PVP 战斗服
public static class SERVERTYPE
{
    public const ushort PVP = 6;
}
