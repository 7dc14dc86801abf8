/*
 * One goods stack as type, id and num; it is reused in several reward lists.
 */
using ProtoBuf;

namespace pvp
{
    // 物品
    [ProtoContract]
    public class GoodsInfo
    {
        [ProtoMember(1)] public int type;
        [ProtoMember(2)] public int id;
        [ProtoMember(3)] public int num;
    }
}
