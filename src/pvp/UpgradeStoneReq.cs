/*
 * Protobuf request made of three plain integers: uid, stone_index and stone_num.
 */
using ProtoBuf;

namespace pvp
{
    // 能量石升级请求（stone_index：0 进攻石，1 防守石；stone_num：持有的基石数）
    [ProtoContract]
    public class UpgradeStoneReq
    {
        [ProtoMember(1)] public int uid;
        [ProtoMember(2)] public int stone_index;
        [ProtoMember(3)] public int stone_num;
    }
}
