/*
 * Activity reply with status, the newest activity id, and collect_info or turntable_info. Either
 * object is null when not sent.
 */
using ProtoBuf;

namespace pvp
{
    // 活动状态应答
    [ProtoContract]
    public class GetActiveInfoRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public int newest_active_id;
        [ProtoMember(3)] public CollectActiveInfo collect_info;
        [ProtoMember(4)] public TurntableActiveInfo turntable_info;
    }
}
