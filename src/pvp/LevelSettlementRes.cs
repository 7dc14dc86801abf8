/*
 * Settlement reply with status, a UserInfo, level_grade, a Flop list, cost, and rob details as
 * RobInfo and RobBaseInfo. Only flops is a list and it starts empty; the single objects are null
 * unless sent.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace pvp
{
    // PVP结算应答
    [ProtoContract]
    public class LevelSettlementRes
    {
        [ProtoMember(1)] public int status;
        [ProtoMember(2)] public UserInfo player;
        [ProtoMember(3)] public int level_grade;
        [ProtoMember(4)] public List<Flop> flops = new List<Flop>();
        [ProtoMember(5)] public int cost;
        [ProtoMember(6)] public RobInfo robinfo;
        [ProtoMember(7)] public RobBaseInfo robbaseinfo;
    }
}
