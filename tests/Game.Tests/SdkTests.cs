using System;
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
    public void RealMoneyShopGoodAndReviveFollowTheSdkAnswer()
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

        // The first revive is the 0.1 one; once paid the revive board revives and closes, and it is not offered again.
        PaySdk.Paid = false;
        StandIn.Engine.Placeholder("BattleUI").AddComponent<BattleUIManager>();
        ReBornManager reborn = StandIn.Engine.Placeholder("ReBornBoard").transform.Find("CurUi").gameObject.AddComponent<ReBornManager>();
        int cures = ItemManager.instance.getItemNumById(403);
        reborn.ClickButton(33);
        Frames(2);
        Assert.False(reborn.m_isBuyIng);   // the unpaid answer lets the countdown go on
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
    public void BombTipBuysItem901ForDiamondsAndWhenShortTheDiamondOfferBuysItOncePaid()
    {
        ToMenu();
        int bought = 0;
        vp_GlobalEvent.Register(EventName.BUYITEMS, () => bought++);
        // item_use 901: 1 bomb for 20 diamonds
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_BuyAvatarBombBoard, false);
        Frames(1);
        BuyItemTips tip = UnityEngine.Object.FindObjectOfType<BuyItemTips>();
        Assert.Equal("20", GameObject.Find("priceText").GetComponent<Text>().text);
        tip.OnClick();
        Assert.Equal(80, Player.Diamonds);
        Assert.Equal(1, ItemManager.instance.getItemNumById(901));
        Assert.Equal(1, bought);
        Assert.True(tip == null);

        // Short: the tip closes and the 600-diamond offer opens; once paid, the bomb is bought from it.
        Player.DiamondsChange(-Player.Diamonds);
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_BuyAvatarBombBoard, false);
        Frames(1);
        tip = UnityEngine.Object.FindObjectOfType<BuyItemTips>();
        tip.OnClick();
        Assert.True(tip == null);
        Assert.Equal(1, ItemManager.instance.getItemNumById(901));
        PresentModel offer = UnityEngine.Object.FindObjectOfType<PresentModel>();
        Assert.Equal(BuyManager.EN_KindType.e_BigDiamond, BuyManager.GetInstance().CurBuyKindType);
        PaySdk.Paid = true;
        offer.transform.Find("CurUi/GiftBoard/BuyButton").GetComponent<Button>().onClick.Invoke();
        Frames(3);
        Assert.Equal(600 - 20, Player.Diamonds);
        Assert.Equal(2, ItemManager.instance.getItemNumById(901));
        Assert.Equal(2, bought);
        Assert.True(offer == null);
    }

    [Fact]
    public void ShopWeaponShortOfDiamondsOpensItsThemedGift()
    {
        ToMenu();
        // goods 4: the golden AK47 for 680 diamonds. With 100 the "best god" gift (e_BestPre) opens instead.
        Click(ShopTests.ShopCell(3, "突击步枪 黄金AK47"), "buy");
        Assert.Equal(100, Player.Diamonds);
        Assert.True(WeaponDataManager.instance.IsNoHaveGunById(1104));
        Assert.True(PresentModel.m_isDeficiency);
        Assert.Equal(BuyManager.EN_KindType.e_BestPre, BuyManager.GetInstance().CurBuyKindType);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<PresentModel>());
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
    public void FlopShortOfHonourOpensTheBigHonourPackWhichGrantsOnceWhenPaid()
    {
        ToMenu();
        // a won PVP battle whose card costs 5 honour; the player has none
        GameServer.GameState state = GameServer.Server.State;
        pvp.UserInfo me = state.AddPlayer(state.NextUid++, "flop_buyer");
        PlayerPrefs.SetInt("UID", me.uid);
        PVPData.Instance.BattleID = 900000 + me.uid;
        Func<List<pvp.Flop>> flops = () => new List<pvp.Flop> { new pvp.Flop { id = 401, worth = 1, cost = 5, cost_all = 5, num = 1, type = 4 } };
        state.BattleFlops[PVPData.Instance.BattleID] = flops();
        CurrencyManager.Instance.SetHonor(0, 0);
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_CardBoard, true);
        vp_GlobalEvent<CardBoardData>.Send(EventName.UPDATE_CARDBOARD, new CardBoardData { PvpData = new PvpBoardData(), CardData = flops(), Cost = 5 });
        CardBoard board = UnityEngine.Object.FindObjectOfType<CardBoard>();
        CardItem card = board.transform.Find("CardPanel/CardItem1").GetComponent<CardItem>();

        // short: the first offer on the list (goods 108, honour x3000) opens instead of the "荣誉币不足" dialog
        card.m_button.onClick.Invoke();
        PresentModel offer = null;
        Until(() => (offer = UnityEngine.Object.FindObjectOfType<PresentModel>()) != null);
        Assert.Equal(BuyManager.EN_KindType.e_HonorBig, BuyManager.GetInstance().CurBuyKindType);
        Assert.False(card.m_flipped);

        // paid: the server confirms the order and the pack's honour is granted once, then the offer closes
        uint bought;
        state.BuyNums.TryGetValue(108u, out bought);
        PaySdk.Paid = true;
        offer.transform.Find("CurUi/GiftBoard/BuyButton").GetComponent<Button>().onClick.Invoke();
        Until(() => (float)CurrencyManager.Instance.Honor > 0);
        Frames(5);
        Assert.Equal(3000f, (float)CurrencyManager.Instance.Honor);
        Assert.Equal(bought + 1, state.BuyNums[108u]);
        Assert.True(offer == null);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void BulletClipIsBoughtWithGoldAndWhenShortTheGoldOfferOpens()
    {
        ToMenu();
        // in battle with the black dragon (1113), whose special clip is item 601: 30 bullets for 100 gold
        PlayerData pd = new GameObject("hero").AddComponent<PlayerData>();
        pd.WeaponData = new WeaponData();
        pd.WeaponData.BulletItem = new SpecialBulletItem(601);
        vp_GlobalEventReturn<PlayerData>.Register(EventName.GETPLAYERDATA, () => pd);
        int clips = 0;
        vp_GlobalEvent.Register(EventName.BUYSPECIALBULLET, () => clips++);
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_BuybulletBoard, false);
        Frames(1);
        BulletClipBuyBoard board = UnityEngine.Object.FindObjectOfType<BulletClipBuyBoard>();
        Assert.Equal("30", GameObject.Find("bulletNumText").GetComponent<Text>().text);
        board.OnClick();
        Assert.Equal(5000 - 100, Player.GoldMoney);
        Assert.Equal(1, clips);
        Assert.True(board == null);

        Player.MoneyChange(50 - Player.GoldMoney);
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_BuybulletBoard, false);
        Frames(1);
        board = UnityEngine.Object.FindObjectOfType<BulletClipBuyBoard>();
        board.OnClick();
        Assert.Equal(50, Player.GoldMoney);
        Assert.Equal(1, clips);
        Assert.True(board == null);
        Assert.True(PresentModel.m_isDeficiency);
        Assert.Equal(BuyManager.EN_KindType.e_VeryBigGold, BuyManager.GetInstance().CurBuyKindType);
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
