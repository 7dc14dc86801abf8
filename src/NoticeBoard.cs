/*
 * Shows a single game notice. Each board adds its transform to the shared
 * NoticeBoardData.NoticeBoardList and listens for UPDATE_NOTICE addressed to that transform.
 * Refresh fills and shows one of three panels chosen by the notice's model and stores the notice's
 * order. On close it destroys its parent and sends SHOW_UPDATE with that order while the order is
 * still a valid index into the board list, otherwise CHECK_VERSION_UPDATE.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏公告界面，根据公告的类型来区分展示的界面
/// </summary>
public class NoticeBoard : MonoBehaviour
{
    private GameObject m_WordPanel;
    private GameObject m_PicPanel;
    private GameObject m_WpPanel;
    private Button m_closeButton;
    private Text m_wordInfo;
    private Image m_picImage;
    private Text m_wpInfo;
    private Image m_wpImage;

    private int m_listOrder;
    void Awake()
    {
        m_WordPanel = transform.Find("PanelBg/WordPanel").gameObject;
        m_PicPanel = transform.Find("PanelBg/PicPanel").gameObject;
        m_WpPanel = transform.Find("PanelBg/WpPanel").gameObject;
        
        m_closeButton = transform.Find("PanelBg/CloseButton").GetComponent<Button>();
        m_wordInfo = transform.Find("PanelBg/WordPanel/scrollrect/Info").GetComponent<Text>();
        m_picImage = transform.Find("PanelBg/PicPanel/Image").GetComponent<Image>();
        m_wpInfo = transform.Find("PanelBg/WpPanel/scrollrect/Info").GetComponent<Text>();
        m_wpImage = transform.Find("PanelBg/WpPanel/Image").GetComponent<Image>();
        // All three panels start hidden; Refresh turns on only the one matching the notice.
        m_WordPanel.SetActive(false);
        m_PicPanel.SetActive(false);
        m_WpPanel.SetActive(false);

        // Close compares its order against this list's size; nothing in this class removes the
        // entry again.
        NoticeBoardData.Instance.NoticeBoardList.Add(transform);

        m_closeButton.onClick.AddListener(Close);

        // Registering against this transform means an UPDATE_NOTICE aimed at another board does
        // not reach this one; it is undone in OnDestroy.
        vp_TargetEvent<NoticeBoardData.NoticeData, int>.Register(transform, EventName.UPDATE_NOTICE, Refresh);
    }
    void OnDestroy()
    {
        m_closeButton.onClick.RemoveAllListeners();

        vp_TargetEvent<NoticeBoardData.NoticeData, int>.Unregister(transform, EventName.UPDATE_NOTICE, Refresh);
    }

    private void Refresh(NoticeBoardData.NoticeData _update, int _order)
    {
        // Model 1 is text only, 2 picture only, 3 text with picture; any other value leaves every
        // panel hidden but still records the order.
        switch (_update.model)
        {
            case 1:
                m_WordPanel.SetActive(true);
                // Each '&' in the content becomes a line break, so "a&b" shows as two lines.
                m_wordInfo.text = _update.content.Replace("&", "\n");
                break;
            case 2:
                m_PicPanel.SetActive(true);
                // The sprite is assigned only when the lookup returns one, so an unknown name
                // keeps the image already set in the prefab.
                if (IconManager.Instance.GetSpriteByImgName(_update.pic))
                {
                    m_picImage.sprite = IconManager.Instance.GetSpriteByImgName(_update.pic);
                }
                break;
            case 3:
                m_WpPanel.SetActive(true);
                m_wpInfo.text = _update.content.Replace("&", "\n");
                if (IconManager.Instance.GetSpriteByImgName(_update.pic))
                {
                    m_wpImage.sprite = IconManager.Instance.GetSpriteByImgName(_update.pic);
                }
                break;
        }
        m_listOrder = _order;
    }

    private void Close()
    {
        // Destroy is deferred to the end of the frame, so the events below are still sent from a
        // live object.
        Destroy(transform.parent.gameObject);
        // Example: with 3 boards listed, order 2 sends SHOW_UPDATE with 2, while order 3 falls
        // through to the version check.
        if (m_listOrder <= NoticeBoardData.Instance.NoticeBoardList.Count - 1)
        {
            vp_GlobalEvent<int>.Send(EventName.SHOW_UPDATE, m_listOrder);
        }
        else {
            vp_GlobalEvent.Send(EventName.CHECK_VERSION_UPDATE);
        }
    }
}
