/*
 * Drives the card board shown after a PvP win. Five CardItem children each reveal one reward from
 * a shared list of pvp.Flop entries, and the player pays honor either per card or once for all
 * remaining cards. Data arrives through the UPDATE_CARDBOARD global event into AddData. The cards
 * read m_cardData, m_flipTimes, m_allFlip and m_flipCost directly, and call back into
 * RefreshCards, RefreshAllCost, RefreshButton and EnableButton as they flip. When honor runs
 * short, a card starts a purchase through m_popList; the SDK pay event then reaches OnSdkCallBack,
 * which confirms the order with the server and recomputes prices.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using pvp;
using Network;

/// <summary>
/// Payload of the UPDATE_CARDBOARD event, consumed by AddData(CardBoardData).
/// </summary>
public class CardBoardData
{
    public PvpBoardData PvpData;
    public List<pvp.Flop> CardData;
    public int Cost;
    public int Rating;
}

public class CardBoard : MonoBehaviour
{

    private Text m_allCostText;
    public Button m_allButton;
    public Button m_directQuitButton;
    public Button m_quitButton;

    private PvpBoardData m_data;
    /// <summary>
    /// One entry per reveal, indexed by m_flipTimes; each successful reveal request replaces the
    /// whole list with the server's reply.
    /// </summary>
    public List<pvp.Flop> m_cardData;
    private CardItem[] m_cards;

    private Image m_ratingImage;

    /// <summary>
    /// Number of cards revealed so far (0 to 5), which is also the index of the next entry in
    /// m_cardData; only CardItem.FlipCard advances it.
    /// </summary>
    public int m_flipTimes;
    public int m_allCost;
    /// <summary>
    /// Honor spent on this board, reported by Close; -1 there means nothing was flipped.
    /// </summary>
    public int m_flipCost;
    /// <summary>
    /// True while an open-all request is in progress; FlipCard then skips per-card cost
    /// accumulation and RefreshCards skips cost labels.
    /// </summary>
    public bool m_allFlip;

    public BuyManager.EN_KindType m_goodType;
    public uint m_curInfoBuyNum;

    /// <summary>
    /// Purchase offers tried in order when honor is short; m_popIndex is not reset in OnEnable, so
    /// it carries across openings of the same component.
    /// </summary>
    public List<BuyManager.EN_KindType> m_popList;
    public int m_popIndex;

    private void Awake()
    {
        m_allCostText = transform.Find("AllOpenButton/AllCostText").GetComponent<Text>();
        m_allButton = transform.Find("AllOpenButton").GetComponent<Button>();
        m_directQuitButton = transform.Find("DirectQuitButton").GetComponent<Button>();
        m_quitButton = transform.Find("QuitButton").GetComponent<Button>();

        m_ratingImage = transform.Find("Image/RatingImage").GetComponent<Image>();

        m_data = new PvpBoardData();

        m_cardData = new List<pvp.Flop>();
        // Exactly five cards, matching the five-reveal limit checked in RefreshAllCost.
        m_cards = new CardItem[5];
        for (int i = 0; i < m_cards.Length; i++)
        {
            m_cards[i] = transform.Find("CardPanel/CardItem" + (i + 1)).GetComponent<CardItem>();
        }

        m_popList = new List<BuyManager.EN_KindType>();
        m_popList.Add(BuyManager.EN_KindType.e_HonorBig);
        m_popList.Add(BuyManager.EN_KindType.e_FightGift);
        m_popList.Add(BuyManager.EN_KindType.e_GrowUpGift);
    }

    private void OnEnable()
    {
        // Per-opening counters start from zero; buttons stay disabled until a card's open
        // animation finishes and CardItem.Update calls EnableButton(true).
        m_flipTimes = 0;
        m_allCost = 0;
        m_flipCost = 0;
        m_allFlip = false;

        m_allButton.onClick.AddListener(AllFlip);
        m_directQuitButton.onClick.AddListener(Close);
        m_quitButton.onClick.AddListener(Close);

        vp_GlobalEvent<CardBoardData>.Register(EventName.UPDATE_CARDBOARD, AddData);
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE, OnSdkCallBack);

        EnableButton(false);
        m_quitButton.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        m_allButton.onClick.RemoveAllListeners();
        m_directQuitButton.onClick.RemoveAllListeners();

        vp_GlobalEvent<CardBoardData>.Unregister(EventName.UPDATE_CARDBOARD, AddData);
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Unregister(EventName.SDKPAYHANDLE, OnSdkCallBack);
    }

    /// <summary>
    /// Sends the open-all request through the first unflipped card only; the server reply lands in
    /// that card's OnUploadCardData, which calls JustFlip. If every card is already flipped, only
    /// m_allFlip is set.
    /// </summary>
    private void AllFlip()
    {
        m_allFlip = true;
        for (int i = 0; i < m_cards.Length; i++)
        {
            if (m_cards[i].m_flipped)
                continue;

            m_cards[i].UploadCardData();
            return;
        }
    }

    /// <summary>
    /// Charges cost_all once for the current reveal index, then flips every remaining card; each
    /// FlipCard advances m_flipTimes, so the cards take successive entries. Example: after two
    /// single flips, cost_all of entry 2 is added and the three remaining cards read entries 2, 3
    /// and 4.
    /// </summary>
    public void JustFlip()
    {
        m_flipCost += m_cardData[m_flipTimes].cost_all;
        DataReportManager.instance.RecordFightButton("翻牌界面-全部开启");
        for (int i = 0; i < m_cards.Length; i++)
        {
            if (m_cards[i].m_flipped)
                continue;
            m_cards[i].FlipCard();
        }

        m_allButton.gameObject.SetActive(false);
        m_directQuitButton.gameObject.SetActive(false);
        m_quitButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// A board closed without any flip reports -1 as the cost. Unity defers Destroy until after the
    /// current update, so the event and push below still run.
    /// </summary>
    private void Close()
    {
        if (m_flipTimes == 0)
            m_flipCost = -1;
        Destroy(transform.parent.gameObject);
        vp_GlobalEvent<PvpBoardData, int>.Send(EventName.UPDATE_PVP_SUECCESS_HONOR, m_data, m_flipCost);
        PushManager.Instance.PushPoint("pvpagainst_successPush", SaveManager.Instance.LoadEnterPVPCount().ToString());
    }

    public void AddData(CardBoardData _data)
    {
        m_data = _data.PvpData;
        m_cardData = _data.CardData;
        m_allCost = _data.Cost;

        // RefreshAllCost overwrites this text with cost_all of the current entry unless all five
        // cards are flipped.
        m_allCostText.text = m_allCost.ToString();

        RefreshAllCost();
    }

    /// <summary>
    /// Called with the server's flop list after each successful reveal request.
    /// </summary>
    public void AddData(List<pvp.Flop> _cardData)
    {
        m_cardData = _cardData;
    }

    /// <summary>
    /// After any reveal, every remaining card loses its free marker and, outside open-all, shows
    /// the cost of the next reveal.
    /// </summary>
    public void RefreshCards()
    {
        for (int i = 0; i < m_cards.Length; i++)
        {
            if (m_cards[i].m_flipped)
                continue;

            if (m_cards[i].m_isFree)
                m_cards[i].m_isFree = false;

            if (!m_allFlip)
            {
                m_cards[i].RefreshInterface(m_cardData[m_flipTimes].cost);
            }
        }
    }

    /// <summary>
    /// At five reveals there is no entry left to price, so only the quit button is shown; otherwise
    /// the open-all price turns red when the player's honor cannot cover it.
    /// </summary>
    public void RefreshAllCost()
    {
        if (m_flipTimes >= 5)
        {
            m_allButton.gameObject.SetActive(false);
            m_directQuitButton.gameObject.SetActive(false);
            m_quitButton.gameObject.SetActive(true);
            return;
        }

        m_allCost = m_cardData[m_flipTimes].cost_all;
        m_allCostText.text = m_allCost.ToString();
        if (CurrencyManager.Instance.Honor < m_allCost)
        {
            m_allCostText.color = new Color(255, 0, 0);
        }
        else
        {
            m_allCostText.color = new Color(0, 0, 0);
        }
    }

    public void RefreshButton(bool _state)
    {
        for (int i = 0; i < m_cards.Length; i++)
        {
            if (m_cards[i].m_flipped)
                continue;
            m_cards[i].m_button.interactable = _state;
        }
    }

    public void EnableButton(bool _state)
    {
        m_directQuitButton.interactable = _state;
        m_allButton.interactable = _state;
        m_quitButton.interactable = _state;
    }

    /// <summary>
    /// Undoes an open-all attempt when honor is too low; because the request in CardItem sent this
    /// same Flop object, its open_all flag is cleared here too.
    /// </summary>
    public void Reset()
    {
        m_allFlip = false;
        m_cardData[m_flipTimes].open_all = 0;
    }

    /// <summary>
    /// Ratings 1 to 5 map to sprites; any other value leaves the current sprite.
    /// </summary>
    private void RefreshRating(int _rating)
    {
        switch (_rating)
        {
            case 1:
                m_ratingImage.sprite = IconManager.Instance.GetSpriteByImgName("CardUI/Ratings_S");
                break;
            case 2:
                m_ratingImage.sprite = IconManager.Instance.GetSpriteByImgName("CardUI/Ratings_A");
                break;
            case 3:
                m_ratingImage.sprite = IconManager.Instance.GetSpriteByImgName("CardUI/Ratings_B");
                break;
            case 4:
                m_ratingImage.sprite = IconManager.Instance.GetSpriteByImgName("CardUI/Ratings_C");
                break;
            case 5:
                m_ratingImage.sprite = IconManager.Instance.GetSpriteByImgName("CardUI/Ratings_D");
                break;
        }
    }

    private void OnSdkCallBack(BuyManager.EN_KindType arg1, EN_PAYSTATE arg2)
    {
        // Status 0 is handled as a completed payment, and only for the good this board requested
        // in m_goodType.
        if ((int)arg2 == 0)
        {
            if (arg1 != m_goodType)
                return;
            SMSPaySuccess();
        }
    }

    private void SMSPaySuccess()
    {
        // The order is written to local storage before the request so it persists if no reply
        // arrives; OnSMSPaySuccess deletes it once the server confirms.
        uint cmd = 100012u;
        RMBPaySuccessReq req = new RMBPaySuccessReq();
        req.packge_info = new PackgeInfo();
        req.packge_info.packge_ID = (uint)m_goodType;
        req.packge_info.packge_num = 1;
        req.packge_info.cur_buy_num = m_curInfoBuyNum;
        req.packge_info.money_type = (uint)goods.Instance().getIntById(((int)m_goodType).ToString(), "unit");
        req.statistics_info = new RMBStatisticsInfo();
        req.statistics_info.etatistics_uid = FunctionSwitch.UID;
        req.statistics_info.pay_platform_type = GlobalData.PayPlatform;
        req.statistics_info.total_money = (uint)SaveManager.Instance.LoadCostMoney();
        req.statistics_info.cur_money = (uint)(float)SaveManager.Instance.LoadHonorCostMoney();
        SaveManager.Instance.SaveUnUploadOrder(req.packge_info.packge_ID, req.packge_info.cur_buy_num);
        HttpUtility.Instance.HttpRequest(3, false, true, cmd, req, OnSMSPaySuccess);
    }

    /// <summary>
    /// On a confirmed order the good is granted and prices are recomputed against the new honor
    /// balance; card labels are refreshed only after the first reveal, since before that the cards
    /// still show as free.
    /// </summary>
    private void OnSMSPaySuccess(uint cmd, byte[] content)
    {
        RMBPaySuccessRes _response = PackCodec.Deserialize<RMBPaySuccessRes>(content);
        if (_response != null)
        {
            if (_response.status == 0)
            {
                BuyManager.GetInstance().AddObject(m_goodType, DataReportManager.EN_ITEMSOURCE.ITEM_SHOP);
                SaveManager.Instance.DeleteLocalOrder();
                if (m_flipTimes > 0)
                    RefreshCards();

                RefreshAllCost();
            }
        }
        else
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "订单异常\n\n道具无法发放", false);
        }
    }
}
