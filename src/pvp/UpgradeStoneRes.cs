/*
 * Protobuf reply giving a status and the whole BaseInfo record.
 */
using ProtoBuf;

namespace pvp
{
    // 能量石升级应答
    [ProtoContract]
    public class UpgradeStoneRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public BaseInfo base_info;
    }
}
