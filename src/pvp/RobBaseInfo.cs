/*
 * Rob outcome on a base: gold, diamond and honor amounts plus robstate, all ints.
 */
using ProtoBuf;

namespace pvp
{
    // 基地被抢信息
    [ProtoContract]
    public class RobBaseInfo
    {
        [ProtoMember(1)] public int gold;
        [ProtoMember(2)] public int diamond;
        [ProtoMember(3)] public int honor;
        [ProtoMember(4)] public int robstate;
    }
}
