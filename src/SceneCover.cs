/*
 * A scene cover that gives three standing points behind it, recomputed from its current transform
 * on every read, and that orders covers by m_tag so a list of them can be sorted.
 */
using UnityEngine;
using System;

/// <summary>
/// 场景里的掩体(barrier / barrierAI 下). m_tag 是关卡表 player_move_point 用的编号, 掩体按它排序.
/// 站位在掩体后方 3/4 深度处, 左右各偏 m_subPointSpace.
/// </summary>
public class SceneCover : MonoBehaviour, IComparable
{
    public int m_tag;
    public float m_subPointSpace = 1f;

    private CoverSubPoint m_left = new CoverSubPoint();
    private CoverSubPoint m_center = new CoverSubPoint();
    private CoverSubPoint m_right = new CoverSubPoint();

    public CoverSubPoint LeftSubPoint
    {
        // The returned object is shared, and its pos is overwritten on every read of any of these
        // properties that uses it.
        get { m_left.pos = StopPos() - transform.right * m_subPointSpace; return m_left; }
    }

    public CoverSubPoint CenterSubPoint
    {
        get { m_center.pos = StopPos(); return m_center; }
    }

    public CoverSubPoint RightSubPoint
    {
        get { m_right.pos = StopPos() + transform.right * m_subPointSpace; return m_right; }
    }

    Vector3 StopPos()
    {
        // For example, a cover at the origin facing +z with a z scale of 4 gives a stop point 3
        // units forward.
        return transform.position + transform.forward * transform.localScale.z / 4 * 3;
    }

    public int CompareTo(object obj)
    {
        SceneCover other = obj as SceneCover;
        // Comparing with null or with a non-cover returns 1, which places this cover after it.
        return other == null ? 1 : m_tag.CompareTo(other.m_tag);
    }
}
