/*
 * Rank reward reply with status, a reward_list packed into one string, reward_timestamp and
 * player_ranking.
 */
using ProtoBuf;

namespace pvp
{
    // PVP排名奖励应答
    [ProtoContract]
    public class RankRewardRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public string reward_list;
        [ProtoMember(3)] public int reward_timestamp;
        [ProtoMember(4)] public int player_ranking;
    }
}
