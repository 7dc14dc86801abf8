/*
 * On click, unless the button is disabled or no CoversManager exists, sets the run direction to
 * -1.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 向左换掩体按钮.
/// </summary>
public class LeftDirectionButtonPress : BattleButton, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!m_isEnable || CoversManager.Instance == null)
        {
            return;
        }
        CoversManager.Instance.RunDir = -1;
    }
}
