using ProtoBuf;

namespace pvp
{
    // 基地信息请求
    [ProtoContract]
    public class QueryBaseInfoReq
    {
    }
}
