/*
 * Keeps its own crouch flag, starting from standing. The first enabled click sends true, the next
 * sends false, and so on.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 蹲起按钮: 每次点击在蹲下和站起之间切换.
/// </summary>
public class CrouchButtonPress : BattleButton, IPointerClickHandler
{
    private bool m_isCrouch = false;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!m_isEnable)
        {
            return;
        }
        m_isCrouch = !m_isCrouch;
        vp_GlobalEvent<bool>.Send(EventName.CROUCH, m_isCrouch);
    }
}
