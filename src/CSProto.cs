// 游戏服命令号
public static class CSProto
{
    /// <summary>
    /// Being const, these values are copied into calling code at compile time.
    /// </summary>
    public const uint CMD_COMMIT_STATISTICS = 100006;
    public const uint CMD_RMB_SYNPACKGE = 100008;
    public const uint CMD_GET_PLAYERSTATE = 100016;
    public const uint CMD_COMMON_GET_ACTIVE_INFO = 100066;
}
