/*
 * Protobuf reply with status, battle id, both players, a ClientInfo, a FortInfo and level_config
 * text; message fields that are absent deserialize as null.
 */
using ProtoBuf;

namespace pvp
{
    // 复仇应答
    [ProtoContract]
    public class TakeRevengeRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public int battle_id;
        [ProtoMember(3)] public UserInfo attack;
        [ProtoMember(4)] public UserInfo defend;
        [ProtoMember(5)] public ClientInfo clientinfo;
        [ProtoMember(6)] public FortInfo fortinfo;
        [ProtoMember(7)] public string level_config;
    }
}
