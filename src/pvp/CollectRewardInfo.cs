/*
 * One reward tier of a collection activity, sent in CollectActiveInfo.reward_info. It holds the
 * tier number, the remaining award count, description strings, a picture id, an unlock flag, the
 * collect cost and the goods given. Only rewards is a list, and it is created empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace pvp
{
    // 收集活动奖励档位
    [ProtoContract]
    public class CollectRewardInfo
    {
        [ProtoMember(1)] public int reward_level;
        [ProtoMember(2)] public int surplus_award_people;
        [ProtoMember(3)] public string reward_descripe;
        [ProtoMember(4)] public string reward_descripe2;
        [ProtoMember(5)] public string unlocal_descripe;
        [ProtoMember(6)] public string pic_id;
        [ProtoMember(7)] public bool is_unlocked;
        [ProtoMember(8)] public int consume_collect_num;
        [ProtoMember(9)] public List<GoodsInfo> rewards = new List<GoodsInfo>();
    }
}
