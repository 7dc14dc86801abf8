/*
 * The package id is an int here, while PackgeInfo.packge_ID is a uint.
 */
using ProtoBuf;

namespace pvp
{
    // 礼包购买次数请求(0为全部)
    [ProtoContract]
    public class QueryPackgeBuyNumReq
    {
        [ProtoMember(1)] public int packge_id;
    }
}
