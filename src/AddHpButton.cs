using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 道具栏加血按钮(item_3), 第8关通过后解锁.
/// </summary>
public class AddHpButton : MonoBehaviour
{
    private bool m_isEnable = true;

    public bool IsEnable
    {
        get { return m_isEnable; }
    }

    /// <summary>
    /// 未解锁(引导/关卡未通过)时按钮置灰不可点.
    /// </summary>
    public void SetButtonStatus(bool _enable)
    {
        m_isEnable = _enable;
        Button btn = GetComponent<Button>();
        if (btn != null)
        {
            btn.interactable = _enable;
        }
    }
}
