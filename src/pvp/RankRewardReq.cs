/*
 * Selects the ranking period through the integer rank_type.
 */
using ProtoBuf;

namespace pvp
{
    // PVP排名奖励请求(1天 2周)
    [ProtoContract]
    public class RankRewardReq
    {
        [ProtoMember(1)] public int rank_type;
    }
}
