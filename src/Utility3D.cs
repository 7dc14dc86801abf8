using UnityEngine;

public static class Utility3D
{
    /// <summary>
    /// 两点距离是否在 range 以内，distance 返回实际距离。
    /// </summary>
    public static bool WithinRange(Vector3 a, Vector3 b, float range, out float distance)
    {
        distance = Vector3.Distance(a, b);
        return distance <= range;
    }
}
