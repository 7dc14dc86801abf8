/*
 * Names which kind of activity to report through active_type.
 */
using ProtoBuf;

namespace pvp
{
    // 活动状态请求(1收集 2转盘)
    [ProtoContract]
    public class GetActiveInfoReq
    {
        [ProtoMember(1)] public int active_type;
    }
}
