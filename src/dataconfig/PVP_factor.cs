/*
 * Holds eight float factors that protobuf-net serializes under the fixed member numbers 1 to 8. On
 * the wire only those numbers identify the fields, so renaming a field is harmless but renumbering
 * one breaks the exchange. Instance returns the CSV table of the same name.
 */
using ProtoBuf;

namespace dataconfig
{
    /// <summary>
    /// PVP 难度系数：本地表 PVP_factor（按 player_ce 战力分档）的一行；
    /// 进入对战时服务器也以本消息下发防守方的系数（level_config）。
    /// </summary>
    [ProtoContract]
    public class PVP_factor
    {
        [ProtoMember(1)] public float enemy_item_demage;
        [ProtoMember(2)] public float enemy_atk_demage;
        [ProtoMember(3)] public float enemy_sniper_demage;
        [ProtoMember(4)] public float enemy_connon_demage;
        [ProtoMember(5)] public float enemy_defense;
        [ProtoMember(6)] public float enemy_hp;
        [ProtoMember(7)] public float enemy_connon_hp;
        [ProtoMember(8)] public float enemy_fort_hp;

        public static CSVReader Instance() { return ConfigManager.GetCsvData("PVP_factor"); }
    }
}
