/*
 * Settlement request with battle_id, attacker and defender UserInfo, battle_result, medic_kit,
 * easter and a ClientInfo snapshot. Members 1 to 3 match EnterBattleReq exactly.
 */
using ProtoBuf;

namespace pvp
{
    // PVP结算请求
    [ProtoContract]
    public class LevelSettlementReq
    {
        [ProtoMember(1)] public int battle_id;
        [ProtoMember(2)] public UserInfo attack;
        [ProtoMember(3)] public UserInfo defend;
        [ProtoMember(4)] public int battle_result;
        [ProtoMember(5)] public int medic_kit;
        [ProtoMember(6)] public int easter;
        [ProtoMember(7)] public ClientInfo clientinfo;
    }
}
