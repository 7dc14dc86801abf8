/*
 * Check reply with status and cur_buy_num as a signed int, unlike the uint in PackgeInfo.
 */
using ProtoBuf;

namespace pvp
{
    // 人民币购买预检应答
    [ProtoContract]
    public class RMBTryBuyPackgeRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public int cur_buy_num;
    }
}
