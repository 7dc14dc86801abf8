/*
 * Buy-count reply listing PackgeInfo records; the list starts empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace pvp
{
    // 礼包购买次数应答
    [ProtoContract]
    public class QueryPackgeBuyNumRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public List<PackgeInfo> packge_info_list = new List<PackgeInfo>();
    }
}
