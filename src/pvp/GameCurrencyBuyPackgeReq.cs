/*
 * Buy-with-currency request wrapping one PackgeInfo, which is null unless assigned.
 */
using ProtoBuf;

namespace pvp
{
    // 货币购买礼包请求
    [ProtoContract]
    public class GameCurrencyBuyPackgeReq
    {
        [ProtoMember(1)] public PackgeInfo packge_info;
    }
}
