/*
 * Protobuf request pairing a user id with a name string.
 */
using ProtoBuf;

namespace pvp
{
    // 改名请求
    [ProtoContract]
    public class UpdateNameReq
    {
        [ProtoMember(1)] public int uid;
        [ProtoMember(2)] public string name;
    }
}
