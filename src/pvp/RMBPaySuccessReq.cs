/*
 * Payment success report carrying a PackgeInfo and an RMBStatisticsInfo, in the same layout as
 * RMBSynPackgeReq.
 */
using ProtoBuf;

namespace pvp
{
    // 人民币支付成功请求
    [ProtoContract]
    public class RMBPaySuccessReq
    {
        [ProtoMember(1)] public PackgeInfo packge_info;
        [ProtoMember(2)] public RMBStatisticsInfo statistics_info;
    }
}
