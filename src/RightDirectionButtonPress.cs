/*
 * A click sets the cover manager's run direction to 1; clicks are ignored while the button is
 * disabled or no cover manager exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 向右换掩体按钮.
/// </summary>
public class RightDirectionButtonPress : BattleButton, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!m_isEnable || CoversManager.Instance == null)
        {
            return;
        }
        CoversManager.Instance.RunDir = 1;
    }
}
