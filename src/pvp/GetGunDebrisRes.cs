/*
 * Fragment reply with a status and a Debris list that starts empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace pvp
{
    // 武器碎片查询应答
    [ProtoContract]
    public class GetGunDebrisRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public List<Debris> debris = new List<Debris>();
    }
}
