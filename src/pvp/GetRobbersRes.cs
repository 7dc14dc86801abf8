/*
 * Robbers reply with a status plus RobBaseInfo entries; the list is created empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace pvp
{
    // 抢夺者查询应答
    [ProtoContract]
    public class GetRobbersRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public List<RobBaseInfo> robbers = new List<RobBaseInfo>();
    }
}
