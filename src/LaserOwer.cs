/*
 * Stretches the first child along local Z to m_length after moving it back onto this object; with
 * no children, nothing happens.
 */
using UnityEngine;

/// <summary>
/// 激光瞄准线的挂点. 激光是它的第一个子物体, SetLaserScope 把它沿前方拉到射程长度.
/// </summary>
public class LaserOwer : MonoBehaviour
{
    public float m_length = 30f;

    public void SetLaserScope()
    {
        if (transform.childCount > 0)
        {
            Transform laser = transform.GetChild(0);
            laser.localPosition = Vector3.zero;
            // Only Z is scaled, so the beam lengthens along local forward and keeps its width.
            laser.localScale = new Vector3(1, 1, m_length);
        }
    }
}
