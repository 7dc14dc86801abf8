/*
 * Battle kinds; a value is cast to int when stored in an integer battle_type field.
 */
namespace pvp
{
    // 对战类型（EnterLevelReq.battle_type）
    public enum PVP_BATTLETYPE
    {
        BATTLETYPE_NORMAL = 0,  // 普通匹配
        BATTLETYPE_ROB = 1,     // 抢夺武器碎片
    }
}
