/*
 * Hooks up the close button on start; closing plays a click sound and asks PopUiManager to remove
 * this board.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 任务界面（运行时挂到 mainUI/QuestBoard 上）：关闭按钮移除界面。
/// </summary>
public class QuestBoard : MonoBehaviour
{
    void Start()
    {
        transform.Find("CloseButton").GetComponent<Button>().onClick.AddListener(Close);
    }

    private void Close()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        PopUiManager.GetInstance().RemovePopUI(gameObject);
    }
}
