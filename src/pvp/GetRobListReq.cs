/*
 * Rob-list query with the same layout as GetPlayerStateReq: uid, attack and defend as members 1 to
 * 3.
 */
using ProtoBuf;

namespace pvp
{
    // 可抢夺列表请求
    [ProtoContract]
    public class GetRobListReq
    {
        [ProtoMember(1)] public int uid;
        [ProtoMember(2)] public int attack;
        [ProtoMember(3)] public int defend;
    }
}
