using UnityEngine;

/// <summary>
/// 战斗摇杆: 移动瞄准. 第1关引导前锁住; 过场时关闭触摸.
/// </summary>
public class Joystick : MonoBehaviour
{
    private bool m_isEnable = true;
    private bool m_touchEnable = true;

    public void SetButtonStatus(bool _enable)
    {
        m_isEnable = _enable;
    }

    public void SetTouchEnable(bool _enable)
    {
        m_touchEnable = _enable;
    }
}
