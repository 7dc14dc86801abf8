/*
 * Reply to the win upload, holding only an integer status.
 */
using ProtoBuf;

namespace pvp
{
    // 中奖信息上传应答
    [ProtoContract]
    public class CSUploadLuckRrawRes
    {
        [ProtoMember(1)] public int status;
    }
}
