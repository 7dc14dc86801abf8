using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Buying (real money through the payment-SDK stand-in, diamonds), the SMS cap, analytics and the title's SDK flags (area sdk).
public class SdkTests : GameTest
{
    readonly List<KeyValuePair<BuyManager.EN_KindType, EN_PAYSTATE>> m_answers = new List<KeyValuePair<BuyManager.EN_KindType, EN_PAYSTATE>>();

    // The game started from its title (initGameData: 5000 gold, 100 diamonds, rifle 1102).
    public SdkTests()
    {
        PaySdk.Paid = false;
        PaySdk.Orders.Clear();
        StandIn.AnalyticsLog.Calls.Clear();
        PopUiManager.GetInstance().m_isReborn = false;
        StartTitle();
        DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_SHOP;
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE, OnPay);
    }

    public override void Dispose()
    {
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Unregister(EventName.SDKPAYHANDLE, OnPay);
        // the SMS cap as a new run has it
        AndroidJavaObject.Answers.Clear();
        typeof(NewPayManager).GetField("m_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        PaySdk.Paid = false;
        TitleMain.isOnClickLogin = false;
        base.Dispose();
    }

    // How many popups with this text are on screen.
    new static int Shown(string text)
    {
        int n = 0;
        foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Text)))
        {
            if (((Text)o).text == text) n++;
        }
        return n;
    }

    void OnPay(BuyManager.EN_KindType kind, EN_PAYSTATE state)
    {
        m_answers.Add(new KeyValuePair<BuyManager.EN_KindType, EN_PAYSTATE>(kind, state));
    }

    // The title's start button: on to the menu (the scene is not built here).
    static void ToMenu()
    {
        TitleMain.Instance.StartGame();
        Frames(1);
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
        ToMenu();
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
    public void RealMoneyShopGoodFollowsTheSdkAnswer()
    {
        ToMenu();
        // goods 1: 200 diamonds for 2 yuan
        Button buy = ShopTests.ShopCell(1, "钻石 一堆钻石").Find("buy").GetComponent<Button>();
        int diamonds = Player.Diamonds;
        buy.onClick.Invoke();
        Frames(2);
        Assert.Equal(diamonds, Player.Diamonds);
        PaySdk.Paid = true;
        buy.onClick.Invoke();
        Frames(2);
        Assert.Equal(diamonds + 200, Player.Diamonds);
    }

    [Fact]
    public void DiamondPackIsDeductedAndGrantedAndAShortfallOpensTheDiamondOffer()
    {
        ToMenu();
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
    public void HonourPackIsPaidThroughTheServerAndRefusedWhenShort()
    {
        ToMenu();
        // a registered PVP player with 60 honour; the server knows the player from the state fetch
        GameServer.GameState state = GameServer.Server.State;
        pvp.UserInfo me = state.AddPlayer(state.NextUid++, "honour_me");
        me.honor = 60;
        PlayerPrefs.SetInt("UID", me.uid);
        bool known = false;
        NetUtil.Instance.GetPlayerState((c, b) => known = true);
        Until(() => known);
        CurrencyManager.Instance.SetHonor(60, 0);

        // goods 101 (show type 4, honour shop): a PVP cure bag (404) for 50 honour
        GameObject panel = PresentModel.ShowAndCreate(BuyManager.EN_KindType.e_HonorPVPCureBag);
        int cures = ItemManager.instance.getItemNumById(404);
        panel.GetComponent<PresentModel>().ShopBuy();
        Until(() => ItemManager.instance.getItemNumById(404) == cures + 1);
        Assert.Equal(10f, (float)CurrencyManager.Instance.Honor);
        Assert.Equal(10f, me.honor);

        // 10 left: refused on the device, nothing is sent
        uint orders = state.BuyNums[(uint)BuyManager.EN_KindType.e_HonorPVPCureBag];
        panel.GetComponent<PresentModel>().ShopBuy();
        Assert.Equal(1, Shown("荣誉币不足"));
        Frames(5);
        Assert.Equal(orders, state.BuyNums[(uint)BuyManager.EN_KindType.e_HonorPVPCureBag]);
        Assert.Equal(cures + 1, ItemManager.instance.getItemNumById(404));

        // the device believes 60 but the server holds 10: the server refuses (status 3) and nothing is granted
        CurrencyManager.Instance.SetHonor(60, 0);
        PresentModel.ShowAndCreate(BuyManager.EN_KindType.e_HonorPVPCureBag).GetComponent<PresentModel>().ShopBuy();
        Until(() => Shown("荣誉币不足") == 2);
        Assert.Equal(cures + 1, ItemManager.instance.getItemNumById(404));
        Assert.Equal(10f, me.honor);
    }

    [Fact]
    public void SmsPaymentIsRefusedPastTheCountLimit()
    {
        // the channel's SMS cap (one payment) arrives with the game's start
        AndroidJavaObject.Answers["request(getnewpayconfig)"] = "{\"count\":1,\"sum\":9999}";
        StartTitle();
        ToMenu();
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
        ToMenu();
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
        TitleMain title = TitleMain.Instance;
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
