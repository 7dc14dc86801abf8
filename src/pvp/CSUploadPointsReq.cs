/*
 * Uploads a Points value along with a phone_num. Members 1 and 2, machine_code and type, have the
 * same numbers as in CSQueryPointsReq.
 */
using ProtoBuf;

namespace pvp
{
    // 积分上传请求
    [ProtoContract]
    public class CSUploadPointsReq
    {
        [ProtoMember(1)] public string machine_code;
        [ProtoMember(2)] public int type;
        [ProtoMember(3)] public string phone_num;
        [ProtoMember(4)] public int Points;
    }
}
