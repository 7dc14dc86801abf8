/*
 * Points query keyed by machine_code and an integer type.
 */
using ProtoBuf;

namespace pvp
{
    // 积分查询请求
    [ProtoContract]
    public class CSQueryPointsReq
    {
        [ProtoMember(1)] public string machine_code;
        [ProtoMember(2)] public int type;
    }
}
