using UnityEngine;

/// <summary>
/// 气球目标: 在敌人层上, 但辅助瞄准跳过它.
/// </summary>
public class Balloon : MonoBehaviour
{
}
