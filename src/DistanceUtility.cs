/*
 * Compares squared lengths. The test is strict, so points exactly distance apart return false.
 */
using UnityEngine;

public static class DistanceUtility
{
    /// <summary>
    /// 两点距离是否小于 distance（比较平方，不开方）。
    /// </summary>
    public static bool DistanceIsLess(Vector3 a, Vector3 b, float distance)
    {
        return (a - b).sqrMagnitude < distance * distance;
    }
}
