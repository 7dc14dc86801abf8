/*
 * Small static helpers; RandomObject picks one element of the list with equal chance.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Utility
{
    /// <summary>
    /// 从列表中随机取一个点；空列表返回 Vector3.zero。
    /// </summary>
    public static Vector3 RandomObject(List<Vector3> list)
    {
        if (list == null || list.Count == 0)
        {
            return Vector3.zero;
        }
        // Random.Range with ints excludes the upper bound, so indices run from 0 to Count - 1.
        return list[Random.Range(0, list.Count)];
    }
}
