/*
 * Asks for the reward belonging to the ranking identified by rank_id.
 */
using ProtoBuf;

namespace pvp
{
    // 活动排行奖励请求
    [ProtoContract]
    public class CSGetRankRewardReq
    {
        [ProtoMember(1)] public int rank_id;
    }
}
