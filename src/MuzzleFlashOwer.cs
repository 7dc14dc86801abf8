using UnityEngine;

/// <summary>
/// 枪口火光的挂点(ef_gunfire 预制体里), 瞄准时用它的位置作为射线起点.
/// </summary>
public class MuzzleFlashOwer : MonoBehaviour
{
}
