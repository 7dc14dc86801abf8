/*
 * Protobuf message that pairs two integers: an id and a count.
 */
using ProtoBuf;

namespace pvp
{
    // 抢夺碎片
    [ProtoContract]
    public class RobInfo
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public int num;
    }
}
