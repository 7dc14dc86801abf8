/*
 * Reply to the add-goods request, carrying only an integer status.
 */
using ProtoBuf;

namespace pvp
{
    // 添加服务器物品应答
    [ProtoContract]
    public class AddServerGoodsRes
    {
        [ProtoMember(1)] public int status;
    }
}
