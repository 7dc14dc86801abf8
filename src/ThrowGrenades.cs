using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 道具栏投掷按钮(item_1 火箭筒 / item_2 手雷), 分别在第7关和第3关通过后解锁.
/// </summary>
public class ThrowGrenades : MonoBehaviour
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
