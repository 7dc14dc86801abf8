/*
 * Fills in the board text and wires the OK button to play a click sound and then remove this popup
 * through PopUiManager.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 只有自定义文本和确认按钮的弹板；确认后关闭。
/// </summary>
public class CustomConfirmBoard : MonoBehaviour
{
    public void GetData(string dialog, int id)
    {
        transform.Find("Board/Text").GetComponent<Text>().text = dialog;
        Button ok = transform.Find("Board/OkButton").GetComponent<Button>();
        // Clearing first keeps a reused board from stacking more than one Confirm listener.
        ok.onClick.RemoveAllListeners();
        ok.onClick.AddListener(Confirm);
    }

    private void Confirm()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        PopUiManager.GetInstance().RemovePopUI(gameObject);
    }
}
