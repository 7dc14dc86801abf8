using UnityEngine;

/// <summary>
/// 头部命中点. 命中它算爆头: 按头部防御计算, 伤害翻倍(见 BattleUtil.GetAttackStu).
/// </summary>
public class HitPoint : MonoBehaviour
{
}
