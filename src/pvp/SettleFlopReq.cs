/*
 * Protobuf request with a player, a battle id and a Flop list that starts empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace pvp
{
    // 翻牌结算请求
    [ProtoContract]
    public class SettleFlopReq
    {
        [ProtoMember(1)] public UserInfo player;
        [ProtoMember(2)] public int battle_id;
        [ProtoMember(3)] public List<Flop> flops = new List<Flop>();
    }
}
