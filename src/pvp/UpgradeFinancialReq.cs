/*
 * Protobuf request whose only field is the user id.
 */
using ProtoBuf;

namespace pvp
{
    // 金库升级请求（花费荣誉）
    [ProtoContract]
    public class UpgradeFinancialReq
    {
        [ProtoMember(1)] public int uid;
    }
}
