/*
 * Protobuf message carrying just one integer, a level.
 */
using ProtoBuf;

namespace pvp
{
    // 基地能量石
    [ProtoContract]
    public class StoneInfo
    {
        [ProtoMember(1)] public int level;
    }
}
