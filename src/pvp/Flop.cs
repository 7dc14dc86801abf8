/*
 * One settlement card: id, worth, single and total cost, single and total open counts, save, num
 * and type, all ints. LevelSettlementRes carries a list of them.
 */
using ProtoBuf;

namespace pvp
{
    // 翻牌
    [ProtoContract]
    public class Flop
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public int worth;
        [ProtoMember(3)] public int cost;
        [ProtoMember(4)] public int cost_all;
        [ProtoMember(5)] public int open;
        [ProtoMember(6)] public int open_all;
        [ProtoMember(7)] public int save;
        [ProtoMember(8)] public int num;
        [ProtoMember(9)] public int type;
    }
}
