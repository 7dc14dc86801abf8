/*
 * Wheel draw request naming a machine_code and the activity id.
 */
using ProtoBuf;

namespace pvp
{
    // 转盘抽奖请求
    [ProtoContract]
    public class CSLuckDrawReq
    {
        [ProtoMember(1)] public string machine_code;
        [ProtoMember(2)] public int active_id;
    }
}
