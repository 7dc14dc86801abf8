using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Buying (real money through the payment-SDK stand-in, diamonds), the SMS cap, analytics and the title's SDK flags.
public class SdkTests : GameTest
{
    // the device's offers, read once a run
    static readonly System.Reflection.FieldInfo s_sdk = typeof(SdkManager).GetField("m_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);

    readonly List<KeyValuePair<BuyManager.EN_KindType, EN_PAYSTATE>> m_answers = new List<KeyValuePair<BuyManager.EN_KindType, EN_PAYSTATE>>();

    // No payment made or reported yet.
    public SdkTests()
    {
        PaySdk.Paid = false;
        PaySdk.Orders.Clear();
        StandIn.AnalyticsLog.Calls.Clear();
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE, OnPay);
    }

    public override void Dispose()
    {
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Unregister(EventName.SDKPAYHANDLE, OnPay);
        AndroidJavaObject.Answers.Clear();
        PaySdk.Paid = false;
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
        // a returning player (an earlier run's save), the run's first menu: it offers the new-player pack (push table)
        InitData();
        SaveManager.Instance.SaveFirstGame(1);
        BattleTests.ToMenu(0);
        BuyManager.EN_KindType kind = BuyManager.EN_KindType.e_NewBiePre;
        PresentModel panel = UnityEngine.Object.FindObjectOfType<PresentModel>();
        Assert.Equal(kind, BuyManager.GetInstance().CurBuyKindType);
        Button buy = panel.transform.Find("CurUi/GiftBoard/BuyButton").GetComponent<Button>();
        int diamonds = Player.Diamonds;
        int gold = Player.GoldMoney;
        int grenades = ItemManager.instance.getItemNumById((int)GameDefine.itemIDs.E_Grenades);

        Tap(buy);
        Frames(2);
        Assert.Equal(EN_PAYSTATE.PAY_CANCEL, m_answers[0].Value);
        Assert.Equal(diamonds, Player.Diamonds);
        Assert.False(BuyManager.GetInstance().IsHavedByKindId(kind));
        Assert.True(panel != null);

        PaySdk.Paid = true;
        Tap(buy);
        Frames(3);
        Assert.Equal(new KeyValuePair<BuyManager.EN_KindType, EN_PAYSTATE>(kind, EN_PAYSTATE.PAY_SUCCESS), m_answers[1]);
        Assert.Equal(diamonds + 100, Player.Diamonds);
        Assert.Equal(gold + 5000, Player.GoldMoney);
        Assert.Equal(grenades + 3, ItemManager.instance.getItemNumById((int)GameDefine.itemIDs.E_Grenades));
        Assert.True(BuyManager.GetInstance().IsHavedByKindId(kind));
        Assert.Equal(2f, SaveManager.Instance.LoadCostMoney());
        Assert.Equal(1, ObscuredPrefs.GetInt("newpay_paycount", 0));
        Assert.StartsWith("006|2|sms|", PaySdk.Orders[1]);
        Assert.True(panel == null);
        Assert.Equal(2, m_answers.Count);
    }

    [Fact]
    public void RealMoneyShopGoodFollowsTheSdkAnswerUpToTheSmsCap()
    {
        // the channel's SMS cap (one payment) arrives with the game's start
        AndroidJavaObject.Answers["request(getnewpayconfig)"] = "{\"count\":1,\"sum\":9999}";
        // goods 1: 200 diamonds for 2 yuan
        Button buy = ShopTests.ShopCell(1, "钻石 一堆钻石").Find("buy").GetComponent<Button>();
        int diamonds = Player.Diamonds;
        Tap(buy);
        Frames(2);
        Assert.Equal(EN_PAYSTATE.PAY_CANCEL, m_answers[0].Value);
        Assert.Equal(diamonds, Player.Diamonds);
        PaySdk.Paid = true;
        Tap(buy);
        Frames(2);
        Assert.Equal(diamonds + 200, Player.Diamonds);

        // the one SMS payment made: the next is refused on the device, no order sent
        Tap(buy);
        Frames(2);
        Assert.True(Shown("已超出短信支付限额") > 0);
        Assert.Equal(2, PaySdk.Orders.Count);
        Assert.Equal(2, m_answers.Count);
        Assert.Equal(diamonds + 200, Player.Diamonds);
    }

