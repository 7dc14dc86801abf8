using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 蹲起按钮: 每次点击在蹲下和站起之间切换.
/// </summary>
public class CrouchButtonPress : MonoBehaviour, IPointerClickHandler
{
    private bool m_isEnable = true;
    private bool m_isCrouch = false;

    public void SetButtonStatus(bool _enable)
    {
        m_isEnable = _enable;
        Button btn = GetComponent<Button>();
        if (btn != null)
        {
            btn.interactable = _enable;
        }
    }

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
