/*
 * Package record with an unsigned id, buy count and money type, while packge_num is signed. It is
 * shared by the buy, sync and payment messages.
 */
using ProtoBuf;

namespace pvp
{
    // 礼包
    [ProtoContract]
    public class PackgeInfo
    {
        [ProtoMember(1)] public uint packge_ID;
        [ProtoMember(2)] public int packge_num;
        [ProtoMember(3)] public uint cur_buy_num;
        [ProtoMember(4)] public uint money_type;
    }
}
