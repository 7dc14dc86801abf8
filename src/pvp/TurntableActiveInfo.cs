/*
 * Protobuf message with a state, start and end stamps held as 32-bit ints, a rule text and a
 * jockpots list that starts empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace pvp
{
    // 转盘活动信息
    [ProtoContract]
    public class TurntableActiveInfo
    {
        [ProtoMember(1)] public int state;
        [ProtoMember(2)] public int start_time_stamp;
        [ProtoMember(3)] public int end_time_stamp;
        [ProtoMember(4)] public string rule;
        [ProtoMember(5)] public List<JackpotGoodsInfo> jockpots = new List<JackpotGoodsInfo>();
    }
}
