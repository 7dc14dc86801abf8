// PVP 服命令号
public static class p3_SERVICE_CMD
{
    /// <summary>
    /// These command numbers are uint constants, so they compare directly against received command
    /// ids without casting.
    /// </summary>
    public const uint P3_CMD_BATTLE_SETTLEMENT = 100022;
    public const uint P3_CMD_ADD_SERVER_GOODS = 100032;
}
