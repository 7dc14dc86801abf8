/*
 * Ranking details: name, rule and reward rule strings plus start and end timestamps, sent in
 * CSQueryRankRes.rank_detail.
 */
using ProtoBuf;

namespace pvp
{
    // 活动排行详情
    [ProtoContract]
    public class RankDetailInfo
    {
        [ProtoMember(1)] public string rank_name;
        [ProtoMember(2)] public string rule;
        [ProtoMember(3)] public string reward_rule;
        [ProtoMember(4)] public int start_timestamp;
        [ProtoMember(5)] public int end_timestamp;
    }
}
