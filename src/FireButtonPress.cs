/*
 * A press sends a fire action for the role held by CoversManager. It is skipped when the button is
 * disabled or no CoversManager exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 开火按钮: 未解锁时按钮不可点; 按下时玩家上半身开火(UPACTIONBYID E_Fire), 松开时通知停火.
/// </summary>
public class FireButtonPress : BattleButton, IPointerDownHandler, IPointerUpHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!m_isEnable || CoversManager.Instance == null)
        {
            return;
        }
        vp_GlobalEvent<GameDefine.RoleActionType, int>.Send(EventName.UPACTIONBYID, GameDefine.RoleActionType.E_Fire, CoversManager.Instance.m_RoleID);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Release is not checked against m_isEnable, so firing that started before the button was
        // disabled still stops.
        vp_GlobalEvent.Send(EventName.FIREUP);
    }
}
