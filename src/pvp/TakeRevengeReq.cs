/*
 * Protobuf request naming attacking and defending players, plus battle_id and fort_level_num
 * integers.
 */
using ProtoBuf;

namespace pvp
{
    // 复仇请求
    [ProtoContract]
    public class TakeRevengeReq
    {
        [ProtoMember(1)] public UserInfo attack;
        [ProtoMember(2)] public UserInfo defend;
        [ProtoMember(3)] public int battle_id;
        [ProtoMember(4)] public int fort_level_num;
    }
}
