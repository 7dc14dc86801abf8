/// <summary>
/// 引导用的敌人类型(与 enemy 表 enemy_type 同值): 第1关的BOSS战士.
/// </summary>
public enum EnemyType
{
    e_fighter13 = 13,
}
