/*
 * Rank query for rank_id over a start/end range, with an is_detail flag.
 */
using ProtoBuf;

namespace pvp
{
    // 活动排行查询请求
    [ProtoContract]
    public class CSQueryRankReq
    {
        [ProtoMember(1)] public int rank_id;
        [ProtoMember(2)] public int start;
        [ProtoMember(3)] public int end;
        [ProtoMember(4)] public bool is_detail;
    }
}
