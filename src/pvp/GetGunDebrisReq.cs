/*
 * Fragment query carrying only a uid as an int.
 */
using ProtoBuf;

namespace pvp
{
    // 武器碎片查询请求
    [ProtoContract]
    public class GetGunDebrisReq
    {
        [ProtoMember(1)] public int uid;
    }
}
