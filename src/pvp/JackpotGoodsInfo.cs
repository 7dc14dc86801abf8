/*
 * One wheel prize: grid slot, goods id, type, count, name and picture id, plus an is_repeated
 * flag. The repeated_ members 8 to 12 mirror members 2 to 6 field for field, and they are
 * serialized whenever assigned, whatever the flag says.
 */
using ProtoBuf;

namespace pvp
{
    // 转盘奖品
    [ProtoContract]
    public class JackpotGoodsInfo
    {
        [ProtoMember(1)] public int grid_id;
        [ProtoMember(2)] public int goods_id;
        [ProtoMember(3)] public int goods_type;
        [ProtoMember(4)] public int goods_num;
        [ProtoMember(5)] public string goods_name;
        [ProtoMember(6)] public string pic_id;
        [ProtoMember(7)] public bool is_repeated;
        [ProtoMember(8)] public int repeated_id;
        [ProtoMember(9)] public int repeated_type;
        [ProtoMember(10)] public int repeated_num;
        [ProtoMember(11)] public string repeated_name;
        [ProtoMember(12)] public string repeated_pic_id;
    }
}
