/*
 * One vault item holding a single cur_value, listed in QueryFinancialRes.
 */
using ProtoBuf;

namespace pvp
{
    // 金库理财项
    [ProtoContract]
    public class FinancialInfo
    {
        [ProtoMember(1)] public int cur_value;
    }
}
