/*
 * Protobuf reply with a status, financial_level, levelup_cost and the player record.
 */
using ProtoBuf;

namespace pvp
{
    // 金库升级应答
    [ProtoContract]
    public class UpgradeFinancialRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public int financial_level;
        [ProtoMember(3)] public int levelup_cost;
        [ProtoMember(4)] public UserInfo player;
    }
}
