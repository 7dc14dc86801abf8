/*
 * Local order sync carrying a PackgeInfo plus an RMBStatisticsInfo; both are null unless assigned.
 */
using ProtoBuf;

namespace pvp
{
    // 本地订单同步请求
    [ProtoContract]
    public class RMBSynPackgeReq
    {
        [ProtoMember(1)] public PackgeInfo packge_info;
        [ProtoMember(2)] public RMBStatisticsInfo statistics_info;
    }
}
