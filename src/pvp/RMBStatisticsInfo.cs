/*
 * Payment statistics: a string uid and platform type, with total and current money as unsigned
 * ints.
 */
using ProtoBuf;

namespace pvp
{
    // 付费统计
    [ProtoContract]
    public class RMBStatisticsInfo
    {
        [ProtoMember(1)] public string etatistics_uid;
        [ProtoMember(2)] public string pay_platform_type;
        [ProtoMember(3)] public uint total_money;
        [ProtoMember(4)] public uint cur_money;
    }
}
