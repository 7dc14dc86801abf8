/*
 * Sets the child named Text to the given line, shows it, and hides it again two seconds later
 * through a named Invoke.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 黑屏上弹出的一行剧情文字：显示 2 秒后隐藏。
/// </summary>
public class TextPopEffect : MonoBehaviour
{
    public void ShowTextContent(string content)
    {
        Text text = transform.Find("Text").GetComponent<Text>();
        text.text = content;
        text.gameObject.SetActive(true);
        // Cancelling the pending hide first restarts the countdown, so each new line gets the full
        // two seconds.
        CancelInvoke("HideText");
        Invoke("HideText", 2f);
    }

    private void HideText()
    {
        transform.Find("Text").gameObject.SetActive(false);
    }
}
