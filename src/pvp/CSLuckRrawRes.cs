/*
 * Draw reply holding a status and one JackpotGoodsInfo, which is null when the field is absent.
 */
using ProtoBuf;

namespace pvp
{
    // 转盘抽奖应答
    [ProtoContract]
    public class CSLuckRrawRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public JackpotGoodsInfo jockpot;
    }
}
