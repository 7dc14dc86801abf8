/*
 * Battle start request tying a battle_id to attacker and defender UserInfo and a battle_type.
 */
using ProtoBuf;

namespace pvp
{
    // PVP开战请求
    [ProtoContract]
    public class EnterBattleReq
    {
        [ProtoMember(1)] public int battle_id;
        [ProtoMember(2)] public UserInfo attack;
        [ProtoMember(3)] public UserInfo defend;
        [ProtoMember(4)] public int battle_type;
    }
}
