/*
 * Weapon fragment entry with id, num and compound_num, listed by GetGunDebrisRes.
 */
using ProtoBuf;

namespace pvp
{
    // 武器碎片
    [ProtoContract]
    public class Debris
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public int num;
        [ProtoMember(3)] public int compound_num;
    }
}
