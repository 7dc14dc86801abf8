/*
 * Protobuf reply with a status, the player and a Flop list that is initialised empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace pvp
{
    // 翻牌结算应答
    [ProtoContract]
    public class SettleFlopRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public UserInfo player;
        [ProtoMember(3)] public List<Flop> flops = new List<Flop>();
    }
}
