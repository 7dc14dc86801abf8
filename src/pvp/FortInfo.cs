/*
 * Fort data: fort_num plus the level, all-level and mode values, which are sent as strings rather
 * than numbers.
 */
using ProtoBuf;

namespace pvp
{
    // 据点信息
    [ProtoContract]
    public class FortInfo
    {
        [ProtoMember(1)] public int fort_num;
        [ProtoMember(2)] public string fort_level;
        [ProtoMember(3)] public string fort_level_all;
        [ProtoMember(4)] public string fort_mode;
    }
}
