/*
 * Protobuf request sending machine_code and phone_num as strings, with an integer reward_level.
 */
using ProtoBuf;

namespace pvp
{
    // 上传手机号请求
    [ProtoContract]
    public class UploadUserPhoneReq
    {
        [ProtoMember(1)] public string machine_code;
        [ProtoMember(2)] public string phone_num;
        [ProtoMember(3)] public int reward_level;
    }
}
