/*
 * Vault reply with status, the current financial_level, a FinancialInfo list created empty, and
 * levelup_cost.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace pvp
{
    // 金库查询应答
    [ProtoContract]
    public class QueryFinancialRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public int financial_level;
        [ProtoMember(3)] public List<FinancialInfo> financial_info = new List<FinancialInfo>();
        [ProtoMember(4)] public int levelup_cost;
    }
}
