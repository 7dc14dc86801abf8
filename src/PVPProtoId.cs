// PVP 战斗命令号
public static class PVPProtoId
{
    public const uint ENTER_BATTLE_REQ = 100020;
}
