/*
 * Counts its time down each frame. On reaching zero it unregisters from CountDownCtrl and then
 * runs the timeout callback exactly once, because it clears the field before calling it.
 */
using System;
using UnityEngine;

/// <summary>
/// 人质头上的倒计时：时间到时调用 m_onTimeover 并移除自己。
/// </summary>
public class CountDownView : MonoBehaviour
{
    public Action m_onTimeover;
    public float m_time;

    void Update()
    {
        m_time -= Time.deltaTime;
        if (m_time <= 0f)
        {
            Action onTimeover = m_onTimeover;
            m_onTimeover = null;
            CountDownCtrl.Instance.Close(this);
            if (onTimeover != null)
            {
                onTimeover();
            }
        }
    }
}
