// 命令号
public static class SessionIdDefine
{
    public const uint RMBSynPackge = CSProto.CMD_RMB_SYNPACKGE;
    /// <summary>
    /// These are fixed literals, while RMBSynPackge takes its value from CSProto.
    /// </summary>
    public const uint QueryPackgeBuyNum = 100026;
    public const uint GetGunDebris = 100034;
}
