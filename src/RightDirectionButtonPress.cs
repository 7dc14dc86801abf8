using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 向右换掩体按钮.
/// </summary>
public class RightDirectionButtonPress : MonoBehaviour, IPointerClickHandler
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
        if (!m_isEnable || CoversManager.Instance == null)
        {
            return;
        }
        CoversManager.Instance.RunDir = 1;
    }
}
