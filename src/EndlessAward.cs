/*
 * Writes the current scroll level count and the endless coin total, both cast to int, into the
 * first child Text if one exists.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 无尽模式每过5层弹出的奖励面板: 显示到目前为止的层数和累计金币.
/// </summary>
public class EndlessAward : MonoBehaviour
{
    public void UpdateUI()
    {
        Text text = GetComponentInChildren<Text>();
        if (text != null)
        {
            text.text = string.Format("第{0}层 累计金币 {1}", (int)GlobalLevelData.Instance.GetScrollLevelCount(), (int)GlobalLevelData.Instance.GetEndlessCoin());
        }
    }
}
