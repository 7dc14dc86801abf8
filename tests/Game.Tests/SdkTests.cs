using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Buying (real money through the payment-SDK stand-in, diamonds), the SMS cap, analytics and the title's SDK flags (area sdk).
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
        int grenades = ItemManager.instance.getItemNumById(401);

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
        Assert.Equal(grenades + 3, ItemManager.instance.getItemNumById(401));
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
        StartTitle();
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
}
