/*
 * One weapon entry with id, star, level, skill, damage and type, all ints, listed in
 * ClientInfo.guninfo.
 */
using ProtoBuf;

namespace pvp
{
    // 上阵武器
    [ProtoContract]
    public class GunInfo
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public int star;
        [ProtoMember(3)] public int level;
        [ProtoMember(4)] public int skill;
        [ProtoMember(5)] public int damage;
        [ProtoMember(6)] public int type;
    }
}
