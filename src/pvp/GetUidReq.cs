using ProtoBuf;

namespace pvp
{
    // 申请UID请求
    [ProtoContract]
    public class GetUidReq
    {
    }
}
