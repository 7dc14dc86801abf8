/*
 * Protobuf reply with a single integer status field.
 */
using ProtoBuf;

namespace pvp
{
    // 上传手机号应答
    [ProtoContract]
    public class UploadUserPhoneRes
    {
        [ProtoMember(1)] public int status;
    }
}
