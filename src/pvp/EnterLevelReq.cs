/*
 * Level entry request with the player, the client snapshot, the fort level count and battle_type,
 * plus a RobInfo. The battle_type values are listed in PVP_BATTLETYPE: 0 for normal, 1 for rob.
 */
using ProtoBuf;

namespace pvp
{
    // PVP进入关卡请求
    [ProtoContract]
    public class EnterLevelReq
    {
        [ProtoMember(1)] public UserInfo player;
        [ProtoMember(2)] public ClientInfo clientinfo;
        [ProtoMember(3)] public int fort_level_num;
        [ProtoMember(4)] public int battle_type;
        [ProtoMember(5)] public RobInfo robinfo;
    }
}
