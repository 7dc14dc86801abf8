/*
 * Payment reply. Only SUCCESS = 0 is named in StatusCode, and status remains an int field.
 */
using ProtoBuf;

namespace pvp
{
    // 人民币支付成功应答
    [ProtoContract]
    public class RMBPaySuccessRes
    {
        public enum StatusCode
        {
            SUCCESS = 0,
        }

        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public PackgeInfo packge_info;
    }
}
