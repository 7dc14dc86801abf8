using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Buying (real money through the payment-SDK stand-in, diamonds), the SMS cap, analytics and the title's SDK flags (area sdk).
public class SdkTests : IDisposable
{
    readonly List<KeyValuePair<BuyManager.EN_KindType, EN_PAYSTATE>> m_answers = new List<KeyValuePair<BuyManager.EN_KindType, EN_PAYSTATE>>();

    public SdkTests()
    {
        StandIn.Engine.Reset();
        PlayerPrefs.DeleteAll();
        PaySdk.Paid = false;
        PaySdk.Orders.Clear();
        StandIn.AnalyticsLog.Calls.Clear();
        DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_SHOP;
        PopUiManager.GetInstance().m_isReborn = false;
        PlayerDataManager.GetInstance().initDefaultData();
        PlayerDataManager.GetInstance().LoadPlayerData();
        ItemManager.instance.initItems();
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE, OnPay);
    }

    public void Dispose()
    {
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Unregister(EventName.SDKPAYHANDLE, OnPay);
        NewPayManager.Instance.GetNewPayConfig(JSON.Parse("{\"count\":9999,\"sum\":9999}"));
        PaySdk.Paid = false;
        TitleMain.isOnClickLogin = false;
        PlayerPrefs.DeleteAll();
    }

    void OnPay(BuyManager.EN_KindType kind, EN_PAYSTATE state)
    {
        m_answers.Add(new KeyValuePair<BuyManager.EN_KindType, EN_PAYSTATE>(kind, state));
    }

    static PlayerDataManager Player
    {
        get { return PlayerDataManager.GetInstance(); }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            StandIn.Engine.Tick(0.02f);
        }
    }

    [Fact]
    public void RealMoneyGiftPackIsGrantedOnlyWhenTheSdkAnswersPaid()
    {
        BuyManager.EN_KindType kind = BuyManager.EN_KindType.e_NewBiePre;
        GameObject panel = PresentModel.ShowAndCreate(kind);
        Button buy = panel.transform.Find("CurUi/GiftBoard/BuyButton").GetComponent<Button>();
        int diamonds = Player.Diamonds;
        int gold = Player.GoldMoney;
        int grenades = ItemManager.instance.getItemNumById(401);

        buy.onClick.Invoke();
        Frames(2);
        Assert.Equal(EN_PAYSTATE.PAY_CANCEL, m_answers[0].Value);
        Assert.Equal(diamonds, Player.Diamonds);
        Assert.False(BuyManager.GetInstance().IsHavedByKindId(kind));
        Assert.True(panel != null);

        PaySdk.Paid = true;
        buy.onClick.Invoke();
        Frames(3);
        Assert.Equal(new KeyValuePair<BuyManager.EN_KindType, EN_PAYSTATE>(kind, EN_PAYSTATE.PAY_SUCCESS), m_answers[1]);
        Assert.Equal(diamonds + 100, Player.Diamonds);
        Assert.Equal(gold + 5000, Player.GoldMoney);
        Assert.Equal(grenades + 3, ItemManager.instance.getItemNumById(401));
        Assert.True(BuyManager.GetInstance().IsHavedByKindId(kind));
        Assert.Equal(2f, SaveManager.Instance.LoadCostMoney());
        Assert.Equal(1, ObscuredPrefs.GetInt("newpay_paycount", 0));
        Assert.StartsWith("006|2|sms|", PaySdk.Orders[1]);
        Assert.True(panel == null);
        Assert.Equal(2, m_answers.Count);
    }

    [Fact]
    public void RealMoneyShopGoodAndReviveFollowTheSdkAnswer()
    {
        GoodModel good = StandIn.Engine.Placeholder("Good").AddComponent<GoodModel>();
        ShopManager.GoodInfor info = new ShopManager.GoodInfor();
        info.kindsId = BuyManager.EN_KindType.e_SmallDiamond;
        int diamonds = Player.Diamonds;
        good.ShopBuy(info);
        Frames(2);
        Assert.Equal(diamonds, Player.Diamonds);
        PaySdk.Paid = true;
        good.ShopBuy(info);
        Frames(2);
        Assert.Equal(diamonds + 200, Player.Diamonds);

        // The first revive is the 0.1 one; once paid the revive board revives and closes, and it is not offered again.
        PaySdk.Paid = false;
        StandIn.Engine.Placeholder("BattleUI").AddComponent<BattleUIManager>();
        ReBornManager reborn = StandIn.Engine.Placeholder("ReBornBoard").transform.Find("CurUi").gameObject.AddComponent<ReBornManager>();
        int cures = ItemManager.instance.getItemNumById(403);
        reborn.ClickButton(33);
        Frames(2);
        Assert.True(reborn.m_isBuyIng);
        Assert.Equal(cures, ItemManager.instance.getItemNumById(403));
        PaySdk.Paid = true;
        reborn.ClickButton(33);
        Frames(3);
        Assert.True(reborn == null);
        Assert.False(PopUiManager.GetInstance().m_isReborn);
        Assert.Equal(cures + 2, ItemManager.instance.getItemNumById(403));
        Assert.Equal(1, PlayerPrefs.GetInt("GameFirstReBorn", 0));
    }

    [Fact]
    public void DiamondPackIsDeductedAndGrantedAndAShortfallOpensTheDiamondOffer()
    {
        GameObject panel = PresentModel.ShowAndCreate(BuyManager.EN_KindType.e_SmallGold);
        Button buy = panel.transform.Find("CurUi/GiftBoard/BuyButton").GetComponent<Button>();
        Player.DiamondsChange(30 - Player.Diamonds);
        int gold = Player.GoldMoney;
        buy.onClick.Invoke();
        Assert.Equal(10, Player.Diamonds);
        Assert.Equal(gold + 5000, Player.GoldMoney);
        Assert.True(panel == null);
        Assert.Empty(PaySdk.Orders);

        panel = PresentModel.ShowAndCreate(BuyManager.EN_KindType.e_SmallGold);
        panel.transform.Find("CurUi/GiftBoard/BuyButton").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(10, Player.Diamonds);
        Assert.Equal(gold + 5000, Player.GoldMoney);
        Assert.True(PresentModel.m_isDeficiency);
        Assert.Equal(BuyManager.EN_KindType.e_BigDiamond, BuyManager.GetInstance().CurBuyKindType);
        Assert.True(panel == null);
    }

    [Fact]
    public void ItemShortOfDiamondsIsBoughtOnceTheDiamondOfferIsPaid()
    {
        Player.DiamondsChange(-Player.Diamonds);
        BuyManager.KindsInfo bomb = new BuyManager.KindsInfo();
        bomb.kindId = BuyManager.EN_KindType.e_AvarBomb;
        bomb.goodUnit = GameDefine.EN_UnitType.UnitDiamond;
        bomb.goodPrice = 20;
        GameDefine.ObjectInfo obj = new GameDefine.ObjectInfo();
        obj.objectType = GameDefine.EN_ObjectType.ObjectItem;
        obj.objectId = 901;
        obj.objectNum = 1;
        bomb.objList.Add(obj);
        int called = 0;
        PopUiManager.GetInstance().ShowDiamondGift(ref bomb, DataReportManager.EN_ITEMSOURCE.ITEM_FIGHT, () => called++);
        PresentModel offer = UnityEngine.Object.FindObjectOfType<PresentModel>();
        Assert.Equal(BuyManager.EN_KindType.e_BigDiamond, BuyManager.GetInstance().CurBuyKindType);

        PaySdk.Paid = true;
        offer.transform.Find("CurUi/GiftBoard/BuyButton").GetComponent<Button>().onClick.Invoke();
        Frames(3);
        Assert.Equal(600 - 20, Player.Diamonds);
        Assert.Equal(1, ItemManager.instance.getItemNumById(901));
        Assert.Equal(1, called);
        Assert.True(offer == null);
    }

    [Fact]
    public void SmsPaymentIsRefusedPastTheCountLimit()
    {
        NewPayManager.Instance.GetNewPayConfig(JSON.Parse("{\"count\":1,\"sum\":9999}"));
        ObscuredPrefs.SetInt("newpay_paycount", 1);
        BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_SmallDiamond, "11", EN_PAYMENT.SDK);
        Frames(2);
        Assert.Empty(PaySdk.Orders);
        Assert.Empty(m_answers);

        ObscuredPrefs.SetInt("newpay_paycount", 0);
        BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_SmallDiamond, "11", EN_PAYMENT.SDK);
        Frames(2);
        Assert.Single(PaySdk.Orders);
        Assert.Equal(EN_PAYSTATE.PAY_CANCEL, m_answers[0].Value);
    }

    [Fact]
    public void LevelReportsReachTheAnalyticsStandIns()
    {
        GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_Adventure);
        DataReportManager.instance.levelRecord("12", 6);
        DataReportManager.instance.levelRecord("12", (int)DataReportManager.EN_LEVELSTATE.LEVEL_WIN);
        DataReportManager.instance.levelRecord("12", (int)DataReportManager.EN_LEVELFAIL.FAIL_DEAD);
        List<string> calls = StandIn.AnalyticsLog.Calls;
        Assert.Contains("TDGAMission.OnBegin(12)", calls);
        Assert.Contains("TDGAMission.OnCompleted(12)", calls);
        Assert.Contains("TDGAMission.OnFailed(12, 玩家死亡)", calls);
        Assert.Contains(calls, c => c.StartsWith("DREvent.onEvent(关卡使用, {data1=12, data2=关卡进入}"));
    }

    [Fact]
    public void TitleHidesSdkButtonsTheDeviceDoesNotOfferAndLoginGoesToTheDevice()
    {
        TitleMain.m_isInit = false;
        StandIn.Engine.Placeholder("AudioPlayer");
        TitleMain title = StandIn.Engine.Placeholder("TitleMain").AddComponent<TitleMain>();
        Assert.False(SdkManager.GetInstance().isShow360);
        Assert.False(title.transform.Find("TitleCanvas/MainPanel/Login").gameObject.activeSelf);
        Assert.False(title.transform.Find("TitleCanvas/MainPanel/Login1").gameObject.activeSelf);
        Assert.False(title.transform.Find("TitleCanvas/MainPanel/MoreGame").gameObject.activeSelf);

        title.login();
        title.moreGame();
        Assert.True(TitleMain.isOnClickLogin);
        Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.sdkLogin()", AndroidJavaObject.Calls);
        Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.moreGame()", AndroidJavaObject.Calls);
    }
}
