/*
 * State of a collection activity: its state, start and end timestamps, rule text, the collected
 * goods id, all goods ids, and the reward tiers. It arrives inside GetActiveInfoRes.collect_info.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace pvp
{
    // 收集活动信息
    [ProtoContract]
    public class CollectActiveInfo
    {
        [ProtoMember(1)] public int state;
        [ProtoMember(2)] public int start_time_stamp;
        [ProtoMember(3)] public int end_time_stamp;
        [ProtoMember(4)] public string rule;
        [ProtoMember(5)] public int collect_goods_id;
        [ProtoMember(6)] public List<int> all_goods_id = new List<int>();
        [ProtoMember(7)] public List<CollectRewardInfo> reward_info = new List<CollectRewardInfo>();
    }
}
