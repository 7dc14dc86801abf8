/*
 * Exchange request carrying machine_code, the current collect count, the chosen reward_level, a
 * diamond_num and the activity id.
 */
using ProtoBuf;

namespace pvp
{
    // 收集活动兑换请求
    [ProtoContract]
    public class CollectExchangeReq
    {
        [ProtoMember(1)] public string machine_code;
        [ProtoMember(2)] public int cur_collect_num;
        [ProtoMember(3)] public int reward_level;
        [ProtoMember(4)] public int diamond_num;
        [ProtoMember(5)] public int active_id;
    }
}
