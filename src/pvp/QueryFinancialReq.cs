using ProtoBuf;

namespace pvp
{
    // 金库查询请求
    [ProtoContract]
    public class QueryFinancialReq
    {
    }
}
