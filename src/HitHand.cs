using UnityEngine;

/// <summary>
/// 敌人近战手部的标记组件(CreateEnemy 时挂上), 近战伤害从这里发出.
/// </summary>
public class HitHand : MonoBehaviour
{
}
