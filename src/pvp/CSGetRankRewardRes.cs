/*
 * Reply with a status and the granted goods; the goods list starts empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace pvp
{
    // 活动排行奖励应答
    [ProtoContract]
    public class CSGetRankRewardRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public List<GoodsInfo> goods_info_list = new List<GoodsInfo>();
    }
}
