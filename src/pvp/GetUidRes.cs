/*
 * UID reply with a status and the assigned uid as a 32-bit int.
 */
using ProtoBuf;

namespace pvp
{
    // 申请UID应答
    [ProtoContract]
    public class GetUidRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public int uid;
    }
}
