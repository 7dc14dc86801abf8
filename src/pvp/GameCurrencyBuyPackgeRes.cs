/*
 * Purchase reply with status and the resulting PackgeInfo. remained_money is a float, unlike the
 * integer currency fields in ClientInfo.
 */
using ProtoBuf;

namespace pvp
{
    // 货币购买礼包应答
    [ProtoContract]
    public class GameCurrencyBuyPackgeRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public PackgeInfo goods_info;
        [ProtoMember(3)] public float remained_money;
    }
}
