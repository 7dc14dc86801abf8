/*
 * Stores the enable flag that subclasses check on click and mirrors it onto an attached Button's
 * interactable state, when one exists.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗按钮的共同部分: 未解锁(引导/关卡未通过)时按钮置灰不可点.
/// </summary>
public class BattleButton : MonoBehaviour
{
    protected bool m_isEnable = true;

    public virtual void SetButtonStatus(bool _enable)
    {
        m_isEnable = _enable;
        Button btn = GetComponent<Button>();
        if (btn != null)
        {
            btn.interactable = _enable;
        }
    }
}
