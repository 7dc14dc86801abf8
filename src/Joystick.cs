/*
 * Turns drags on the battle UI into camera root movement, finding the camera root on each drag
 * through the GETCAMARE event. Drags are ignored while the button is disabled or touch is off.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 战斗摇杆: 移动瞄准. 第1关引导前锁住; 过场时关闭触摸.
/// 在战斗界面上拖动转动相机根节点(CameraRootController, 由 GETCAMARE 取到): 拖动量按屏幕宽高折成比例交给
/// UpDateCameraRoot, 松手时结束拖动(辅助瞄准重新开始).
/// </summary>
public class Joystick : MonoBehaviour, IDragHandler, IDropHandler
{
    private bool m_isEnable = true;
    private bool m_isTouch = true;

    public void SetButtonStatus(bool _enable)
    {
        m_isEnable = _enable;
    }

    public void SetTouchEnable(bool _enable)
    {
        m_isTouch = _enable;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!m_isEnable || !m_isTouch)
        {
            return;
        }
        CameraRootController root = vp_GlobalEventReturn<CameraRootController>.Send(EventName.GETCAMARE);
        if (root == null)
        {
            return;
        }
        root.OnDrag(eventData);
        // The pixel delta is scaled by screen size; a 108-pixel swipe on a 1080-wide screen gives
        // 0.1.
        root.UpDateCameraRoot(new Vector2(eventData.delta.x / Screen.width, eventData.delta.y / Screen.height));
    }

    public void OnDrop(PointerEventData eventData)
    {
        // Not gated by the flags, so a drag that began before locking still reaches its end.
        CameraRootController root = vp_GlobalEventReturn<CameraRootController>.Send(EventName.GETCAMARE);
        if (root != null)
        {
            root.OnDrop(eventData);
        }
    }
}
