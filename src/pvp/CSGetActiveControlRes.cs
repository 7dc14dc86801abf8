/*
 * Reply listing a control record for each timed activity: type, id, state, and two time windows,
 * one for the activity and one for collecting rewards. The nested ActiveControlInfo numbers its
 * own members from 1, independently of the outer message.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace pvp
{
    // 活动总控应答：每个限时活动的开启状态与时间
    [ProtoContract]
    public class CSGetActiveControlRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public List<ActiveControlInfo> active_info_list = new List<ActiveControlInfo>();

        [ProtoContract]
        public class ActiveControlInfo
        {
            [ProtoMember(1)] public int active_type;
            [ProtoMember(2)] public int active_id;
            [ProtoMember(3)] public int state;
            /// <summary>
            /// The timestamps are 32-bit ints, so no value above 2147483647 can be carried.
            /// </summary>
            [ProtoMember(4)] public int start_timestamp;
            [ProtoMember(5)] public int end_timestamp;
            [ProtoMember(6)] public int reward_start_timestamp;
            [ProtoMember(7)] public int reward_end_timestamp;
        }
    }
}
