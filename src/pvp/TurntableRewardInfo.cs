/*
 * Protobuf message pairing a grid id with a goods id and a goods type.
 */
using ProtoBuf;

namespace pvp
{
    // 转盘中奖格子
    [ProtoContract]
    public class TurntableRewardInfo
    {
        [ProtoMember(1)] public int grid_id;
        [ProtoMember(2)] public int goods_id;
        [ProtoMember(3)] public int goods_type;
    }
}
