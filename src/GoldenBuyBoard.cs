/*
 * Shows the stored number of times remaining for the given mode. The close listener is added once
 * in Awake and hides the board with a click sound.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 黄金模式次数用完时的提示板：显示该模式剩余的次数，关闭按钮隐藏。
/// </summary>
public class GoldenBuyBoard : MonoBehaviour
{
    void Awake()
    {
        transform.Find("CloseButton").GetComponent<Button>().onClick.AddListener(Close);
    }

    public void Refresh(EN_MODETYPE type)
    {
        ObscuredInt times;
        // A mode with no entry reads as 0.
        SaveManager.Instance.GoldenTimesDict.TryGetValue(type, out times);
        transform.Find("Text").GetComponent<Text>().text = ((int)times).ToString();
    }

    private void Close()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        gameObject.SetActive(false);
    }
}
