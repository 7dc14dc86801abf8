/*
 * Drives one shop entry's UI. Awake caches the child widgets by hierarchy path. CreateGood fills
 * them from a ShopManager.GoodInfor, plus the kind record, store data and save record for its
 * kindsId. Because CreateGood first resets visibility with ForSell and then each later block
 * switches widgets for its own case, later blocks override earlier ones. A tap then goes through
 * BuyGood to ShopBuy, which sends RMB-priced kinds to the SDK path; other kinds are bought through
 * BuyManager when affordable, or open a top-up popup. ShopBuy and SpecialProccess read
 * curKindInfo, so CreateGood must run before any purchase.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GoodModel : MonoBehaviour
{
    /// <summary>
    /// Number of star icons looked up in Awake as starPanel/z_star1 to z_star8, and the loop bound
    /// when showing star levels. It must match the star children in the prefab, or Find returns
    /// null and .gameObject throws.
    /// </summary>
    int m_starmax = 8;//总共星数

    Button m_goodBtn;

    Image m_bgImage;
    Text m_goodName;
    Text m_typeName;
    Image m_goodIcon;
    Image m_money;
    Text m_moneyNum;
    Image m_xiexian;
    Text m_vipMoneyNum;
    Button m_buy;
    Button m_buyText;
    Image m_haveImg;
    Text m_haveText;

    Image m_lvImg;
    Text m_lvText;

    Image m_discountImg;
    Text m_discountText;

    GameObject m_starPanel;
    GameObject m_songboard;
    Text m_songNum;
    GameObject m_buyNum;
    GameObject m_nosell;
    GameObject m_nosellGold;
    Text m_nosellText;
    GameObject m_double;
    GameObject m_maxFireGo;
    Text m_maxFireText;
    List<GameObject> objectList;

    Text m_presentDesText;
    GameObject m_newsGo;
    GameObject m_hotGo;
    GameObject m_returnGo;
    GameObject m_limitGo;
    GameObject m_weixinGo;
    GameObject m_diamond7700;
    GameObject m_gold770000;
    GameObject m_buyLimitGo;
    Text m_buyLimitText;
    GameObject m_sellOutGo;

    /// <summary>
    /// Public so the owning shop can read it. CreateGood overwrites its goodName and goodTag from
    /// store data when present, and goodHaveNum from BuyManager's ownership check.
    /// </summary>
    public ShopManager.GoodInfor m_goodInfo;
    /// <summary>
    /// Kind record found in CreateGood; it supplies unit, price, buy limit and objList. It stays
    /// null until CreateGood has run, and ShopBuy and SpecialProccess depend on it.
    /// </summary>
    BuyManager.KindsInfo curKindInfo;

    public int m_sortId;

    /// <summary>
    /// Indexed by the integer value of curKindInfo.goodUnit, so the inspector order must follow the
    /// EN_UnitType order.
    /// </summary>
    [SerializeField]
    Sprite[] m_spriteUnit;

    /// <summary>
    /// Indexed by goodId - 1 for gold and diamond goods, so goodId 1 uses element 0; a goodId of 0
    /// or past the array length throws.
    /// </summary>
    [SerializeField]
    Sprite[] m_spriteBuyNum;

    //上次充值优惠
    List<int> m_actPayPoint;
    /// <summary>
    /// Parallel to m_actPayPoint: entry i is the rebate factor for the kind whose id is
    /// m_actPayPoint[i].
    /// </summary>
    List<float> m_rebates;

    /// <summary>
    /// Loaded once in Awake and instantiated again on each icon tap in ShowGoodDescribe.
    /// </summary>
    GameObject weaponBoardPrefab;

    string[] m_jinsong = new string[] { "1888", "8888", "18888", "28888", "8", "60", "375", "1000" };
    /// <summary>
    /// Every lookup here uses a fixed child path, so renaming a child in the prefab makes Find
    /// return null and the following call throw.
    /// </summary>
    void Awake()
    {
        m_goodBtn = transform.Find("goodIcon").GetComponent<Button>();
        // Taps only reach ShowGoodDescribe while m_goodBtn.enabled is true. ForSell turns it off,
        // and CreateGood turns it back on only for weapon and cheap goods.
        m_goodBtn.onClick.AddListener(ShowGoodDescribe);

        m_bgImage = GetComponent<Image>();
        m_buyLimitGo = transform.Find("buyLimit").gameObject;
        m_sellOutGo = transform.Find("sellout").gameObject;
        m_buyLimitText = transform.Find("buyLimit/Text").GetComponent<Text>();

        m_goodName = transform.Find("goodName").GetComponent<Text>();
        m_typeName = transform.Find("typeName").GetComponent<Text>();
        m_goodIcon = transform.Find("goodIcon").GetComponent<Image>();
        m_money = transform.Find("money").GetComponent<Image>();

        m_moneyNum = transform.Find("moneyNum").GetComponent<Text>();
        m_xiexian = transform.Find("moneyNum/Image").GetComponent<Image>();
        m_vipMoneyNum = transform.Find("vipmoneyNum").GetComponent<Text>();

        m_buy = transform.Find("buy").GetComponent<Button>();

        m_buyText = transform.Find("buy/text").GetComponent<Button>();

        m_haveImg = transform.Find("haveImg").GetComponent<Image>();
        m_haveText = m_haveImg.transform.Find("haveText").GetComponent<Text>();

        m_lvImg = transform.Find("lvImg").GetComponent<Image>();
        m_lvText = m_lvImg.transform.Find("lvText").GetComponent<Text>();

        m_discountImg = transform.Find("discount").GetComponent<Image>();
        m_discountText = m_discountImg.transform.Find("discountText").GetComponent<Text>();

        m_songboard = transform.Find("songboard").gameObject;
        m_songNum = transform.Find("songboard/songnum").GetComponent<Text>();

        m_buyNum = transform.Find("buyName").gameObject;
        m_nosell = transform.Find("nosell").gameObject;
        m_nosellGold = transform.Find("nosellGold").gameObject;
        m_nosellText = transform.Find("nosellText").GetComponent<Text>();
        m_presentDesText = transform.Find("DesText").GetComponent<Text>();

        // Both no-sell markers start hidden; only NotForSell and its weapon branch in CreateGood
        // show them.
        m_nosellGold.SetActive(false);
        m_nosell.SetActive(false);

        m_double = transform.Find("double").gameObject;

        m_starPanel = transform.Find("starPanel").gameObject;

        m_maxFireGo = transform.Find("maxFire").gameObject;
        m_maxFireText = transform.Find("maxFire/maxFireText").GetComponent<Text>();
        m_newsGo = transform.Find("news").gameObject;
        m_hotGo = transform.Find("hot").gameObject;
        m_limitGo = transform.Find("limit").gameObject;
        m_returnGo = transform.Find("return").gameObject;
        m_weixinGo = transform.Find("weixin").gameObject;
        m_diamond7700 = transform.Find("diamond7700").gameObject;
        m_gold770000 = transform.Find("gold770000").gameObject;


        objectList = new List<GameObject>();
        // Counts from 1 because the star children are numbered from 1, so objectList[0] holds
        // z_star1.
        for (int i = 1; i <= m_starmax; i++)
        {
            GameObject gameObject = transform.Find("starPanel/z_star" + i).gameObject;
            objectList.Add(gameObject);
        }
        weaponBoardPrefab = Resources.Load("common/WeaponDesBoard") as GameObject;
    }

    /// <summary>
    /// Weapons open a board filled by dataID. Cheap goods open one only when Description is not
    /// "-1", and other types do nothing. Each tap instantiates a new board.
    /// </summary>
    void ShowGoodDescribe()
    {
        if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodWeapen)
        {
            GameObject go = Instantiate(weaponBoardPrefab) as GameObject;
            UIWeaponDesBoard board = go.GetComponentInChildren<UIWeaponDesBoard>();
            board.Refresh(m_goodInfo.dataID);
        }
        else if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodCheap)
        {
            if (!m_goodInfo.Description.Equals("-1"))
            {
                GameObject go = Instantiate(weaponBoardPrefab) as GameObject;
                UIWeaponDesBoard board = go.GetComponentInChildren<UIWeaponDesBoard>();
                board.RefreshDes(m_goodInfo.Description);
            }
        }
    }

    /// <summary>
    /// Baseline state for a sellable good. CreateGood calls it first so that markers, limits and
    /// texts left by a previous fill of this cell are cleared before the good-specific blocks run.
    /// </summary>
    public void ForSell()
    {

        m_money.gameObject.SetActive(true);
        m_moneyNum.gameObject.SetActive(true);
        m_vipMoneyNum.gameObject.SetActive(true);

        m_buy.gameObject.SetActive(true);

        m_haveImg.gameObject.SetActive(true);

        m_lvImg.gameObject.SetActive(true);
        m_lvText.gameObject.SetActive(true);

        m_discountImg.gameObject.SetActive(true);

        m_songboard.SetActive(true);
        m_buyNum.gameObject.SetActive(true);

        m_starPanel.SetActive(true);

        m_nosell.SetActive(false);
        m_nosellGold.SetActive(false);

        m_nosellText.gameObject.SetActive(false);
        m_double.SetActive(false);
        m_maxFireText.gameObject.SetActive(false);
        m_maxFireGo.gameObject.SetActive(false);
        m_presentDesText.gameObject.SetActive(false);
        m_buyLimitGo.SetActive(false);
        m_sellOutGo.SetActive(false);
        m_goodBtn.enabled = false;
    }
    /// <summary>
    /// Hides price and buy widgets and shows the no-sell marker and text. It leaves the tag badges
    /// and star panel alone, so the caller hides the tags itself.
    /// </summary>
    public void NotForSell()
    {
        m_money.gameObject.SetActive(false);

        m_moneyNum.gameObject.SetActive(false);
        m_vipMoneyNum.gameObject.SetActive(false);

        m_buy.gameObject.SetActive(false);

        m_haveImg.gameObject.SetActive(false);

        m_lvImg.gameObject.SetActive(false);
        m_lvText.gameObject.SetActive(false);

        m_discountImg.gameObject.SetActive(false);

        m_songboard.SetActive(false);
        m_buyNum.gameObject.SetActive(false);

        m_double.SetActive(false);

        m_nosell.SetActive(true);

        m_nosellText.gameObject.SetActive(true);
    }

    public void CreateGood(ShopManager.GoodInfor goodInfor)
    {


        m_goodInfo = goodInfor;
        curKindInfo = BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId);
        
      // Read only in the lease branch, to compute how many purchases are left.
      SGood sGood=  SaveManager.Instance.LoadSGoodById((int)m_goodInfo.kindsId);

        HStoreData storeData = BuyManager.GetInstance().GetHStoreData(m_goodInfo.kindsId);

        // Store data, when found, overrides the name and tag that came with goodInfor.
        if (storeData != null)
        {
            m_goodInfo.goodName = storeData.KindName;
            m_goodInfo.goodTag = storeData.GoodTag;
        }


        m_bgImage.sprite = IconManager.Instance.GetSpriteByImgName(m_goodInfo.goodBgName);

        ForSell();
        // Tags 1 to 4 each show exactly one badge; any other tag value shows none.
        m_limitGo.SetActive(m_goodInfo.goodTag == 1);
        m_hotGo.SetActive(m_goodInfo.goodTag == 2);
        m_returnGo.SetActive(m_goodInfo.goodTag == 3);
        m_newsGo.SetActive(m_goodInfo.goodTag == 4);

        m_discountImg.gameObject.SetActive(false);
        m_discountText.gameObject.SetActive(false);
        // Only the first open rebate activity is checked. The label is objectNum of the first
        // object times the rebate, rounded half up by adding 0.5 before truncating. For example,
        // 250 * 0.15 = 37.5, plus 0.5 gives 38.
        if (UDActMgr.Instance.m_openRebateList.Count > 0)
        {
            m_actPayPoint = UDActMgr.Instance.m_openRebateList[0].m_payPoints;
            m_rebates = UDActMgr.Instance.m_openRebateList[0].m_rebates;
            for (int i = 0; i < m_actPayPoint.Count; i++)
            {
                // If kindsId appears at several pay points, the text from the last match is the
                // one kept.
                if ((int)m_goodInfo.kindsId == m_actPayPoint[i])
                {
                    m_discountImg.gameObject.SetActive(true);
                    m_discountText.gameObject.SetActive(true);
                    m_discountText.text = (int)((int)curKindInfo.objList[0].objectNum * m_rebates[i] + 0.5f) + "钻";
                }
            }
        }

        // Gives the buy object the same name that BuyGood sends in its guide event for this kind.
        if (m_goodInfo.kindsId == BuyManager.EN_KindType.e_AWP)
        {
            m_buy.gameObject.name = "AWP_Buy_Icon";
        }

        m_goodName.text = m_goodInfo.goodName;

        // A typeName of "-1" means no prefix. Otherwise the type is joined in front of the name
        // with a space. The separate type label ends up empty in both cases.
        if (m_goodInfo.typeName.Equals("-1"))
        {
            m_typeName.text = string.Empty;
        }
        else
        {
            m_typeName.text = string.Empty;
            m_goodName.text = m_goodInfo.typeName + " " + m_goodInfo.goodName;
        }

        m_goodIcon.sprite = IconManager.Instance.GetSpriteByImgName(m_goodInfo.goodIcon);
        m_goodIcon.SetNativeSize();

        // With UnitNull the money icon keeps whatever sprite it already had.
        if (curKindInfo.goodUnit != GameDefine.EN_UnitType.UnitNull)
        {
            m_money.sprite = m_spriteUnit[(int)curKindInfo.goodUnit];
            m_money.SetNativeSize();
        }
        // Default price display shows the kind price alone, with the strike line and second price
        // hidden. The present, cheap, weapon and lease blocks below replace this.
        m_moneyNum.text = curKindInfo.goodPrice.ToString();
        m_xiexian.gameObject.SetActive(false);
        m_vipMoneyNum.gameObject.SetActive(false);

        m_weixinGo.SetActive(m_goodInfo.goodType == GameDefine.EN_GoodType.GoodCheap);
        m_gold770000.SetActive(m_goodInfo.goodType == GameDefine.EN_GoodType.GoodCheap);
        m_diamond7700.SetActive(m_goodInfo.goodType == GameDefine.EN_GoodType.GoodCheap);

        // Among cheap goods, the super diamond kind keeps only the diamond badge and the super
        // gold kind keeps only the gold badge. Other cheap kinds keep neither, while the weixin
        // badge stays on for all cheap goods.
        if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodCheap)
        {
            if (m_goodInfo.kindsId == BuyManager.EN_KindType.e_SuperDiamond)
            {
                m_gold770000.SetActive(false);
            }
            else if (m_goodInfo.kindsId == BuyManager.EN_KindType.e_SuperGold)
            {
                m_diamond7700.SetActive(false);
            }
            else
            {
                m_gold770000.SetActive(false);
                m_diamond7700.SetActive(false);
            }
        }

        // Present and cheap goods show the info's price string as the main price and the kind
        // price as the second price, with the strike line visible.
        if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodPresent || m_goodInfo.goodType == GameDefine.EN_GoodType.GoodCheap)
        {
            m_moneyNum.text = m_goodInfo.price;
            m_vipMoneyNum.text = curKindInfo.goodPrice.ToString();
            m_xiexian.gameObject.SetActive(true);
            m_vipMoneyNum.gameObject.SetActive(true);
            m_presentDesText.text = m_goodInfo.goodDescribe;
            m_presentDesText.gameObject.SetActive(true);
        }

        // Weapons with store data show Price and SalePrice in the two price fields instead.
        if (storeData != null&&m_goodInfo.goodType== GameDefine.EN_GoodType.GoodWeapen)
        {
            m_moneyNum.text = (storeData.Price).ToString();
            m_vipMoneyNum.text = (storeData.SalePrice).ToString();
            m_xiexian.gameObject.SetActive(true);
            m_vipMoneyNum.gameObject.SetActive(true);
        }

        if (m_goodInfo.goodLv <= 0 || m_goodInfo.goodType != GameDefine.EN_GoodType.GoodWeapen)
        {
            m_lvImg.gameObject.SetActive(false);
        }
        else
        {
            m_lvImg.gameObject.SetActive(false);
            m_lvText.text = string.Format("{0}{1}", "Lv", m_goodInfo.goodLv);
        }

        // The double badge follows CheckFirstBuyDiamond on every fill, so it disappears once that
        // check turns false.
        if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodDiamond)
        {

            if (SaveManager.Instance.CheckFirstBuyDiamond())
            {
                m_double.SetActive(true);
            }
            else
            {
                m_double.SetActive(false);
            }

        }
        // Gold and diamond goods pick the buy-number sprite by goodId; all other types hide that
        // image.
        if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodGold || m_goodInfo.goodType == GameDefine.EN_GoodType.GoodDiamond)
        {
            m_songboard.SetActive(false);
            m_buyNum.GetComponent<Image>().sprite = m_spriteBuyNum[m_goodInfo.goodId - 1];
        }
        else
        {
            m_songboard.SetActive(false);
            m_buyNum.SetActive(false);
        }

        string str;
        // For lease goods, the star count is read from the id_star column of the items table and
        // parsed from the text after the first '_'. A value without '_' or without a number there
        // throws. Remaining purchases equal buyLimit minus the saved count: a limit of 5 with 2
        // bought shows 3.
        if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodLease)
        {
            m_starPanel.SetActive(true);
            CSVReader instance = items.Instance();
            GameDefine.ObjectInfo objectInfo = curKindInfo.objList[0];
            str = instance.getById(objectInfo.objectId.ToString(), "id_star");
            int starNum = int.Parse(str.Split('_')[1]);
            // Every star is switched on and those at index starNum and above are switched off
            // again, so a count of 3 leaves z_star1 to z_star3 visible.
            for (int i = 0; i < m_starmax; i++)
            {
                objectList[i].SetActive(true);
                if (i >= starNum)
                {
                    objectList[i].SetActive(false);
                }
            }

            m_maxFireGo.gameObject.SetActive(true);
            m_maxFireText.gameObject.SetActive(true);
            m_maxFireText.text = "每次使用消耗1张";

            m_buyLimitGo.SetActive(true);
            m_buyLimitText.text = "剩余购买次数:" + ((int)curKindInfo.buyLimit - sGood.m_count);
            m_moneyNum.text = m_goodInfo.price;
            m_vipMoneyNum.text = curKindInfo.goodPrice.ToString();
            m_xiexian.gameObject.SetActive(true);
            m_vipMoneyNum.gameObject.SetActive(true);


        }
        // For an owned good, the purchase controls and badges are hidden and the owned marker is
        // shown. Lease goods show the sold-out marker instead of the owned marker.
        m_goodInfo.goodHaveNum = BuyManager.GetInstance().IsHavedByKindId(m_goodInfo.kindsId);
        if (m_goodInfo.goodHaveNum)
        {
            m_haveText.text = string.Format("{0}", "已拥有");
            m_buy.gameObject.SetActive(false);
            m_newsGo.SetActive(false);
            m_limitGo.SetActive(false);
            m_hotGo.SetActive(false);
            m_returnGo.SetActive(false);
            m_haveImg.gameObject.SetActive(true);

            m_money.gameObject.SetActive(false);
            m_xiexian.gameObject.SetActive(false);
            m_moneyNum.gameObject.SetActive(false);
            m_vipMoneyNum.gameObject.SetActive(false);
            m_weixinGo.SetActive(false);
            if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodLease)
            {
                m_sellOutGo.SetActive(true);
                m_haveImg.gameObject.SetActive(false);
                m_buyLimitGo.SetActive(false);
            }

        }
        else
        {
            // Re-enables both buy buttons, since a cell can be refilled after showing another
            // good.
            m_buy.interactable = true;
            m_buyText.interactable = true;
            m_haveImg.gameObject.SetActive(false);
        }


        // The weapon block runs after the ownership block, so its visibility choices win. It
        // enables the icon tap and takes the star level from WeaponDataManager, using dataID
        // parsed as an int.
        if (m_goodInfo.goodType != GameDefine.EN_GoodType.GoodWeapen)
        {
            m_starPanel.SetActive(false);
        }
        else
        {
            m_goodBtn.enabled = true;
            int weaponStarLevel = WeaponDataManager.instance.getWeaponStarLevel(int.Parse(m_goodInfo.dataID));
            for (int i = 0; i < m_starmax; i++)
            {
                objectList[i].SetActive(true);
                if (i >= weaponStarLevel)
                {
                    objectList[i].SetActive(false);
                }
            }


            m_maxFireGo.gameObject.SetActive(true);
            m_maxFireText.gameObject.SetActive(true);
            m_maxFireText.text = m_goodInfo.maxFire;

            // When the gun is not yet owned and its shop row has sell_icon 1, the cell switches to
            // not-for-sale, with the gold marker for star level 6 or more. When the gun is owned,
            // the cell shows the owned display.
            if (WeaponDataManager.instance.IsNoHaveGunById(int.Parse(m_goodInfo.dataID)))
            {
                if (shop.Instance().getIntById(m_goodInfo.goodId.ToString(), "sell_icon") == 1)
                {
                    NotForSell();
                    if (weaponStarLevel >= 6)
                    {
                        m_nosell.SetActive(false);
                        m_nosellGold.SetActive(true);
                    }

                    m_newsGo.SetActive(false);
                    m_limitGo.SetActive(false);
                    m_hotGo.SetActive(false);
                    m_returnGo.SetActive(false);
                    // The no-sell text comes from the sell_describe column of the same shop row
                    // that set sell_icon.
                    m_nosellText.text = shop.Instance().getById(m_goodInfo.goodId.ToString(), "sell_describe");

                }
            }
            else
            {
                m_haveText.text = string.Format("{0}", "已拥有");
                m_buy.gameObject.SetActive(false);
                m_haveImg.gameObject.SetActive(true);
                m_money.gameObject.SetActive(false);
                m_moneyNum.gameObject.SetActive(false);
                m_buy.gameObject.SetActive(false);
                m_newsGo.SetActive(false);
                m_limitGo.SetActive(false);
                m_hotGo.SetActive(false);
                m_returnGo.SetActive(false);
            }
        }
        // Cheap goods also get the icon tap so ShowGoodDescribe can open their description board.
        if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodCheap)
        {
            m_goodBtn.enabled = true;
        }
    }

    /// <summary>
    /// Plays the click sound, reports the view with the shop as source, sends the guide event for
    /// the tagged kind, then buys the good shown.
    /// </summary>
    public void BuyGood()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
         DataReportManager.instance.POP_PLACE=DataReportManager.EN_ITEMSOURCE.ITEM_SHOP;
         DataReportManager.instance.DataEyeForView(m_goodInfo.kindsId, 1);
         if (m_goodInfo.kindsId == BuyManager.EN_KindType.e_AWP)
         {
             vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "AWP_Buy_Icon");
         }
        ShopBuy(m_goodInfo);


    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// True when the kind is priced in the RMB unit; ShopBuy then skips the balance check and goes
    /// through the SDK payment path.
    /// </summary>
    public bool IsNeedSdk()
    {
        return BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodUnit == GameDefine.EN_UnitType.UnitRMB;
    }

    /// <summary>
    /// Compares the player's balance, cast to int, against the kind price. Diamond-priced kinds use
    /// Diamonds and gold-priced kinds use GoldMoney; units without a case return false.
    /// </summary>
    bool IsCanBuy()
    {
        bool isBuy = false;

        BuyManager.KindsInfo kindsInfo = BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId);
        switch (kindsInfo.goodUnit)
        {
            case GameDefine.EN_UnitType.UnitRMB:
                isBuy = (int)PlayerDataManager.GetInstance().GoldMoney >= BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodPrice;
                break;
            case GameDefine.EN_UnitType.UnitDiamond:
                BuyManager.KindsInfo tempInfo = BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId);
                float price = tempInfo.goodPrice;
                isBuy = (int)PlayerDataManager.GetInstance().Diamonds >= price;

                break;
            case GameDefine.EN_UnitType.UnitGold:
                isBuy = (int)PlayerDataManager.GetInstance().GoldMoney >= BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodPrice;
                break;
            default:
                break;
        }

        return isBuy;
    }
    /// <summary>
    /// Replaces m_goodInfo but still charges with curKindInfo from CreateGood, so both must refer
    /// to the same kind.
    /// </summary>
    public void ShopBuy(ShopManager.GoodInfor goodInfo)
    {
        m_goodInfo = goodInfo;
        if (!IsNeedSdk())
        {
            
            if (IsCanBuy())
            {
                if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodWeapen)
                {
                    DataReportManager.instance.BuyGun(m_goodInfo.goodName, 1);
                }
                BuyManager.GetInstance().ShopBuy(m_goodInfo.kindsId, curKindInfo.goodUnit, curKindInfo.goodPrice,DataReportManager.EN_ITEMSOURCE.ITEM_SHOP);
              

            }
            else
            {
                // The shortfall flag and source are set before a popup opens. Diamond shortfalls
                // go through SpecialProccess, and all others open the gold gift.
                PresentModel.m_isDeficiency = true;
                DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_SHOP;
                if (BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodUnit == GameDefine.EN_UnitType.UnitDiamond)
                {
                    SpecialProccess();
                }
                else
                {
                    PopUiManager.GetInstance().ShowGoldGift();
                }



            }
        }
        else
        {
            BuyManager.GetInstance().ShopBuy(goodInfo.kindsId, "11", EN_PAYMENT.SDK);
        }

    }


    /// <summary>
    /// Chooses the popup for a diamond shortfall by kind. The two yellow guns show the BestGod
    /// popup only when GetSameGun returns 0 or less for both 1104 and 1204, and the FRF2/FAL pair
    /// does the same with 1103 and 1202. Every other case opens the diamond gift with the kind
    /// price.
    /// </summary>
    private void SpecialProccess()
    {
        switch (m_goodInfo.kindsId)
        {
            case BuyManager.EN_KindType.e_DRAGON:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_LQGift, true);
                break;
            case BuyManager.EN_KindType.e_Phoenix:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_FQGift, true);
                break;
            case BuyManager.EN_KindType.e_YellowAK47:
            case BuyManager.EN_KindType.e_YellowM82A1:
                if (GunDataManager.Instance.GetSameGun(1104)<=0 && GunDataManager.Instance.GetSameGun(1204)<=0)
                {
                    PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_BestGod, true);
                }
                else
                {
                    PopUiManager.GetInstance().ShowDiamondGift(curKindInfo.goodPrice);
                }
                break;
            case BuyManager.EN_KindType.e_FRF2:
            case BuyManager.EN_KindType.e_FAL:
                if (GunDataManager.Instance.GetSameGun(1103)<=0 && GunDataManager.Instance.GetSameGun(1202)<=0)
                {
                    PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_EliteGift, true);
                }
                else
                {
                    PopUiManager.GetInstance().ShowDiamondGift(curKindInfo.goodPrice);
                }
                break;
            default:
                PopUiManager.GetInstance().ShowDiamondGift(curKindInfo.goodPrice);
                break;
        }
    }
}
