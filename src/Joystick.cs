using UnityEngine;

/// <summary>
/// 战斗摇杆: 移动瞄准. 第1关引导前锁住; 过场时关闭触摸.
/// </summary>
public class Joystick : MonoBehaviour
{
    public void SetButtonStatus(bool _enable)
    {
    }

    public void SetTouchEnable(bool _enable)
    {
    }
}
