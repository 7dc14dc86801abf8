using UnityEngine;

/// <summary>
/// 士兵无敌状态的特效挂点, 由 EnemyModel/EffectOnEnemy 显示或隐藏.
/// </summary>
public class InviccibleEffect : MonoBehaviour
{
}
