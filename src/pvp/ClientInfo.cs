/*
 * Client-side snapshot of currencies, health, defense, spending, equipped guns and time. It is
 * embedded in the enter-level, settlement and statistics messages. All counters are 32-bit ints,
 * and guninfo starts empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace pvp
{
    // 客户端玩家数据
    [ProtoContract]
    public class ClientInfo
    {
        [ProtoMember(1)] public int gold;
        [ProtoMember(2)] public int diamond;
        [ProtoMember(3)] public int health;
        [ProtoMember(4)] public int defend;
        [ProtoMember(5)] public int consume_gold;
        [ProtoMember(6)] public int consume_diamond;
        [ProtoMember(7)] public List<GunInfo> guninfo = new List<GunInfo>();
        [ProtoMember(8)] public int time;
        [ProtoMember(9)] public int health_remain;
    }
}
