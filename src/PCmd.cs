// 荣誉商店等 PVP 玩家数据请求（游戏服，HttpUtility.HttpRequest 的第一个参数）
public static class PCmd
{
    public const uint E_PVP = 3;
}
