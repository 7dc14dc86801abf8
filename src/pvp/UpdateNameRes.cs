/*
 * Protobuf reply that carries only an integer status code.
 */
using ProtoBuf;

namespace pvp
{
    // 改名应答
    [ProtoContract]
    public class UpdateNameRes
    {
        [ProtoMember(1)] public int status;
    }
}
