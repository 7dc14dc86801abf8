/*
 * Pre-purchase check wrapping a single PackgeInfo.
 */
using ProtoBuf;

namespace pvp
{
    // 人民币购买预检请求
    [ProtoContract]
    public class RMBTryBuyPackgeReq
    {
        [ProtoMember(1)] public PackgeInfo packge_info;
    }
}
