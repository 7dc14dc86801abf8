/*
 * Shows a purchase pop-up for one goods kind and carries the purchase out. The static
 * ShowAndCreate looks up the kind, stores it as the current buy kind, and picks a path by
 * showType. Type 1 only sends an SDK point report and returns null. Types 2 to 5 instantiate the
 * prefab, and ShowUI then turns on exactly one board and stores the kind in m_kindInfo. Every buy
 * button ends in BuyGoods, which pays by cash through BuyManager, by diamonds locally, or by honor
 * through a server request answered in OnCurrencyPay. The static m_isDeficiency flag links a
 * failed diamond purchase to the position ID that GetPosID reports next, and a BUYSTATE event
 * closes the panel through Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
/// <summary>
/// Expected on the root of the "common/PresentModel" prefab, because Create calls GetComponent on
/// the instantiated root and Awake finds every child by a fixed path under "CurUi".
/// </summary>
public class PresentModel : MonoBehaviour
{
    //UI组件
    /// <summary>
    /// 预加载池
    /// </summary>
    private Image m_preBoard;
    /// <summary>
    /// 信息
    /// </summary>
    private BuyManager.KindsInfo m_kindInfo;
    //新手礼包使用的界面
    #region NEW_UI
    private HonorGoods m_goodsData;
    /// <summary>
    /// 物品板子
    /// </summary>
    private GameObject m_giftBoard;
    /// <summary>
    /// 标题显示
    /// </summary>
    private Text m_titleText;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    private Button m_closeButton;
    /// <summary>
    /// 购买按钮
    /// </summary>
    private Button m_buyButton;
    /// <summary>
    /// 物品生成路径
    /// </summary>
    private HorizontalLayoutGroup m_grid;
    /// <summary>
    /// 创建预设体
    /// </summary>
    private AwardItem m_itemPrefab;
    /// <summary>
    /// 描述文本
    /// </summary>
    private Text m_desText;
    #endregion
    //放dialog的板子处理
    #region DIALOG
    /// <summary>
    /// 包含整个dialog的Go
    /// </summary>
    private GameObject m_thirdGo;
    /// <summary>
    /// 标志
    /// </summary>
    private Image thirdIconImage;
    /// <summary>
    /// 短信按钮
    /// </summary>
    private Button thirdSmsButton;
    /// <summary>
    /// 支付宝按钮
    /// </summary>
    private Button thirdAlipayButton;
    /// <summary>
    /// 微信按钮
    /// </summary>
    private Button thirdWechatButton;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    private Button thirdCloseButton;
    /// <summary>
    /// 短信内容
    /// </summary>
    private Text thirdSmsText;
    /// <summary>
    /// 支付宝内容
    /// </summary>
    private Text thirdAlipayText;
    /// <summary>
    /// 微信内容
    /// </summary>
    private Text thirdWechatText;
    #endregion
    //荣誉兑换界面
    #region EXCHANGE
    /// <summary>
    /// 包含整个Exchange Go
    /// </summary>
    private GameObject m_exchangeGo;
    /// <summary>
    /// 标志
    /// </summary>
    private Image m_exchangeIconImage;
    /// <summary>
    /// 价格文本
    /// </summary>
    private Text m_exchangePriceText;
    #endregion
    //新的图片换装界面
    #region NEW
    /// <summary>
    /// 新的图片换装了
    /// </summary>
    private Image m_newPreBoard;
    /// <summary>
    /// 新的图片换装了
    /// </summary>
    private GameObject m_newPreGo;
    #endregion
    /// <summary>
    /// /记录pos string
    /// </summary>
    private string m_posID;

    /// <summary>
    /// 是否需要移除
    /// </summary>
    private bool m_isRemove;
    /// <summary>
    /// Static, so it outlives the panel that set it. BuyGoods sets it when diamonds run short.
    /// GetPosID reads and clears it for ITEM_FIGHT and for the shop-like sources with currency or
    /// lottery kinds. ClickButton and a cash purchase also clear it.
    /// </summary>
    public static bool m_isDeficiency = false;
    void Awake()
    {
        // transform.Find returns null for a path that is missing from the prefab, so renaming a
        // child makes the GetComponent call after it throw here in Awake.
        m_preBoard = this.transform.Find("CurUi/PreBoard").GetComponent<Image>();
        m_newPreGo = this.transform.Find("CurUi/NewPreBoard").gameObject;
        m_newPreBoard = this.transform.Find("CurUi/NewPreBoard").GetComponent<Image>();
        m_exchangeGo = this.transform.Find("CurUi/ExchangeBoard").gameObject;
        m_exchangeIconImage = this.transform.Find("CurUi/ExchangeBoard").GetComponent<Image>();
        m_exchangePriceText = this.transform.Find("CurUi/ExchangeBoard/BuyButton/PriceText").GetComponent<Text>();
        m_giftBoard = this.transform.Find("CurUi/GiftBoard").gameObject;
        m_titleText = m_giftBoard.transform.Find("TitleText").GetComponent<Text>();
        m_closeButton = m_giftBoard.transform.Find("CloseButton").GetComponent<Button>();
        m_buyButton = m_giftBoard.transform.Find("BuyButton").GetComponent<Button>();
        m_grid = m_giftBoard.transform.Find("Grid").GetComponent<HorizontalLayoutGroup>();
        // The template item sits inside Grid itself. ShowGift hides it and clones it, so it must
        // stay a child of Grid with an AwardItem component.
        m_itemPrefab = m_giftBoard.transform.Find("Grid/awardItem").GetComponent<AwardItem>();
        m_desText = m_giftBoard.transform.Find("DesText").GetComponent<Text>();
        // The gift board stays hidden until ShowGift turns it on. ShowUI also hides it again
        // before choosing a board.
        m_giftBoard.SetActive(false);
        m_buyButton.onClick.AddListener(ShopBuy);
        m_closeButton.onClick.AddListener(ClickButton);
        m_thirdGo = this.transform.Find("CurUi/ThirdBoard").gameObject;
        thirdIconImage = this.transform.Find("CurUi/ThirdBoard/IconImage").GetComponent<Image>();
        thirdSmsButton = this.transform.Find("CurUi/ThirdBoard/SmsButton").GetComponent<Button>();
        thirdAlipayButton = this.transform.Find("CurUi/ThirdBoard/AlipayButton").GetComponent<Button>();
        thirdWechatButton = this.transform.Find("CurUi/ThirdBoard/WechatButton").GetComponent<Button>();
        thirdCloseButton = this.transform.Find("CurUi/ThirdBoard/CloseButton").GetComponent<Button>();
        thirdSmsText = this.transform.Find("CurUi/ThirdBoard/SmsButton/Text").GetComponent<Text>();
        thirdAlipayText = this.transform.Find("CurUi/ThirdBoard/AlipayButton/Text").GetComponent<Text>();
        thirdWechatText = this.transform.Find("CurUi/ThirdBoard/WechatButton/Text").GetComponent<Text>();
        // The SMS button pays through whatever SDK NewPayManager currently reports. The Alipay and
        // Wechat buttons pass their payment type explicitly.
        thirdSmsButton.onClick.AddListener(ShopBuy);
        thirdAlipayButton.onClick.AddListener(() => { BuyGoods(EN_PAYMENT.Alipay); });
        thirdWechatButton.onClick.AddListener(() => { BuyGoods(EN_PAYMENT.Wechat); });
        thirdCloseButton.onClick.AddListener(ClickButton);
        //注册通知
        vp_GlobalEvent.Register(EventName.BUYSTATE, SetBuyState);
    }
    /// <summary>
    /// Pairs with the Register call in Awake so the global BUYSTATE event stops reaching this
    /// instance once it is destroyed.
    /// </summary>
    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.BUYSTATE, SetBuyState);
        BuyManager.GetInstance().ClearReturnBuy();
        m_buyButton.onClick.RemoveAllListeners();
        m_closeButton.onClick.RemoveAllListeners();
    }
    public void SetPosID(string posID)
    {
        m_posID = posID;
    }
    #region CALLBACK
    /// <summary>
    /// 购买成功回调
    /// </summary>
    public void SetBuyState()
    {
        // Only sets a flag. The panel is actually removed by Update on a later frame.
        m_isRemove = true;
    }
    void Update()
    {
        // The flag is never reset here, so RemovePopUI is asked to remove this panel every frame
        // until it is gone.
        if (m_isRemove)
        {
            //移除
            PopUiManager.GetInstance().RemovePopUI(gameObject);
        }
    }
    #endregion
    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="type"></param>
    public static GameObject ShowAndCreate(BuyManager.EN_KindType type)
    {
        // Records the kind as BuyManager's current buy kind before any UI exists, even on the type
        // 1 path that shows nothing.
        BuyManager.KindsInfo info = BuyManager.GetInstance().GetKindsById(type);
        BuyManager.GetInstance().CurBuyKindType = info.kindId;
        switch (info.showType)
        {
            // Type 1 creates no panel here. It reports the buy ID, the position ID from GetPosID,
            // the SDK level for that position and the SDK name, then falls through to return null.
            case 1://只有一张图显示
                string buyId = BuyManager.GetInstance().GetBuyIdBuKindId(info.kindId);
                string posid = PresentModel.GetPosID(info);
                string level = SdkDataManager.GetLevel(posid);
                PushManager.Instance.PushSDKPoint(buyId, posid, level, (int)NewPayManager.Instance.GetSdkName());
                break;
            case 2:
            case 3:
            case 4:
            case 5:
                // ShowUI resolves the kind again through GetOppsiteInfo, so the board shown can
                // differ from info.showType. For example, a gun exchange with no eligible gun
                // becomes showType 0, and ShowUI destroys the panel.
                PresentModel panel2 = PresentModel.Create();
                panel2.ShowUI(info);
                if (panel2 != null)
                    return panel2.gameObject;
                break;
            default:
                break;
        }
        return null;
    }
    /// <summary>
    /// Loads and instantiates the prefab on every call. When the prefab is active, Awake runs
    /// during Instantiate, so all fields are bound before ShowUI is called.
    /// </summary>
    public static PresentModel Create()
    {
        GameObject go = Instantiate(Resources.Load("common/PresentModel")) as GameObject;
        PresentModel model = go.GetComponent<PresentModel>();
        return model;
    }
    /// <summary>
    /// Maps the current pop-up source (DataReportManager.POP_PLACE) to a position ID string.
    /// Sources with no case keep "0". info matters only for the shop-like group. Reading
    /// m_isDeficiency also clears it, so the call has a side effect.
    /// </summary>
    static string GetPosID(BuyManager.KindsInfo info)
    {
        //赋值posid
        string posID = "0";
        switch (DataReportManager.instance.POP_PLACE)
        {
            case DataReportManager.EN_ITEMSOURCE.ITEM_successPush:
                posID = "1";
                break;
            case DataReportManager.EN_ITEMSOURCE.ITEM_failPush:
                posID = "2";
                break;
            case DataReportManager.EN_ITEMSOURCE.ITEM_shopPush:
                posID = "4";
                break;
            case DataReportManager.EN_ITEMSOURCE.ITEM_returnPush:
                posID = "6";
                break;
            case DataReportManager.EN_ITEMSOURCE.ITEM_enterPush:
                posID = "3";
                break;
            case DataReportManager.EN_ITEMSOURCE.ITEM_endnessPush:
                posID = "5";
                break;
            case DataReportManager.EN_ITEMSOURCE.ITEM_golden_1Push:
                posID = "7";
                break;
            case DataReportManager.EN_ITEMSOURCE.ITEM_golden_2Push:
                posID = "8";
                break;
            case DataReportManager.EN_ITEMSOURCE.ITEM_golden_3Push:
                posID = SdkDataManager.pos_shanJin3Tui;
                break;
            case DataReportManager.EN_ITEMSOURCE.ITEM_PVPAYSN_SUCCESS_PUSH:
                posID = SdkDataManager.pos_pvpSuccess;
                break;
            case DataReportManager.EN_ITEMSOURCE.ITEM_PVPAYSN_FAILE_PUSH:
                posID = SdkDataManager.pos_pvpFailure;
                break;
            case DataReportManager.EN_ITEMSOURCE.ITEM_MAINGOLD:
            case DataReportManager.EN_ITEMSOURCE.ITEM_MAINGIFT:
                posID = "10";
                break;
            case DataReportManager.EN_ITEMSOURCE.ITEM_WEAPON:
                posID = SdkDataManager.pos_wuQi;
                break;
            case DataReportManager.EN_ITEMSOURCE.ITEM_FIGHT:
                // Example: the first call after a diamond shortage returns pos_buZu and clears the
                // flag, so an immediate second call returns pos_zhanDou.
                if (m_isDeficiency)
                {
                    posID = SdkDataManager.pos_buZu;
                    m_isDeficiency = false;
                }
                else
                {
                    posID = SdkDataManager.pos_zhanDou;
                }
                break;
            case DataReportManager.EN_ITEMSOURCE.ITEM_SHOP:
            case DataReportManager.EN_ITEMSOURCE.ITEM_NOSTRENGTH:
            case DataReportManager.EN_ITEMSOURCE.ITEM_WEAPONUPSTAR:
            case DataReportManager.EN_ITEMSOURCE.ITEM_MAINDIAMOND:
            case DataReportManager.EN_ITEMSOURCE.ITEM_GOLDLOTTERYONCE:
            case DataReportManager.EN_ITEMSOURCE.ITEM_GOLDLOTTERYTEN:
            case DataReportManager.EN_ITEMSOURCE.ITEM_DIAMONDLOTTERYONCE:
            case DataReportManager.EN_ITEMSOURCE.ITEM_DIAMONDLOTTERYTEN:
            case DataReportManager.EN_ITEMSOURCE.ITEM_GOLDLUCKY:
            case DataReportManager.EN_ITEMSOURCE.ITEM_DIAMONDLUCKY:
                // In the shop-like sources, only the diamond, gold and lottery kinds listed here
                // get "10", or pos_buZu after a shortage. Every other kind gets pos_zhanDou and
                // leaves the flag untouched.
                if (info.kindId == BuyManager.EN_KindType.e_VeryBigDiamond || info.kindId == BuyManager.EN_KindType.e_BigDiamond || info.kindId == BuyManager.EN_KindType.e_SmallDiamond ||
                    info.kindId == BuyManager.EN_KindType.e_VeryBigGold || info.kindId == BuyManager.EN_KindType.e_BigGOld || info.kindId == BuyManager.EN_KindType.e_SmallGold ||
                    info.kindId == BuyManager.EN_KindType.e_BigBigDiamond || info.kindId == BuyManager.EN_KindType.e_BigBigGold ||
                    info.kindId == BuyManager.EN_KindType.e_GoldLotteryOnce || info.kindId == BuyManager.EN_KindType.e_GoldLotteryTen ||
                    info.kindId == BuyManager.EN_KindType.e_DiamondLotteryOnce || info.kindId == BuyManager.EN_KindType.e_DiamondLotteryTen)
                {
                    if (m_isDeficiency)
                    {
                        posID = SdkDataManager.pos_buZu;
                        m_isDeficiency = false;
                    }
                    else
                    {
                        posID = "10";
                    }
                }
                else
                {
                    posID = SdkDataManager.pos_zhanDou;
                }
                break;
            case DataReportManager.EN_ITEMSOURCE.ITEM_EQUIPUPGRADE:
            case DataReportManager.EN_ITEMSOURCE.ITEM_WEAPONUPGRADE:
                posID = SdkDataManager.pos_buZu;
                break;
            case DataReportManager.EN_ITEMSOURCE.ITEM_BASE:
            case DataReportManager.EN_ITEMSOURCE.ITEM_PVPFIGHT:
            case DataReportManager.EN_ITEMSOURCE.ITEM_BASEINTERFACE:
            case DataReportManager.EN_ITEMSOURCE.ITEM_CARDBOARD:
                posID = SdkDataManager.pos_pvpLack;
                break;
            case DataReportManager.EN_ITEMSOURCE.ITEM_HONORSHOP:
                posID = SdkDataManager.pos_pvpShop;
                break;
        }
        return posID;
    }
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public void ClickButton()
    {
        // Reports the close with -1. It also resets POP_PLACE and clears the shortage flag, so the
        // next pop-up does not inherit this one's source.
        DataReportManager.instance.DataEyeForClose(m_kindInfo.kindId, -1);
        PopUiManager.GetInstance().RemovePopUI(gameObject);
        AudioMusicManager.PlayEffectByID("UI_button");
        DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_WHERE;
        m_isDeficiency = false;
    }
    /// <summary>
    /// 点击购买
    /// </summary>
    public void ShopBuy()
    {
        // Pays through the SDK that NewPayManager reports as current, instead of naming a payment
        // channel.
        BuyGoods(NewPayManager.Instance.GetSdkName());
    }
    #region UI
    void ShowUI(BuyManager.KindsInfo kindInfo)
    {
        // The incoming kind is replaced by its resolved form. All later decisions use the resolved
        // showType and prices.
        kindInfo = GetOppsiteInfo(kindInfo.kindId);
        // Hides all five boards so that at most one is visible. UseNewUI is reset here and set to
        // true only for type 5.
        m_preBoard.gameObject.SetActive(false);
        m_giftBoard.SetActive(false);
        m_thirdGo.SetActive(false);
        m_exchangeGo.SetActive(false);
        m_newPreGo.SetActive(false);
        NewPayManager.Instance.UseNewUI = false;
        switch (kindInfo.showType)
        {
            // showType 0 means there is nothing to show. The game is resumed and the panel
            // destroyed at once.
            case 0:
                PauseGameManager.Instance().ResumeGame();
                GameObject.DestroyImmediate(this.gameObject);
                break;
            case 1:
                // When PushManager's ShowType is 0 or less, type 1 shows the plain image.
                // Otherwise it shows the third-party board with three price buttons.
                if (PushManager.Instance.ShowType <= 0)
                    CreateSingleModel(kindInfo);
                else
                    ShowThird(kindInfo);
                break;
            case 2:
                ShowGift(kindInfo);
                break;
            case 3://新练习兑换
                ShowExchange(kindInfo);
                break;
            case 4://新手礼包,点金兑换,荣誉兑换
                // Type 4 takes its data from the honor shop by goods ID. ShowFour then sets
                // m_kindInfo from that data.
                HonorGoods data = HonorShopManager.Instance.GetDataByGoodsID(kindInfo.kindId);
                ShowFour(data);
                break;
            case 5:
                NewPayManager.Instance.UseNewUI = true;
                ShowNewPreBoard(kindInfo);
                break;
        }
    }
    /// <summary>
    /// For the four exchange kinds, the kind's prices are replaced with the prices of the kind that
    /// GetOppsiteID returns. Every other kind is returned as BuyManager stores it.
    /// </summary>
    BuyManager.KindsInfo GetOppsiteInfo(BuyManager.EN_KindType payID)
    {
        BuyManager.KindsInfo info;
        info = new BuyManager.KindsInfo();
        BuyManager.EN_KindType reKind = BuyManager.EN_KindType.e_Null;
        BuyManager.KindsInfo backInfo;
        backInfo = new BuyManager.KindsInfo();
        switch (payID)
        {
            case BuyManager.EN_KindType.e_GunExchange://枪兑换
                List<int> payList = new List<int>();
                // Each of the three weapon slots adds its candidate ID only when the slot has a
                // gun, that gun is at 6 stars or fewer, and GetSameGun returns 0 or less for the
                // paired ID.
                if (PlayerDataManager.GetInstance().m_weaponData[0].gunData != null && 
                    PlayerDataManager.GetInstance().m_weaponData[0].gunData.WeaponStar <= 6 &&
                    GunDataManager.Instance.GetSameGun(1106) <= 0)
                {
                    payList.Add(112);
                }
                if (PlayerDataManager.GetInstance().m_weaponData[1].gunData != null && 
                    PlayerDataManager.GetInstance().m_weaponData[1].gunData.WeaponStar <= 6 &&
                    GunDataManager.Instance.GetSameGun(1208) <= 0)
                {
                    payList.Add(113);
                }
                if (PlayerDataManager.GetInstance().m_weaponData[2].gunData != null && 
                    PlayerDataManager.GetInstance().m_weaponData[2].gunData.WeaponStar <= 6 &&
                    GunDataManager.Instance.GetSameGun(1307) <= 0)
                {
                    payList.Add(114);
                }
                if (payList.Count > 0)
                {
                    // Random.Range with int bounds excludes the upper bound. Example: when slots 0
                    // and 2 qualify, payList is {112, 114}, the index is 0 or 1, and each is
                    // picked about half the time.
                    int ranIndex = UnityEngine.Random.Range(0, payList.Count);
                    info = BuyManager.GetInstance().GetKindsById((BuyManager.EN_KindType)payList[ranIndex]);
                    reKind = BuyManager.GetInstance().GetOppsiteID(info.kindId);
                    backInfo = BuyManager.GetInstance().GetKindsById(reKind);
                    info.goodPrice = backInfo.goodPrice;
                    info.wechatPrice = backInfo.wechatPrice;
                    info.alipayPrice = backInfo.alipayPrice;
                }
                else
                {
                    // When no slot qualifies, the result becomes e_Null with showType 0, which
                    // makes ShowUI destroy the panel.
                    info.kindId = BuyManager.EN_KindType.e_Null;
                    info.showType = 0;
                }
                break;
            case BuyManager.EN_KindType.e_LQExchange:
                info = BuyManager.GetInstance().GetKindsById(BuyManager.EN_KindType.e_LQExchange);
                reKind = BuyManager.GetInstance().GetOppsiteID(info.kindId);
                backInfo = BuyManager.GetInstance().GetKindsById(reKind);
                info.goodPrice = backInfo.goodPrice;
                info.wechatPrice = backInfo.wechatPrice;
                info.alipayPrice = backInfo.alipayPrice;
                break;
            case BuyManager.EN_KindType.e_GSExchange:
                info = BuyManager.GetInstance().GetKindsById(BuyManager.EN_KindType.e_GSExchange);
                reKind = BuyManager.GetInstance().GetOppsiteID(info.kindId);
                backInfo = BuyManager.GetInstance().GetKindsById(reKind);
                info.goodPrice = backInfo.goodPrice;
                info.wechatPrice = backInfo.wechatPrice;
                info.alipayPrice = backInfo.alipayPrice;
                break;
            case BuyManager.EN_KindType.e_FQExchange:
                info = BuyManager.GetInstance().GetKindsById(BuyManager.EN_KindType.e_FQExchange);
                reKind = BuyManager.GetInstance().GetOppsiteID(info.kindId);
                backInfo = BuyManager.GetInstance().GetKindsById(reKind);
                info.goodPrice = backInfo.goodPrice;
                info.wechatPrice = backInfo.wechatPrice;
                info.alipayPrice = backInfo.alipayPrice;
                break;
            default:
                info = BuyManager.GetInstance().GetKindsById(payID);
                break;
        }
        return info;
    }
    /// <summary>
    /// 购买商品
    /// </summary>
    /// <param name="payment"></param>
    void BuyGoods(EN_PAYMENT payment)
    {
        // Branches on the currency unit. A unit matching none of the three branches buys nothing
        // and only plays the click sound.
        if (m_kindInfo.goodUnit == GameDefine.EN_UnitType.UnitRMB)//现金购买
        {
            // The position ID is computed at purchase time from the current POP_PLACE. POP_PLACE
            // and the shortage flag are then reset for the next pop-up.
            string posID = PresentModel.GetPosID(m_kindInfo);
            BuyManager.GetInstance().ShopBuy(m_kindInfo.kindId, posID, payment);
            DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_WHERE;
            m_isDeficiency = false;
        }
        else if (m_kindInfo.goodUnit == GameDefine.EN_UnitType.UnitDiamond)//钻石购买
        {
            // The price goes through float to int, which truncates. A price of 12.7 would cost 12
            // diamonds.
            ObscuredInt consume = (int)(float)m_kindInfo.goodPrice;
            // The negated cost is passed to DiamondsChange, whose boolean result decides the
            // branch. On success the use is reported, listeners are told that player data changed,
            // the panel closes and the item is granted with source ITEM_SHOP.
            if (PlayerDataManager.GetInstance().DiamondsChange(-(int)consume))
            {
                DataReportManager.instance.useDiamond((BuyManager.EN_KindType)m_kindInfo.kindId, (int)consume, (int)PlayerDataManager.GetInstance().Diamonds);
                vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
                PopUiManager.GetInstance().RemovePopUI(gameObject);
                BuyManager.GetInstance().AddObject((BuyManager.EN_KindType)m_kindInfo.kindId, DataReportManager.EN_ITEMSOURCE.ITEM_SHOP);
            }
            else
            {
                // On a shortage, the static flag and POP_PLACE are set before the diamond gift
                // opens with the needed amount. The flag stays set until GetPosID consumes it or a
                // close or cash purchase clears it.
                m_isDeficiency = true;
                DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_DIALOGOPEN;
                float needDiamond = (int)consume;
                PopUiManager.GetInstance().ShowDiamondGift(needDiamond);
                PopUiManager.GetInstance().RemovePopUI(gameObject);
            }
        }
        else if (m_kindInfo.goodUnit == GameDefine.EN_UnitType.UnitHonor)
        {
            // Honor purchases go to the server instead of changing currency locally.
            CurrencyPay();
        }
        AudioMusicManager.PlayEffectByID("UI_button");
    }
    /// <summary>
    /// 预加载界面
    /// </summary>
    /// <param name="kindInfo"></param>
    void CreateSingleModel(BuyManager.KindsInfo kindInfo)
    {
        // m_kindInfo must be set before any buy button is pressed, because BuyGoods reads only
        // this field. The same holds for every Show method.
        m_kindInfo = kindInfo;
        m_preBoard.gameObject.SetActive(true);
        m_preBoard.sprite = IconManager.Instance.GetSpriteByImgName(m_kindInfo.preName);
        m_preBoard.SetNativeSize();
    }
    void ShowNewPreBoard(BuyManager.KindsInfo kindInfo)
    {
        m_kindInfo = kindInfo;
        m_newPreGo.SetActive(true);
        // Derives the sprite name by replacing every "presentUI" (case-sensitive) with
        // "NewPresentUI". For example, "presentUI_3" becomes "NewPresentUI_3"; a name without that
        // text is used unchanged.
        string sName = m_kindInfo.preName.Replace("presentUI", "NewPresentUI");
        m_newPreBoard.sprite = IconManager.Instance.GetSpriteByImgName(sName);
        m_newPreBoard.SetNativeSize();
    }
    /// <summary>
    /// 新练习兑换
    /// </summary>
    /// <param name="kindInfo"></param>
    void ShowExchange(BuyManager.KindsInfo kindInfo)
    {
        m_kindInfo = kindInfo;
        m_exchangeGo.SetActive(true);
        m_exchangeIconImage.sprite = IconManager.Instance.GetSpriteByImgName(m_kindInfo.preName);
        m_exchangeIconImage.SetNativeSize();
        // The price text is the raw price followed by the yuan sign. For example, a price of 6
        // reads "6元".
        m_exchangePriceText.text = m_kindInfo.goodPrice + "元";
    }
    /// <summary>
    /// 显示礼包
    /// </summary>
    /// <param name="kindInfo"></param>
    void ShowGift(BuyManager.KindsInfo kindInfo)
    {
        m_kindInfo = kindInfo;
        m_giftBoard.SetActive(true);
        m_titleText.text = m_kindInfo.decribe;
        // Creates one clone per entry in objList. The template is hidden first so it does not show
        // up as an extra item. Clones are not cleared, so this assumes one call per panel.
        int count = m_kindInfo.objList.Count;
        m_itemPrefab.gameObject.SetActive(false);
        m_desText.text = m_kindInfo.goodDes;
        GameObject go = null;
        for (int i = 0; i < count; i++)
        {
            go = (GameObject)GameObject.Instantiate(m_itemPrefab.gameObject);
            go.SetActive(true);
            // SetParent keeps world position by default, so the local position, rotation and scale
            // are reset right after to sit the clone at the layout's origin.
            go.transform.SetParent(m_grid.transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.GetComponent<AwardItem>().UpdateUI(m_kindInfo.objList[i]);
        }
    }
    /// <summary>
    /// 显示三方界面
    /// </summary>
    /// <param name="kindInfo"></param>
    void ShowThird(BuyManager.KindsInfo kindInfo)
    {
        m_kindInfo = kindInfo;
        m_thirdGo.SetActive(true);
        thirdIconImage.sprite = IconManager.Instance.GetSpriteByImgName(m_kindInfo.preName);
        thirdIconImage.SetNativeSize();
        // Each channel shows its own price field. These are the prices GetOppsiteInfo may have
        // replaced for exchange kinds.
        thirdSmsText.text = m_kindInfo.goodPrice.ToString() + "元";
        thirdAlipayText.text = m_kindInfo.alipayPrice.ToString() + "元";
        thirdWechatText.text = m_kindInfo.wechatPrice.ToString() + "元";
    }
    /// <summary>
    /// 新手礼包,荣誉兑换,点金兑换
    /// </summary>
    /// <param name="goodsData"></param>
    void ShowFour(HonorGoods goodsData)
    {
        // Stores the honor goods data, which CurrencyPay reads for cur_buy_num and OnCurrencyPay
        // updates. This method turns on no board itself.
        m_goodsData = goodsData;
        m_preBoard.gameObject.SetActive(false);
        m_giftBoard.SetActive(false);
        m_thirdGo.SetActive(false);
        m_kindInfo = BuyManager.GetInstance().GetKindsById((BuyManager.EN_KindType)m_goodsData.GoodsID);
    }
    void CurrencyPay()
    {
        // A local check against the current honor balance. The server can still refuse, and status
        // 3 in OnCurrencyPay covers that case.
        if ((float)CurrencyManager.Instance.Honor >= (float)m_kindInfo.goodPrice)
        {
            uint cmd = 100014u;
            pvp.GameCurrencyBuyPackgeReq req = new pvp.GameCurrencyBuyPackgeReq();
            req.packge_info = new pvp.PackgeInfo();
            // The kind enum and the unit enum each go through int before uint to fill the
            // request's unsigned fields.
            req.packge_info.packge_ID = (uint)(int)m_kindInfo.kindId;
            req.packge_info.packge_num = 1;
            req.packge_info.cur_buy_num = m_goodsData.CurBuyNumber;
            req.packge_info.money_type = (uint)(int)m_kindInfo.goodUnit;
            // The reply arrives asynchronously in OnCurrencyPay. Nothing changes locally until
            // then.
            HttpUtility.Instance.HttpRequest(00003, false, true, cmd, req, OnCurrencyPay);
        }
        else
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "荣誉币不足", false, 0);
        }
    }

    void OnCurrencyPay(uint cmd, byte[] content)
    {
        // A reply that fails to decode leaves all state untouched.
        pvp.GameCurrencyBuyPackgeRes res = Network.PackCodec.Deserialize<pvp.GameCurrencyBuyPackgeRes>(content);
        if (res != null)
        {
            switch (res.status)
            {
                case 0://购买成功
                    // Takes the server's purchase count so the next request carries the current
                    // number.
                    m_goodsData.CurBuyNumber = res.goods_info.cur_buy_num;
                    // Adds the difference between the server balance and the local one. For
                    // example, with 500 local and 300 remaining, AddHonor receives -200, which
                    // brings the local balance to the server's value.
                    CurrencyManager.Instance.AddHonor((float)res.remained_money - (float)CurrencyManager.Instance.Honor, 5);
                    DataReportManager.instance.CostHonorBuy(m_goodsData.Name);
                    if (m_goodsData.GoodsType == 1)
                    {
                        // Gun goods (GoodsType 1) get an extra purchase report on top of the honor
                        // cost report.
                        DataReportManager.instance.BuyGun(m_goodsData.Name, 5);
                    }
                    // Grants the item with source ITEM_DIALOGOPEN. This path does not close the
                    // panel.
                    BuyManager.GetInstance().AddObject(m_kindInfo.kindId, DataReportManager.EN_ITEMSOURCE.ITEM_DIALOGOPEN);
                    break;
                case 1://失败
                    PopUiManager.GetInstance().ShowNetError(res == null ? -2 : res.status);
                    break;
                case 2://达到购买上限
                    // Status 2 means the purchase limit was reached. Status codes not handled here
                    // produce no feedback.
                    PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "已经超出购买上限", false, 0);
                    break;
                case 3:
                    PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "荣誉币不足", false, 0);
                    break;
            }
        }
        else
        {
            return;
        }
    }
    #endregion
}
