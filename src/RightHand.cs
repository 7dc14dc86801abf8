using UnityEngine;

/// <summary>
/// 右手挂点: 武器, 枪口火光, 手雷都挂在它下面.
/// </summary>
public class RightHand : MonoBehaviour
{
}
