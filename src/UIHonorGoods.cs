/*
 * Drives one honor-shop card: it shows a HonorGoods entry and buys it with real money or honor
 * currency. Awake caches child widgets by path; Refesh binds the goods and their pay info from
 * BuyManager, and Refresh resets the widgets through ForSell before applying badges and the weapon
 * or item layout. BuyGoods routes by currency: real-money buys ask the server (100010), start the
 * SDK payment, wait for the SDK global event, report success (100012) and redraw; honor buys check
 * the local balance, ask the server (100014) and redraw. Refesh must run before any purchase
 * because every step reads the bound data.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using ProtoBuf;
using System;
using Network;



public class UIHonorGoods :MonoBehaviour
{
    Button m_goodBtn;
    Image m_bgImage;
    Text m_goodName;
    Image m_goodIcon;
    
    Image m_money;
    Text m_moneyNum;
    Image m_xiexian;
    Text m_vipMoneyNum;

    Button m_buy;
    Button m_buyText;
    Image m_haveImg;
    Text m_haveText;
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
    /// curData and curPayInfo are set only by Refesh; every redraw and purchase step reads them.
    /// </summary>
    HonorGoods curData;

    BuyManager.KindsInfo curPayInfo;


    void  Awake ()
    {
        // Every path below must exist under this card, or Find returns null and the chained call
        // throws. goodIcon supplies both the Button and the Image.
        m_goodBtn = transform.Find("goodIcon").GetComponent<Button>();
        m_bgImage = GetComponent<Image>();
        m_buyLimitGo = transform.Find("buyLimit").gameObject;
        m_sellOutGo = transform.Find("sellout").gameObject;

        m_buyLimitText = transform.Find("buyLimit/Text").GetComponent<Text>();

        m_goodName = transform.Find("goodName").GetComponent<Text>();
        m_goodIcon = transform.Find("goodIcon").GetComponent<Image>();

        m_money = transform.Find("money").GetComponent<Image>();
        m_moneyNum = transform.Find("moneyNum").GetComponent<Text>();
        m_xiexian = transform.Find("moneyNum/Image").GetComponent<Image>();
        m_vipMoneyNum = transform.Find("vipmoneyNum").GetComponent<Text>();


        m_buy = transform.Find("buy").GetComponent<Button>();
        m_buyText = transform.Find("buy/text").GetComponent<Button>();
        m_haveImg = transform.Find("haveImg").GetComponent<Image>();
        m_haveText = m_haveImg.transform.Find("haveText").GetComponent<Text>();
        m_discountImg = transform.Find("discount").GetComponent<Image>();
        m_discountText = m_discountImg.transform.Find("discountText").GetComponent<Text>();

        m_songboard = transform.Find("songboard").gameObject;
        m_songNum = transform.Find("songboard/songnum").GetComponent<Text>();
        m_buyNum = transform.Find("buyName").gameObject;

        m_nosell = transform.Find("nosell").gameObject;
        m_nosellGold = transform.Find("nosellGold").gameObject;
        m_nosellText = transform.Find("nosellText").GetComponent<Text>();

        m_presentDesText = transform.Find("DesText").GetComponent<Text>();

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
        // Collects z_star1 to z_star6 in order, so list index i is star i+1 for SetWeaponGoods.
        for (int i = 1; i <= 6; i++)
        {
            GameObject star = transform.Find("starPanel/z_star" + i).gameObject;
            objectList.Add(star);
        }

        // The buy button and its text child start the same purchase.
        m_buy.onClick.AddListener(BuyGoods);
        m_buyText.onClick.AddListener(BuyGoods);

    }

    private void OnEnable()
    {
        // Registered only while enabled: every enabled card hears every SDK payment result and
        // filters by kind in OnSdkCallBack, and a hidden card hears none.
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE, this.OnSdkCallBack);
    }

    private void OnDisable()
    {
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Unregister(EventName.SDKPAYHANDLE, this.OnSdkCallBack);
    }

    public void Refesh(HonorGoods goods)
    {

        curData = goods;
        
        // Pay info comes from BuyManager without a server query; its unit, price, limit and reBuy
        // flag drive the rest of the card.
        curPayInfo = BuyManager.GetInstance().GetKindsByIdNoServer((BuyManager.EN_KindType)goods.GoodsID);

            // Only the real-money and honor units set the currency icon; any other unit keeps the
            // sprite already on the image.
            if (curPayInfo.goodUnit == GameDefine.EN_UnitType.UnitRMB)
            {

                m_money.sprite = IconManager.Instance.GetSpriteByImgName("z_rmb");
             

            }
            else if (curPayInfo.goodUnit == GameDefine.EN_UnitType.UnitHonor)
            {
                m_money.sprite = IconManager.Instance.GetSpriteByImgName("icon_honor");
             

            }

            m_money.SetNativeSize();
            Refresh();
    }

    private void Refresh()
    {

        //首次在荣誉商店购买了成长礼包 刷新列表之前 移除
        if (curPayInfo.kindId == BuyManager.EN_KindType.e_GrowUpGift)
        {

            // An already-bought growth gift deactivates the whole card but still runs the setup
            // below; deactivating also fires OnDisable, which drops the SDK callback.
            SGood sGood = SaveManager.Instance.LoadSGoodById((int)curPayInfo.kindId);
            if (sGood.m_count > 0)
            {
                this.gameObject.SetActive(false);
            }

        }
        // ForSell first puts every widget in its default state, so a reused card carries nothing
        // over from earlier goods; the lines after it hide what this card does not need.
        ForSell();
        m_bgImage.sprite = IconManager.Instance.GetSpriteByImgName(curData.FrameName);
        m_bgImage.SetNativeSize();

        m_goodIcon.sprite = IconManager.Instance.GetSpriteByImgName(curData.GoodsIcon);
        m_goodIcon.SetNativeSize();

        // The table value -1 marks no type label, leaving the bare name; otherwise label and name
        // are joined with a space.
        if (curData.GoodsTypeDes.Equals("-1"))
        {
            m_goodName.text = curData.Name;
        }
        else
        {
            m_goodName.text = curData.GoodsTypeDes + " " + curData.Name;
        }

        // Tags 1 to 4 each show one badge and any other tag shows none. The weapon and item
        // layouts may hide them again.
        m_limitGo.SetActive(curData.GoodsTag == 1);
        m_hotGo.SetActive(curData.GoodsTag == 2);
        m_returnGo.SetActive(curData.GoodsTag == 3);
        m_newsGo.SetActive(curData.GoodsTag == 4);
        m_weixinGo.SetActive(false);
        m_gold770000.SetActive(false);  
        m_diamond7700.SetActive(false);

        m_discountImg.gameObject.SetActive(false);


        m_songboard.SetActive(false);
        m_buyNum.gameObject.SetActive(false);

        m_xiexian.gameObject.SetActive(false);
        m_vipMoneyNum.gameObject.SetActive(false);

        m_presentDesText.gameObject.SetActive(false);

        // The price shown is the pay info's goodPrice, not the table's OriginalPrice.
        m_moneyNum.text = curPayInfo.goodPrice.ToString();

        // Types other than 1 and 2 get only the common setup above.
        switch (curData.GoodsType)
        {
            //武器
            case 1:
                SetWeaponGoods();
                break;


            //消耗品
            case 2:
                SetItemGoods();
                break;
                
        }
    }

    /// <summary>
    /// 显示武器礼包
    /// </summary>
    private void SetWeaponGoods()
    {
        // DataID is parsed as a weapon ID, so a non-numeric value throws here.
        int star = WeaponDataManager.instance.getWeaponStarLevel(int.Parse(curData.DataID));
        // Shows the first star objects and hides the rest: with star 4, indices 0 to 3 stay on and
        // 4 and 5 go off; a level of 6 or more shows all six.
        for (int i = 0; i < objectList.Count; i++)
        {
            objectList[i].SetActive(true);
            if (i >= star)
            {
                objectList[i].SetActive(false);
            }

        }

        m_maxFireGo.gameObject.SetActive(true);
        m_maxFireText.gameObject.SetActive(true);
        m_maxFireText.text = curData.MaxFire;

        bool isHave = BuyManager.GetInstance().IsHavedByKindId(curPayInfo.kindId);
        // An owned weapon swaps the buy button, badges and price for the owned marker; an unowned
        // one makes both buy buttons clickable.
        if (isHave)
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
        }
        else
        {
            m_buy.interactable = true;
            m_buyText.interactable = true;
            m_haveImg.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 显示道具礼包
    /// </summary>
    private void SetItemGoods()
    {
        m_haveImg.gameObject.SetActive(false);
        m_starPanel.SetActive(false);
        m_limitGo.SetActive(false);
        m_hotGo.SetActive(false);
        m_returnGo.SetActive(false);
        m_newsGo.SetActive(false);
        // Item goods start with the limit label on; re-buyable ones hide it again below.
        m_buyLimitGo.SetActive(true);
        m_presentDesText.gameObject.SetActive(true);
        m_presentDesText.text = curData.GoodsDes;

        //显示购买上限
        if (curPayInfo.reBuy)
        {
            m_buyLimitGo.SetActive(false);
        }
        else
        {
            // At the limit the buy button is hidden, taking its text child with it. Below it the
            // label shows what is left: a limit of 3 with 1 bought shows 2.
            if (curPayInfo.buyLimit <= curData.CurBuyNumber)//已达上限
            {
                m_buy.gameObject.SetActive(false);
                m_buyLimitText.text = "今日购买已达上限";

            }
            else
            {

                m_buyLimitText.text = string.Concat("今日可购次数:", (int)curPayInfo.buyLimit - curData.CurBuyNumber);
            }
        }
    }

    /// <summary>
    /// Restores the full for-sale layout: price, buy button and markers on; no-sale, max-fire,
    /// description, limit and sold-out widgets off; and the icon button disabled.
    /// </summary>
    public void ForSell()
    {
        m_money.gameObject.SetActive(true);
        m_moneyNum.gameObject.SetActive(true);
        m_vipMoneyNum.gameObject.SetActive(true);

        m_buy.gameObject.SetActive(true);
        m_haveImg.gameObject.SetActive(true);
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

   

    public void BuyGoods()
    {
        // Real money goes through the SDK path; every other unit, honor included, is charged as
        // in-game currency.
        GameDefine.EN_UnitType moneyUnit = curPayInfo.goodUnit;
        switch (moneyUnit)
        {
            //sdk支付
            case GameDefine.EN_UnitType.UnitRMB:
                SMSPay();
                break;

            default:
                CurrencyPay();
                break;
        }

    }


    #region//sdk充值支付
    private void SMSPay()
    {
        // Asks the server to approve a single package before any SDK payment, sending the local
        // buy count and currency type.
        uint cmd = 100010;
        pvp.RMBTryBuyPackgeReq rq = new pvp.RMBTryBuyPackgeReq();
        SGood poorGood = SaveManager.Instance.LoadSGoodById((int)curPayInfo.kindId);

        rq.packge_info = new pvp.PackgeInfo();

        rq.packge_info.packge_ID = (uint)curPayInfo.kindId;
        rq.packge_info.packge_num = 1;
        rq.packge_info.cur_buy_num = curData.CurBuyNumber;
        rq.packge_info.money_type = (uint)curPayInfo.goodUnit;


        HttpUtility.Instance.HttpRequest(RequestType.TYPE_POST, false, true, cmd, rq, OnSMSPay);
    }

    private void OnSMSPay(uint cmd, byte[] content)
    {
        pvp.RMBTryBuyPackgeRes res = PackCodec.Deserialize<pvp.RMBTryBuyPackgeRes>(content);
        if (res != null)
        {
            if (res.status == (int)pvp.Status.SUCCESS)
            {
                // Only a successful reply whose server buy count is still below the limit opens
                // the SDK payment; a non-success status shows nothing.
                if (res.cur_buy_num < (int)curPayInfo.buyLimit)
                {
                    BuyManager.GetInstance().ShopBuy(curPayInfo.kindId, "0", EN_PAYMENT.SDK);
                }
                else
                {
                    PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "已经超出购买上限", false);

                }

            }
        }
        else
        {
            // Reached only when the reply could not be read, so the code passed is always -2.
            PopUiManager.GetInstance().ShowNetError(res == null ? -2 : res.status);
        }
    }

    private void OnSdkCallBack(BuyManager.EN_KindType arg1, EN_PAYSTATE arg2)
    {
        // Every enabled card receives this event, so only a success for this card's own kind
        // continues.
        if (arg2 == EN_PAYSTATE.PAY_SUCCESS && arg1 == curPayInfo.kindId)
        {
            SMSPaySuccess();

        }
    }



    private void SMSPaySuccess()
    {
        uint cmd = 100012;
        pvp.RMBPaySuccessReq rq = new pvp.RMBPaySuccessReq();
        rq.packge_info = new pvp.PackgeInfo();
        rq.packge_info.packge_ID = (uint)curPayInfo.kindId;
        rq.packge_info.packge_num = 1;
        rq.packge_info.cur_buy_num = curData.CurBuyNumber;
        rq.packge_info.money_type = (uint)curPayInfo.goodUnit;

        rq.statistics_info = new pvp.RMBStatisticsInfo();
        // Statistics carry the platform UID, pay platform and the saved spending totals from
        // SaveManager, cast to uint.
        rq.statistics_info.etatistics_uid = FunctionSwitch.UID;
        rq.statistics_info.pay_platform_type = (string)GlobalData.PayPlatform;
        rq.statistics_info.total_money = (uint)SaveManager.Instance.LoadCostMoney();
        rq.statistics_info.cur_money = (uint)SaveManager.Instance.LoadHonorCostMoney();

        //保存本地订单
        SaveManager.Instance.SaveUnUploadOrder(rq.packge_info.packge_ID, rq.packge_info.cur_buy_num);

        // The order is saved locally before the request and deleted only after a SUCCESS reply in
        // OnSMSPaySuccess, so it stays stored when the report fails or returns another status.
        HttpUtility.Instance.HttpRequest(RequestType.TYPE_POST, false, true, cmd, rq, OnSMSPaySuccess);
    }

    private void OnSMSPaySuccess(uint cmd, byte[] content)
    {
        pvp.RMBPaySuccessRes res = PackCodec.Deserialize<pvp.RMBPaySuccessRes>(content);
        if (res != null)
        {
            if (res.status == (int)pvp.Status.SUCCESS)
            {
                // The server's buy count replaces the local one; then the goods are granted, the
                // stored order is cleared and the card redraws with the new count.
                curData.CurBuyNumber = res.packge_info.cur_buy_num;

                BuyManager.GetInstance().AddObject(curPayInfo.kindId, DataReportManager.EN_ITEMSOURCE.ITEM_HONORSHOP);
                SaveManager.Instance.DeleteLocalOrder();
                Refresh();
            }
        }
        else
        {
            // An unreadable reply shows an order error and sends MAINMENUBACK to the PVP canvas if
            // it is active, otherwise to the base menu if that is active.
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "订单异常\n\n请重新进入商店", false);
            if (MainFunc.m_PVPCanvas != null && MainFunc.m_PVPCanvas.activeInHierarchy == true)
            {
                vp_TargetEvent.Send(MainFunc.m_PVPCanvas.transform, EventName.MAINMENUBACK, vp_TargetEventOptions.DontRequireReceiver);
            }
            else if(MainFunc.m_baseMenu != null && MainFunc.m_baseMenu.activeInHierarchy)
            {
                vp_TargetEvent.Send(MainFunc.m_baseMenu.transform, EventName.MAINMENUBACK, vp_TargetEventOptions.DontRequireReceiver);
            }

        }
    }

    #endregion

    #region //货币支付
    /// <summary>
    /// 货币支付
    /// </summary>
    private void CurrencyPay()
    {
        // This is only a local balance check; the server checks again and may answer
        // HONOR_NOT_ENOUGH.
        if ((float)CurrencyManager.Instance.Honor >= (float)curPayInfo.goodPrice)
        {
            uint cmd = 100014;
            pvp.GameCurrencyBuyPackgeReq rq = new pvp.GameCurrencyBuyPackgeReq();
            rq.packge_info = new pvp.PackgeInfo();
            rq.packge_info.packge_ID = (uint)curPayInfo.kindId;
            rq.packge_info.packge_num = 1;
            rq.packge_info.cur_buy_num = curData.CurBuyNumber;
            rq.packge_info.money_type = (uint)curPayInfo.goodUnit;

            HttpUtility.Instance.HttpRequest(RequestType.TYPE_POST, false, true, cmd, rq, OnCurrencyPay);
        }
        else
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "荣誉币不足", false);

        }
    }

    private void OnCurrencyPay(uint cmd, byte[] content)
    {
        pvp.GameCurrencyBuyPackgeRes res = PackCodec.Deserialize<pvp.GameCurrencyBuyPackgeRes>(content);
        if (res != null)
        {
            // Statuses not listed below show nothing, and neither does an unreadable reply.
            switch (res.status)
            {

                case (int)pvp.Status.SUCCESS:

                    curData.CurBuyNumber = res.goods_info.cur_buy_num;
                    // Adds the difference between the server's remaining money and the local
                    // balance, so the local value ends equal to the server's: 500 held and 380
                    // remaining adds -120.
                    CurrencyManager.Instance.AddHonor((float)res.remained_money - (float)CurrencyManager.Instance.Honor, 49);
                    DataReportManager.instance.CostHonorBuy(curData.Name);
                    // Type 1 goods are weapons and are also reported as a gun purchase.
                    if (curData.GoodsType == 1)
                    {
                        DataReportManager.instance.BuyGun(curData.Name, 49);
                    }

                    BuyManager.GetInstance().AddObject(curPayInfo.kindId, DataReportManager.EN_ITEMSOURCE.ITEM_HONORSHOP);
                    Refresh();
                    break;
                case (int)pvp.Status.NET_ERROR:
                    // res is non-null here, so the code passed is always res.status.
                    PopUiManager.GetInstance().ShowNetError(res == null ? -2 : res.status);
                    break;
                case (int)pvp.Status.BUY_MORE_TANGO:
                    PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "已经超出购买上限", false);
                    break;
                case (int)pvp.Status.HONOR_NOT_ENOUGH:
                    PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "荣誉币不足", false);
                    break;
            }
        }
    }
    #endregion

}
