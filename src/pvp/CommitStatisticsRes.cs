using ProtoBuf;

namespace pvp
{
    // 上传统计应答
    [ProtoContract]
    public class CommitStatisticsRes
    {
    }
}