    [Fact]
    public void LevelReportsReachTheAnalyticsStandIns()
    {
        // a first run: level 1 from the map begins, is won and left; level 2 begins and is lost (no revive), then left
        InitData();
        BattleTests.ToMenu(0);
        BattleTests.EnterLevel(1);
        List<string> calls = StandIn.AnalyticsLog.Calls;
        Assert.Contains("TDGAMission.OnBegin(闯关关卡_1)", calls);
        Assert.Contains(calls, c => c.StartsWith("DREvent.onEvent(关卡使用, {data1=闯关关卡_1, data2=关卡进入}"));
        Assert.DoesNotContain("TDGAMission.OnCompleted(闯关关卡_1)", calls);
        BattleTests.FightUntilWon();
        Assert.Contains("TDGAMission.OnCompleted(闯关关卡_1)", calls);
        Click(EnemyBornManager.Instance.m_sceneUI.transform, "Canvas/resultSucess/resultSucessImage/exitButtonFirst");
        Until(() => Application.loadedLevelName == "MenuScene");
        Run(1f);
        Transform map = MainFunc.m_adventureMenu.transform;
        Click(map, "Map/map2/level/level_2");
        Click(map, "AdventureInfo/battleStart");
        Click(map, "AdventureInfo/itemBattleButton");
        Until(() => UnityEngine.Object.FindObjectOfType<ReBornManager>() != null);
        Assert.Contains("TDGAMission.OnBegin(闯关关卡_2)", calls);
        Click(UnityEngine.Object.FindObjectOfType<ReBornManager>().transform, "PanelBg/ImageBg/ButtonEnd");
        Run(0.2f);
        Click(EnemyBornManager.Instance.m_sceneUI.transform, "Canvas/resultFail/resultFailImage/exitButton");
        Until(() => Application.loadedLevelName == "MenuScene");
        Assert.Contains("TDGAMission.OnFailed(闯关关卡_2, 玩家死亡)", calls);
        Assert.DoesNotContain("TDGAMission.OnCompleted(闯关关卡_2)", calls);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void TitleHidesSdkButtonsTheDeviceDoesNotOfferAndLoginGoesToTheDevice()
    {
        Transform panel = StartTitle().transform.Find("TitleCanvas/MainPanel");
        Assert.False(SdkManager.GetInstance().isShow360);
        Assert.False(panel.Find("Login").gameObject.activeSelf);
        Assert.False(panel.Find("Login1").gameObject.activeSelf);
        Assert.False(panel.Find("MoreGame").gameObject.activeSelf);

        // a device that offers the channel's login and more games (read once a run): their buttons lead to it
        AndroidJavaObject.Answers["request(isshowlogin)"] = "1";
        AndroidJavaObject.Answers["request(isshowmore)"] = "1";
        s_sdk.SetValue(null, null);
        panel = StartTitle().transform.Find("TitleCanvas/MainPanel");
        Until(() => panel.gameObject.activeInHierarchy);
        Assert.False(panel.Find("Login").gameObject.activeSelf);
        Click(panel, "Login1");
        Click(panel, "MoreGame");
        Assert.True(TitleMain.isOnClickLogin);
        Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.sdkLogin()", AndroidJavaObject.Calls);
        Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.moreGame()", AndroidJavaObject.Calls);
    }

    // The money activity counts what is paid after it was opened: a run opens it (nothing paid), the next run's shop
    // sells 200 diamonds for 2 yuan paid, and the activity's wealth fund shows the 2 yuan.
    [Fact]
    public void ShopPaymentCountsInTheMoneyActivityOpenedBefore()
    {
        InitData();
        SaveManager.Instance.SaveFirstGame(1);
        BattleTests.ToMenu(0);
        Click(GameObject.Find("MainCanvas").transform, "PopGift/PanelPresent/PresentMoney");
        Click(GameObject.Find("moneyActivity").transform, "closeButton");

        Transform good = ShopTests.ShopCell(1, "钻石 一堆钻石");
        PaySdk.Paid = true;
        Click(good, "buy");
        Frames(2);
        Click(GameObject.Find("BackButton").transform, "");
        Click(GameObject.Find("MainCanvas").transform, "PopGift/PanelPresent/PresentMoney");
        Transform money = GameObject.Find("moneyActivity").transform;
        Click(money, "wealthButton");
        Frames(1);
        Transform wealth = GameObject.Find("wealthActivity").transform;
        Assert.Equal("2", wealth.Find("growUpCanvas/moneyBoard/needConsumeBG/needConsume1").GetComponent<Text>().text);
        Click(wealth, "growUpCanvas/moneyBoard/closeButton");
        Frames(1);
        Click(money, "closeButton");
        Assert.Empty(StandIn.Engine.Errors);
    }
}
