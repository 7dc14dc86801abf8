/*
 * Rob-list reply with a status and candidate UserInfo entries; the list is empty by default.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace pvp
{
    // 可抢夺列表应答
    [ProtoContract]
    public class GetRobListRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public List<UserInfo> roblist = new List<UserInfo>();
    }
}
