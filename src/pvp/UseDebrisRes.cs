/*
 * Protobuf reply returning a status and an integer id.
 */
using ProtoBuf;

namespace pvp
{
    // 使用碎片应答
    [ProtoContract]
    public class UseDebrisRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public int id;
    }
}
