/*
 * Names the enemy types the protocol singles out by number; other enemy type numbers can still be
 * cast to this enum as plain integers.
 */
namespace Protocol
{
    /// <summary>
    /// 协议里的敌人类型, 数值与 enemy 表 enemy_type(EnemyModel.E_ENEMY_TYPE)一致.
    /// </summary>
    public class EnemyType
    {
        public enum EN_ENEMY_TYPE
        {
            ET_2B = 2,          //医疗兵, 自己不吃无敌状态
            ET_boss = 13,       //BOSS(土王)
            ET_tank = 25,       //坦克
            ET_bosstank = 27,   //要塞坦克
            ET_partner = 29,    //PVE伙伴(机器人)
        }
    }
}
