/*
 * Shows a picture and a line of text, then hides the object after a fixed delay.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗提示：图片加文字，显示 3 秒后隐藏。
/// </summary>
public class ShowTips : MonoBehaviour
{
    private const float SHOW_TIME = 3f;

    public void showTips(string pic, string text)
    {
        transform.Find("Image").GetComponent<Image>().sprite = IconManager.Instance.GetSpriteByImgName(pic);
        transform.Find("Text").GetComponent<Text>().text = text;
        gameObject.SetActive(true);
        // Cancelling first restarts the timer, so a second tip shown within the delay stays up for
        // the full 3 seconds.
        CancelInvoke("Hide");
        Invoke("Hide", SHOW_TIME);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }
}
