/*
 * Robbers query carrying only a uid.
 */
using ProtoBuf;

namespace pvp
{
    // 抢夺者查询请求
    [ProtoContract]
    public class GetRobbersReq
    {
        [ProtoMember(1)] public int uid;
    }
}
