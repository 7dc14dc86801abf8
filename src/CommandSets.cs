// 命令号
public static class CommandSets
{
    /// <summary>
    /// Fixed constants that callers read but can never assign.
    /// </summary>
    public const uint CS_RMB_PAY_SUCCESS_REQ = 100012;
    public const uint CS_UPLOAD_POINT_REQ = 100074;
}
