/*
 * Rank reply holding a list of entries, an optional RankDetailInfo and a separate my_rank entry.
 * The two single objects are null when not sent, while the list is empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace pvp
{
    // 活动排行查询应答
    [ProtoContract]
    public class CSQueryRankRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public List<RankInfo> query_rank_list = new List<RankInfo>();
        [ProtoMember(3)] public RankDetailInfo rank_detail;
        [ProtoMember(4)] public RankInfo my_rank;
    }
}
