/*
 * One ranking row with rank position, name and score; it is also used for my_rank.
 */
using ProtoBuf;

namespace pvp
{
    // 活动排行条目
    [ProtoContract]
    public class RankInfo
    {
        [ProtoMember(1)] public int rank;
        [ProtoMember(2)] public string name;
        [ProtoMember(3)] public int score;
    }
}
