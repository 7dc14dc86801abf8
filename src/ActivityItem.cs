/*
 * One online-reward entry. CreateAward shows the first item of the reward, and the owner pushes
 * the countdown through UpdateTime and the state through UpdateUI. GetReward then grants every
 * item of the reward and saves the entry as claimed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 在线奖励的一项：显示奖励、倒计时和领取按钮。状态 0 未开始、1 计时中、2 可领取、3 已领取。
/// </summary>
public class ActivityItem : MonoBehaviour
{
    private int m_rewardId;
    private int m_index;
    private int m_state;
    private Text m_timeText;
    private Button m_getButton;
    private GameObject m_gotImage;

    void Awake()
    {
        m_timeText = transform.Find("TimeText").GetComponent<Text>();
        m_getButton = transform.Find("GetButton").GetComponent<Button>();
        m_gotImage = transform.Find("GotImage").gameObject;
        // The child objects TimeText, GetButton and GotImage must exist, or Awake fails.
        m_getButton.onClick.AddListener(GetReward);
    }

    public void CreateAward(int rewardId)
    {
        m_rewardId = rewardId;
        GameDefine.ObjectInfo[] infos = RewardManager.GetReward(rewardId.ToString());
        if (infos != null && infos.Length > 0)
        {
            // Only the first entry's icon and count are shown, even when the reward holds more
            // items.
            transform.Find("Icon").GetComponent<Image>().sprite = IconManager.Instance.GetSpriteOfItemByItemId(infos[0].objectId);
            transform.Find("Num").GetComponent<Text>().text = "x" + infos[0].objectNum;
        }
    }

    /// <summary>
    /// 剩余秒数，显示为 mm:ss；到点后不再显示。
    /// </summary>
    public void UpdateTime(float remain)
    {
        if (remain < 0f)
        {
            // Negative time shows as 00:00.
            remain = 0f;
        }
        int sec = (int)remain;
        // For example, 125.7 seconds becomes 125, which shows as "02:05".
        m_timeText.text = string.Format("{0:D2}:{1:D2}", sec / 60, sec % 60);
    }

    public void UpdateUI(int state, int index)
    {
        m_state = state;
        m_index = index;
        // The timer shows for states 0 and 1, the button only for state 2, and the claimed image
        // only for state 3.
        m_timeText.gameObject.SetActive(state < 2);
        m_getButton.gameObject.SetActive(state == 2);
        m_gotImage.SetActive(state == 3);
    }

    private void GetReward()
    {
        // Guards against granting the reward twice, because the click only counts while the state
        // is 2.
        if (m_state != 2)
        {
            return;
        }
        AudioMusicManager.PlayEffectByID("UI_button");
        GameDefine.ObjectInfo[] infos = RewardManager.GetReward(m_rewardId.ToString());
        for (int i = 0; infos != null && i < infos.Length; i++)
        {
            AddObjectManager.Instance.AddObjectByObjectInfo(infos[i], (int)DataReportManager.EN_ITEMSOURCE.ITEM_ACTIVITY);
        }
        // The claimed state is saved first, and then the display switches to claimed.
        SaveManager.Instance.SetOnlineStates(m_index, 3);
        UpdateUI(3, m_index);
    }
}
