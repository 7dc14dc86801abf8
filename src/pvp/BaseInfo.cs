/*
 * Base state holding experience plus two lists, stones and stone costs. Each list is created
 * empty, so an absent field reads as an empty list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace pvp
{
    // 基地信息
    [ProtoContract]
    public class BaseInfo
    {
        [ProtoMember(1)] public int exp;
        [ProtoMember(2)] public List<StoneInfo> stone_list = new List<StoneInfo>();
        [ProtoMember(3)] public List<int> stone_cost_list = new List<int>();
    }
}
