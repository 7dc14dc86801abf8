/*
 * Sends a total_score and a total_fight_num for the ranking rank_id.
 */
using ProtoBuf;

namespace pvp
{
    // 活动排行分数上传请求
    [ProtoContract]
    public class CSUploadRankScoreReq
    {
        [ProtoMember(1)] public int rank_id;
        [ProtoMember(2)] public int total_score;
        [ProtoMember(3)] public int total_fight_num;
    }
}
