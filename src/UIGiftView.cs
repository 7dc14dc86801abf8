/*
 * Lists the gift packs from the gifts config table, shows the selected pack's name and picture,
 * and starts a purchase of that pack through BuyManager. Awake builds one row per table entry by
 * cloning a template row. Refresh runs on enable and on each PLAYERDATACHANGE event; it hides
 * packs the player already owns and moves the selection to the first remaining pack when the
 * selected one was hidden. Clicking a row changes the selection, and the buy button buys whatever
 * is selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static GameDefine;
using UnityEngine.EventSystems;

/// <summary>
/// Fields of one gifts table row. m_goodsID is cast to BuyManager.EN_KindType both to check
/// ownership and to buy.
/// </summary>
public class UDGift
{
    public int m_id;
    public string m_name;
    public string m_pic;
    public string m_describe;
    public string m_anglePic;
    public int m_goodsID;
}
/// <summary>
/// Row for one gift. Select shows the highlight and also records a report entry, so every selection
/// is reported, including the automatic ones made by the view's Refresh.
/// </summary>
public class UIGiftItem : MonoBehaviour
{
    public UDGift m_data;
    private Transform m_trans;
    private Text m_nameText;
    private GameObject m_selectGo;

    private void Awake()
    {
        m_trans = transform;
        m_nameText = m_trans.Find("NameText").GetComponent<Text>();
        m_selectGo = m_trans.Find("Select").gameObject;
        m_selectGo.SetActive(false);
    }

    public void Refresh(UDGift gift)
    {
        m_data = gift;
        m_nameText.text = gift.m_name;
    }
    public void Select()
    {
        DataReportManager.instance.RecordFightButton("礼包活动"+m_data.m_name);

        m_selectGo.SetActive(true);
    }
    public void CancelSelect()
    {
        m_selectGo.SetActive(false);
    }
}
public class UIGiftView : MonoBehaviour
{
    private List<UIGiftItem> m_giftItems;
    private UIGiftItem m_curGift;
    private Transform m_trans;
    private GameObject m_giftPrefab;
    private Transform m_grid;
    private Text m_desNameText;
    private Image m_desImage;
    private Button m_buyButton;

    private void Awake()
    {
        m_trans = transform;
        m_grid = m_trans.Find("ScrollRect/Grid");
        m_giftPrefab = m_trans.Find("ScrollRect/Grid/GiftItem").gameObject;
        m_desNameText = m_trans.Find("DesNameText").GetComponent<Text>();
        m_desImage = m_trans.Find("DesImage").GetComponent<Image>();
        m_buyButton = m_trans.Find("BuyButton").GetComponent<Button>();

        m_giftItems = new List<UIGiftItem>();
        // Every table row becomes a gift row. The table must have at least one row, because item 0
        // is selected right after the loop.
        for (int i = 0; i < gifts.Instance().num(); i++)
        {
            UDGift gift = new UDGift();
            gift.m_id = gifts.Instance().getInt(i, "ID");
            gift.m_name = gifts.Instance().get(i, "name");
            gift.m_pic = gifts.Instance().get(i, "pic_popo_up");
            gift.m_describe = gifts.Instance().get(i, "describe");
            gift.m_anglePic = gifts.Instance().get(i, "script");
            gift.m_goodsID = gifts.Instance().getInt(i, "goods_ID");
            CreateGiftItem(gift);
        }
        m_curGift = m_giftItems[0];
        RefreshDes(m_curGift);
    }

    private void Refresh()
    {
        int giftCount = m_giftItems.Count;
        // Walks backwards so RemoveAt does not shift rows that have not been visited yet. Owned
        // packs are hidden and dropped from the list, but not destroyed.
        for (int i = giftCount - 1; i >= 0; i--)
        {
            if (BuyManager.GetInstance().IsHavedByKindId((BuyManager.EN_KindType)m_giftItems[i].m_data.m_goodsID))
            {
                GameObject go = m_giftItems[i].gameObject;
                m_giftItems.RemoveAt(i);
                go.SetActive(false);
            }
        }

        // A hidden current gift was just found to be owned. The new first row takes over; if no
        // rows remain, the selection becomes null and BuyGift does nothing.
        if (m_curGift != null && !m_curGift.gameObject.activeSelf)
        {
            if (m_giftItems.Count > 0)
            {
                m_curGift = m_giftItems[0];
                RefreshDes(m_curGift);
                //下一个选项自动选中时，界面状态并未刷新，需要刷新状态
                m_curGift.Select();
            }
            else
            {
                m_curGift = null;
            }
        }
        else if (m_curGift != null)
        {
            m_curGift.Select();
        }
    }
    /// <summary>
    /// Listeners are added here and removed in OnDisable, so repeated enables never stack duplicate
    /// event or click handlers.
    /// </summary>
    private void OnEnable()
    {
        Refresh();
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, Refresh);
        m_buyButton.onClick.AddListener(BuyGift);
    }

    private void OnDisable()
    {
        if (m_curGift != null)
        {
            m_curGift.CancelSelect();
        }
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, Refresh);
        m_buyButton.onClick.RemoveAllListeners();
    }

    void CreateGiftItem(UDGift data)
    {
        GameObject itemGo = Instantiate(m_giftPrefab) as GameObject;
        itemGo.transform.SetParent(m_grid);
        itemGo.transform.localPosition = Vector3.zero;
        itemGo.transform.localScale = Vector3.one;
        itemGo.SetActive(true);

        UIGiftItem item = itemGo.GetComponent<UIGiftItem>();
        item.Refresh(data);
        m_giftItems.Add(item);

        // A Button is added at runtime, and every row shares one handler. That handler finds the
        // clicked row through EventSystem.current.currentSelectedGameObject.
        Button button = itemGo.AddComponent<Button>();
        button.onClick.AddListener(OnClickGiftItem);
    }

    void OnClickGiftItem()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        if (m_curGift != null)
        {
            m_curGift.CancelSelect();
        }
        m_curGift = EventSystem.current.currentSelectedGameObject.GetComponent<UIGiftItem>();
        if (m_curGift != null)
        {
            m_curGift.Select();
            RefreshDes(m_curGift);
        }
    }
    private void RefreshDes(UIGiftItem item)
    {
        m_desNameText.text = item.m_data.m_name;
        m_desImage.sprite = IconManager.Instance.GetSpriteByImgName("presentUI/"+item.m_data.m_pic);
    }

    /// <summary>
    /// Buys the selected pack by its goods ID; with no pack selected, only the click sound plays.
    /// </summary>
    private void BuyGift()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        if (m_curGift == null)
        {
            return;
        }
        BuyManager.EN_KindType kindID = (BuyManager.EN_KindType)m_curGift.m_data.m_goodsID;
        BuyManager.GetInstance().ShopBuy(kindID, "9",EN_PAYMENT.SDK);
    }
}
