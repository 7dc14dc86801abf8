/*
 * Request body carrying the goods to add; the list starts empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace pvp
{
    // 添加服务器物品请求
    [ProtoContract]
    public class AddServerGoodsReq
    {
        [ProtoMember(1)] public List<GoodsInfo> add_goods_list = new List<GoodsInfo>();
    }
}
