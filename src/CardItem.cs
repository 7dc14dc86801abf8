/*
 * Handles one reveal slot on the card board: it sends the reveal request, interprets the server's
 * reply, and shows and grants the reward. A click calls UploadCardData with the board's current
 * m_cardData entry. OnUploadCardData then compares the player's honor with that entry's single or
 * open-all cost. It either starts a purchase chain (GetGoodNum, OnGetGoodNum, ShowPoint) or
 * accepts the new flop list and calls FlipCard or CardBoard.JustFlip. Update watches the open and
 * flip animations and re-enables buttons once each has played through, while which reveal comes
 * next is tracked on the parent CardBoard.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using pvp;
using Network;

public class CardData
{
    public int Cost;
}

public class CardItem : MonoBehaviour
{
    private Text m_infoText;
    private Text m_costText;
    private Text m_saveText;
    private GameObject m_ef;
    private GameObject m_freeObj;
    private GameObject m_costObj;
    private GameObject m_highLight;
    private Image m_bgImage;
    private Image m_itemImage;
    public Button m_button;
    private CardBoard m_cardBoard;
    private Animator m_openAnim;
    private Animator m_flipAnim;

    /// <summary>
    /// Starts true on enable; CardBoard.RefreshCards clears it after any reveal, which hides the
    /// free marker.
    /// </summary>
    public bool m_isFree;
    /// <summary>
    /// Set once this card has shown its reward; every CardBoard loop skips flipped cards.
    /// </summary>
    public bool m_flipped;
    /// <summary>
    /// Copied from the current flop in FlipCard; m_open must be 1 for the reveal to happen.
    /// </summary>
    public int m_id;
    public int m_worth;
    public int m_cost;
    public int m_open;
    public int m_save;
    public int m_num;
    public int m_type;

    private void Awake()
    {
        m_infoText = transform.Find("InfoText").GetComponent<Text>();
        m_costText = transform.Find("ef_CardItem/Bg/InfoPanel/Cost/CostText").GetComponent<Text>();
        m_saveText = transform.Find("SaveText").GetComponent<Text>();
        m_ef = transform.Find("ef_CardItem").gameObject;
        m_freeObj = transform.Find("ef_CardItem/Bg/InfoPanel/Free").gameObject;
        m_costObj = transform.Find("ef_CardItem/Bg/InfoPanel/Cost").gameObject;
        m_highLight = transform.Find("ef_CardItem/Bg/Card_Unfli").gameObject;
        m_bgImage = transform.Find("Bg").GetComponent<Image>();
        m_itemImage = transform.Find("ItemImage").GetComponent<Image>();
        m_button = transform.Find("TouchButton").GetComponent<Button>();
        // The board sits two levels above each card, at CardPanel/CardItemN.
        m_cardBoard = transform.parent.parent.transform.GetComponent<CardBoard>();
        m_openAnim = transform.GetComponent<Animator>();
        m_flipAnim = transform.Find("ef_CardItem").GetComponent<Animator>();


        // The save-type text is visible only in the editor and in development builds.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Debug.isDebugBuild)
            m_saveText.gameObject.SetActive(true);
        else
            m_saveText.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        m_isFree = true;
        m_flipped = false;
        m_freeObj.SetActive(true);
        m_costObj.SetActive(false);
        m_highLight.SetActive(false);
        m_button.onClick.AddListener(UploadCardData);
        // The button waits for the open animation; Update enables it once that animation has
        // played through.
        m_button.interactable = false;
        m_flipAnim.enabled = false;
    }

    private void OnDisable()
    {
        m_button.onClick.RemoveAllListeners();
    }

    public void RefreshInterface(int _cost)
    {
        m_costText.text = _cost.ToString();
        if (CurrencyManager.Instance.Honor < _cost)
        {
            m_costText.color = new Color(255, 0, 0);
        }
        else
        {
            m_costText.color = new Color(0, 0, 0);
        }
        m_freeObj.SetActive(m_isFree);
        m_costObj.SetActive(!m_flipped);
    }

    /// <summary>
    /// A normalizedTime above 1 means the first layer has finished one full pass of its current
    /// state. Each animator is then disabled, so this branch runs once per play. The end of the
    /// flip animation re-enables the other unflipped cards and the board buttons that FlipCard
    /// locked.
    /// </summary>
    public void Update()
    {
        if (m_openAnim.enabled == true)
        {
            AnimatorStateInfo info = m_openAnim.GetCurrentAnimatorStateInfo(0);
            if (info.normalizedTime > 1f)
            {
                m_openAnim.enabled = false;
                m_button.interactable = true;
                m_cardBoard.EnableButton(true);
            }
        }

        if (m_flipAnim.enabled == true)
        {
            AnimatorStateInfo info = m_flipAnim.GetCurrentAnimatorStateInfo(0);
            if (info.normalizedTime > 1f)
            {
                m_flipAnim.enabled = false;
                m_ef.SetActive(false);
                m_cardBoard.RefreshButton(true);
                m_cardBoard.EnableButton(true);
            }
        }
    }

    public void FlipCard()
    {
        // Entries whose open is not 1 are ignored entirely. Every field is copied before
        // m_flipTimes is incremented, because afterwards the index points at the next entry and
        // RefreshAllCost prices that one.
        m_id = m_cardBoard.m_cardData[m_cardBoard.m_flipTimes].id;
        m_worth = m_cardBoard.m_cardData[m_cardBoard.m_flipTimes].worth;
        m_cost = m_cardBoard.m_cardData[m_cardBoard.m_flipTimes].cost;
        m_open = m_cardBoard.m_cardData[m_cardBoard.m_flipTimes].open;
        m_save = m_cardBoard.m_cardData[m_cardBoard.m_flipTimes].save;
        m_num = m_cardBoard.m_cardData[m_cardBoard.m_flipTimes].num;
        m_type = m_cardBoard.m_cardData[m_cardBoard.m_flipTimes].type;

        if (m_open == 1)
        {
            m_cardBoard.m_flipTimes++;

            m_cardBoard.RefreshAllCost();

            // In open-all, JustFlip has already added cost_all once, so per-card costs are not
            // added.
            if (!m_cardBoard.m_allFlip)
            {
                m_cardBoard.m_flipCost += m_cost;
            }

            // Worth 1 to 3 picks the card background; other values keep the existing sprite.
            switch (m_worth)
            {
                case 1:
                    m_bgImage.sprite = IconManager.Instance.GetSpriteByImgName("CardUI/Card_Gold");
                    break;
                case 2:
                    m_bgImage.sprite = IconManager.Instance.GetSpriteByImgName("CardUI/Card_Silver");
                    break;
                case 3:
                    m_bgImage.sprite = IconManager.Instance.GetSpriteByImgName("CardUI/Card_Bronze");
                    break;
            }

            m_itemImage.sprite = IconManager.Instance.GetSpriteOfItemByItemId(m_id);
            m_itemImage.SetNativeSize();
            m_infoText.text = items.Instance().getById(m_id.ToString(), "items_name") + "*" + m_num;
            m_saveText.text = string.Format("保存类型：{0}", m_save);

            m_flipped = true;
            m_button.interactable = false;
            m_highLight.SetActive(true);
            m_flipAnim.enabled = true;
            // Board buttons and the other cards stay locked until this card's flip animation ends,
            // so no second request can read m_flipTimes in the middle of a reveal.
            m_cardBoard.EnableButton(false);
            m_cardBoard.RefreshCards();
            m_cardBoard.RefreshButton(false);
            // Save 0 hands the reward to AddObjectManager. Any other value stores it locally: item
            // type 6 is recorded as a fragment and flagged in prefs, and everything else goes
            // through ItemManager.
            if (m_save == 0)
            {
                GameDefine.ObjectInfo objectInfo = new GameDefine.ObjectInfo();
                objectInfo.objectId = m_id;
                objectInfo.objectNum = m_num;
                objectInfo.objectType = (GameDefine.EN_ObjectType)m_type;
                AddObjectManager.Instance.AddObjectByObjectInfo(objectInfo, 63);
            }
            else
            {
                int itemType = items.Instance().getIntById(m_id.ToString(), "items_type");
                if (itemType == 6) //  碎片
                {
                    DataReportManager.instance.FragGet(items.Instance().getById(m_id.ToString(), "items_name"), m_num, DataReportManager.EN_ITEMSOURCE.ITEM_CARDBOARD);
                    GlobalData.m_haveNewFrag = true;
                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("have_new_frag", true);
                }
                else
                {
                    ItemManager.instance.AddItem(m_id, m_num);
                }
            }
            DataReportManager.instance.CardBoard(m_cost, items.Instance().getById(m_id.ToString(), "items_name"), m_num);
        }
    }
    /// <summary>
    /// 上送翻牌数据
    /// </summary>
    public void UploadCardData()
    {
        uint cmd = 100042u;
        SettleFlopReq req = new SettleFlopReq();
        req.player = new UserInfo();
        req.player.uid = SaveManager.Instance.GetUID();
        req.battle_id = (int)PVPData.Instance.BattleID;
        Flop _flop = new Flop();
        // Flop is a reference type (CardBoard.Reset assigns through the list indexer), so _flop is
        // the board's own entry and setting open_all marks that entry too.
        _flop = m_cardBoard.m_cardData[m_cardBoard.m_flipTimes];
        if (m_cardBoard.m_allFlip)//翻牌数据
        {
            _flop.open_all = 1;
        }
        req.flops.Add(_flop);
        HttpUtility.Instance.HttpRequest(3, false, true, cmd, req, OnUploadCardData);
    }

    /// <summary>
    /// The cost checked is the entry's cost for a single flip, or cost_all during open-all.
    /// Example: with cost 20 and honor 15, the board is reset and the payment flow queries the
    /// offer at m_popIndex. With enough honor, the server's honor balance and flop list replace the
    /// local ones, so FlipCard reads server data. A null reply is reported as error -2.
    /// </summary>
    private void OnUploadCardData(uint _cmd, byte[] _content)
    {
        SettleFlopRes _response = PackCodec.Deserialize<SettleFlopRes>(_content);
        if (_response != null && _response.status == 0)
        {
            int _cost = 0;
            if (!m_cardBoard.m_allFlip)
            {
                _cost = m_cardBoard.m_cardData[m_cardBoard.m_flipTimes].cost;
            }
            else
            {
                _cost = m_cardBoard.m_cardData[m_cardBoard.m_flipTimes].cost_all;
            }
            if (CurrencyManager.Instance.Honor < _cost)
            {
                m_cardBoard.Reset();
                NetUtil.Instance.UploadRMBPay(() =>
                {
                    GetGoodNum(m_cardBoard.m_popList[m_cardBoard.m_popIndex]);
                } , DataReportManager.EN_ITEMSOURCE.ITEM_CARDBOARD);

            }
            else
            {
                CurrencyManager.Instance.SetHonor(_response.player.honor, 63);
                m_cardBoard.AddData(_response.flops);
                if (m_cardBoard.m_allFlip)
                {
                    m_cardBoard.JustFlip();
                }
                else
                {
                    FlipCard();
                }
            }
        }
        else
        {
            PopUiManager.GetInstance().ShowNetError(_response == null ? -2 : _response.status);
        }
    }
    /// <summary>
    /// 获取商品次数
    /// </summary>
    /// <param name="_goodType"></param>
    private void GetGoodNum(BuyManager.EN_KindType _goodType)
    {
        // Stored on the board so OnSdkCallBack accepts payment events only for this good.
        m_cardBoard.m_goodType = _goodType;
        uint cmd = 100026u;
        QueryPackgeBuyNumReq req = new QueryPackgeBuyNumReq();
        req.packge_id = (int)_goodType;
        HttpUtility.Instance.HttpRequest(3, false, true, cmd, req, OnGetGoodNum);
    }

    /// <summary>
    /// Walks m_popList until it finds an offer still under its buy limit, reading only the first
    /// entry of packge_info_list. Example with three offers: if offers 0 and 1 are at their limit,
    /// the index moves to 2; if offer 2 is too, the index clamps back to 2 and the shortage dialog
    /// appears instead. The buy count saved here goes into the payment confirmation request.
    /// </summary>
    private void OnGetGoodNum(uint cmd, byte[] content)
    {
        QueryPackgeBuyNumRes _response = PackCodec.Deserialize<QueryPackgeBuyNumRes>(content);
        if (_response != null && _response.status == 0)
        {
            BuyManager.KindsInfo _info = BuyManager.GetInstance().GetKindsById((BuyManager.EN_KindType)_response.packge_info_list[0].packge_ID);
            if (_response.packge_info_list[0].cur_buy_num < _info.buyLimit)
            {
                m_cardBoard.m_curInfoBuyNum = _response.packge_info_list[0].cur_buy_num;
                ShowPoint(m_cardBoard.m_popList[m_cardBoard.m_popIndex]);
                DataReportManager.instance.DataEyeForView(m_cardBoard.m_popList[m_cardBoard.m_popIndex], -1);
            }
            else
            {
                m_cardBoard.m_popIndex++;
                if (m_cardBoard.m_popIndex >= m_cardBoard.m_popList.Count)
                {
                    m_cardBoard.m_popIndex = m_cardBoard.m_popList.Count - 1;
                    PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "荣誉币不足\n\n请前往荣誉商城购买", false);
                }
                else
                    GetGoodNum(m_cardBoard.m_popList[m_cardBoard.m_popIndex]);
            }
        }
        else
        {
            PopUiManager.GetInstance().ShowNetError(_response == null ? -2 : _response.status);
        }
    }

    /// <summary>
    /// show金额界面
    /// </summary>
    /// <param name="type"></param>
    public GameObject ShowPoint(BuyManager.EN_KindType type, bool isPause = false)
    {
        GameObject ret;
        ret = PresentModel.ShowAndCreate(type);

        if (isPause && ret != null)
        {
            PauseGameManager.Instance().PauseGame();
        }
        return ret;
    }
}
