using ProtoBuf;

namespace pvp
{
    // 活动总控请求
    [ProtoContract]
    public class CSGetActiveControlReq
    {
    }
}
