// 限时活动排行命令号
public static class G2C_COMMAND
{
    /// <summary>
    /// The values in this class rise in steps of two.
    /// </summary>
    public const uint ACTIVE_CONTROL_SYNC = 100058;
    public const uint ACTIVE_RANK_SYNC = 100060;
    public const uint ACTIVE_UPLOAD_RANK = 100062;
    public const uint ACTIVE_REWARD = 100064;
}
