using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 开火按钮: 未解锁时按钮不可点; 松开时通知停火.
/// </summary>
public class FireButtonPress : MonoBehaviour, IPointerClickHandler
{
    private bool m_isEnable = true;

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
        vp_GlobalEvent.Send(EventName.FIREUP);
    }
}
