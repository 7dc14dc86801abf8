/*
 * Protobuf request naming a user, a debris id, the use_type selector and a count.
 */
using ProtoBuf;

namespace pvp
{
    // 使用碎片请求(出售/合成)
    [ProtoContract]
    public class UseDebrisReq
    {
        [ProtoMember(1)] public int uid;
        [ProtoMember(2)] public int debris_id;
        [ProtoMember(3)] public int use_type;
        [ProtoMember(4)] public int num;
    }
}
