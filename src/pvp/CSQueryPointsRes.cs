/*
 * Points reply. StatusCode names only 0 as SUCCESS, while status itself stays a plain int.
 */
using ProtoBuf;

namespace pvp
{
    // 积分查询/上传应答
    [ProtoContract]
    public class CSQueryPointsRes
    {
        public enum StatusCode
        {
            SUCCESS = 0,
        }

        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public int Points;
    }
}
