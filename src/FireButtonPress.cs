using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 开火按钮: 未解锁时按钮不可点; 松开时通知停火.
/// </summary>
public class FireButtonPress : BattleButton, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!m_isEnable)
        {
            return;
        }
        vp_GlobalEvent.Send(EventName.FIREUP);
    }
}
