/*
 * State reply with a status plus one UserInfo, which is null when absent.
 */
using ProtoBuf;

namespace pvp
{
    // 玩家状态应答
    [ProtoContract]
    public class GetPlayerStateRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public UserInfo player;
    }
}
