/*
 * Uploads a win: machine_code, phone_num, activity id and type, and a TurntableRewardInfo that
 * stays null unless set.
 */
using ProtoBuf;

namespace pvp
{
    // 中奖信息上传请求
    [ProtoContract]
    public class CSUploadLuckRrawReq
    {
        [ProtoMember(1)] public string machine_code;
        [ProtoMember(2)] public string phone_num;
        [ProtoMember(3)] public int active_id;
        [ProtoMember(4)] public int active_type;
        [ProtoMember(5)] public TurntableRewardInfo turntable_Info;
    }
}
