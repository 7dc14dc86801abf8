/*
 * Counts down from m_duration while enabled, then turns both the script and its object off; each
 * SetScriptEnable call restarts the full countdown.
 */
using UnityEngine;

/// <summary>
/// 直升机机枪扫射时镜头前的闪光: 启用后闪烁 m_duration 秒再自己关掉.
/// </summary>
public class HelicopterFlashAnimation : MonoBehaviour
{
    public float m_duration = 0.5f;
    private float m_leftTime;

    public void SetScriptEnable(bool _enable)
    {
        enabled = _enable;
        gameObject.SetActive(_enable);
        m_leftTime = m_duration;
    }

    void Update()
    {
        m_leftTime -= Time.deltaTime;
        if (m_leftTime <= 0)
        {
            SetScriptEnable(false);
        }
    }
}
