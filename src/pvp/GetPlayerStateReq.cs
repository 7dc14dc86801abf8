/*
 * State query by uid, with attack and defend integers alongside.
 */
using ProtoBuf;

namespace pvp
{
    // 玩家状态请求
    [ProtoContract]
    public class GetPlayerStateReq
    {
        [ProtoMember(1)] public int uid;
        [ProtoMember(2)] public int attack;
        [ProtoMember(3)] public int defend;
    }
}
