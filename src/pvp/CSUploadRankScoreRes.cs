/*
 * Reply to the score upload: a status plus the newest rank and score values.
 */
using ProtoBuf;

namespace pvp
{
    // 活动排行分数上传应答
    [ProtoContract]
    public class CSUploadRankScoreRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public int newest_rank;
        [ProtoMember(3)] public int newest_score;
    }
}
