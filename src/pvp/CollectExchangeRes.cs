/*
 * Exchange reply carrying only the integer status.
 */
using ProtoBuf;

namespace pvp
{
    // 收集活动兑换应答
    [ProtoContract]
    public class CollectExchangeRes
    {
        [ProtoMember(1)] public int status;
    }
}
