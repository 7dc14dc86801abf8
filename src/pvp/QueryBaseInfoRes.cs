/*
 * Base reply with a status and one BaseInfo, which is null when absent.
 */
using ProtoBuf;

namespace pvp
{
    // 基地信息应答
    [ProtoContract]
    public class QueryBaseInfoRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public BaseInfo base_info;
    }
}
