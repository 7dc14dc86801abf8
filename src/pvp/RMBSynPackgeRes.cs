/*
 * Sync reply with a status and the returned PackgeInfo record.
 */
using ProtoBuf;

namespace pvp
{
    // 本地订单同步应答
    [ProtoContract]
    public class RMBSynPackgeRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public PackgeInfo packge_info;
    }
}
