namespace pvp
{
    // 应答状态码（各应答的 status 字段）
    public enum Status
    {
        E_INTERNAL = -2,        // 无应答或无法解析
        SUCCESS = 0,
        NET_ERROR = 1,          // 失败
        BUY_MORE_TANGO = 2,     // 达到购买上限
        HONOR_NOT_ENOUGH = 3,   // 荣誉币不足
        E_NOT_REGISTER = 6,     // 玩家尚未注册完成，稍后重试
    }
}
