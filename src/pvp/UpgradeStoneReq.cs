using ProtoBuf;

namespace pvp
{
    // 能量石升级请求（stone_index：0 进攻石，1 防守石）
    [ProtoContract]
    public class UpgradeStoneReq
    {
        [ProtoMember(1)] public int uid;
        [ProtoMember(2)] public int stone_index;
    }
}
