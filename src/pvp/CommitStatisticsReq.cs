/*
 * Statistics upload pairing an RMBStatisticsInfo with a ClientInfo snapshot; both are null unless
 * set.
 */
using ProtoBuf;

namespace pvp
{
    // 上传统计请求
    [ProtoContract]
    public class CommitStatisticsReq
    {
        [ProtoMember(1)] public RMBStatisticsInfo statistics_info;
        [ProtoMember(2)] public ClientInfo clientinfo;
    }
}
