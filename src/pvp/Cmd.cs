/*
 * Command numbers; two members take their values from constants defined in CSProto and
 * SessionIdDefine.
 */
namespace pvp
{
    // PVP 服务器命令号
    public enum Cmd : uint
    {
        E_GET_UID = 100000,
        E_RMB_SYN_PACKAGE_CONFIRM = CSProto.CMD_RMB_SYNPACKGE,
        E_QUERY_PAYMESSAGE = SessionIdDefine.QueryPackgeBuyNum,
    }
}
