/*
 * Protobuf contract for one PVP player record. Each field is identified on the wire by its
 * ProtoMember number, not by its order or name, so renumbering a tag breaks exchange with code
 * built on the old numbers.
 */
using ProtoBuf;

namespace pvp
{
    // PVP玩家信息
    [ProtoContract]
    public class UserInfo
    {
        [ProtoMember(1)] public int uid;
        [ProtoMember(2)] public string name;
        [ProtoMember(3)] public int score;
        [ProtoMember(4)] public int rank;
        /// <summary>
        /// honor and power are floats, so arithmetic on them can leave fractions, while honor_max
        /// and point_honor_max stay integers.
        /// </summary>
        [ProtoMember(5)] public float honor;
        [ProtoMember(6)] public int honor_max;
        [ProtoMember(7)] public int point_honor_max;
        [ProtoMember(8)] public float power;
        [ProtoMember(9)] public int attack;
        [ProtoMember(10)] public int defend;
        [ProtoMember(11)] public int win;
        [ProtoMember(12)] public int failed;
        [ProtoMember(13)] public int defend_win;
        [ProtoMember(14)] public int defend_failed;
        [ProtoMember(15)] public double atk_extra;
        [ProtoMember(16)] public double defense_extra;
        [ProtoMember(17)] public int rob_max;
        [ProtoMember(18)] public int rob_base_max;
        [ProtoMember(19)] public float base_exp;
        [ProtoMember(20)] public int total_medic_kit;
    }
}
