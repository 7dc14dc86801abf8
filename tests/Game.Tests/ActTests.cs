using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Activities, tasks, event windows, collection, lucky wheel and money activities, reached from the
// title's start and the menu's buttons against the game-server stand-in.
public class ActTests : GameTest
{
    public ActTests()
    {
        StandIn.Engine.SceneTable = Host.Scenes.Build;
    }

    public override void Dispose()
    {
        Assert.Empty(StandIn.Engine.Errors);
        PaySdk.Paid = false;
        GameServer.Server.State.Collect.state = GameServer.Server.State.Turntable.state = GameServer.Server.State.NewestActiveId = 1;
        foreach (pvp.TurntableActiveInfo window in GameServer.Server.State.ActTimes.Values) window.state = 1;
        base.Dispose();
    }

    // The title (it loads the day's activities and asks the server for its activity states and windows), then its
    // start button to the menu.
    static Transform Menu()
    {
        StartTitle();
        Until(() => GlobalData.m_actTime[GameDefine.PHONE_CHANNEL.P_XuanWu].m_endTime != default(DateTime));
        return TapStart();
    }

    static string TextOf(Transform t, string path)
    {
        return t.Find(path).GetComponent<Text>().text;
    }

    static void ClickAndWait(Button button)
    {
        Tap(button);
        Until(() => button.interactable);
    }

    [Fact]
    public void TitleOpensTodaysActivitiesAndCountsTaskProgress()
    {
        // Earlier battles: two levels passed and 47 enemies killed toward act 1001's first chapter.
        PlayerPrefs.SetInt("1001taskCount0", 2);
        PlayerPrefs.SetInt("1001taskCount1", 47);
        BattleTests.ToMenu(0);
        UDAct act = UDActMgr.GetActByMode(1);
        Assert.NotNull(act);
        Assert.Equal(1001, act.m_id);
        Assert.Equal(1.5f, (float)GlobalData.m_dropRatio);
        Assert.Equal(2, act.m_rewards[1].Count);
        // Chapter 1 is open (in progress), chapter 2 still locked.
        Assert.True(act.m_mission.TasksStates[0] == UDTask.CANGIVING_STATE);
        Assert.True(act.m_mission.TasksStates[2] == UDTask.CANGET_STATE);

        // level 1 won: its three kills and the level passed finish both tasks
        BattleTests.EnterLevel(1);
        BattleTests.FightUntilWon();
        Assert.True(act.m_mission.TasksStates[0] == UDTask.COMPLETE_STATE);
        Assert.True(act.m_mission.TasksStates[1] == UDTask.COMPLETE_STATE);
        // Two finished tasks advance the chapter; the saves keep the progress.
        Assert.Equal(2, (int)act.m_mission.m_chapterIndex);
        Assert.Equal(3, PlayerPrefs.GetInt("1001taskCount0"));
        Assert.Equal(50, PlayerPrefs.GetInt("1001taskCount1"));
        Assert.True(UDActMgr.CheckActTask(1, act));
    }

    [Fact]
    public void ActivityCentreShowsTheActivitiesAndPaysAFinishedChapterOnce()
    {
        // Earlier battles finished chapter 1 of act 1001: three levels passed, fifty enemies killed.
        PlayerPrefs.SetInt("1001taskCount0", 3);
        PlayerPrefs.SetInt("1001taskCount1", 50);
        Transform menu = Menu();
        Click(menu, "PopGift/PanelPresent/PresentCenter");
        StandIn.Engine.Tick(0.02f);
        Transform centre = MainFunc.m_activityMenu.transform;
        // One tab an open activity (after the hidden template): the chapters, the weekend and the Monday logins.
        Transform tabs = centre.Find("ActList/Grid");
        Assert.Equal(4, tabs.childCount);
        Assert.Equal("七日狂欢", TextOf(tabs.GetChild(1), "Text"));
        Assert.Equal("周末登录", TextOf(tabs.GetChild(2), "Text"));
        Transform chapters = centre.Find("Pages/ActModeChapter/ScrollRect/Grid");
        Assert.True(chapters.gameObject.activeInHierarchy);
        Assert.Equal(4, chapters.childCount);

        // Reward1 of act 1001: 50 diamonds and one wheel ticket, paid once.
        Button get = chapters.GetChild(1).Find("GetButton").GetComponent<Button>();
        Assert.True(get.gameObject.activeSelf);
        int diamonds = Player.Diamonds;
        int tickets = ItemManager.instance.getItemNumById(TurnActManager.TICKET_ID);
        ClickAndWait(get);
        Assert.Equal(diamonds + 50, Player.Diamonds);
        Assert.Equal(tickets + 1, ItemManager.instance.getItemNumById(TurnActManager.TICKET_ID));
        Assert.False(get.gameObject.activeSelf);
        Assert.True(chapters.GetChild(1).Find("GotButton").gameObject.activeSelf);
        // Chapter 2 is not finished: no claim button.
        Assert.False(chapters.GetChild(2).Find("GetButton").gameObject.activeSelf);

        // The weekend page: one row a weekday task, claimable on its day (the device's).
        Click(tabs.GetChild(2), "");
        Assert.False(chapters.gameObject.activeInHierarchy);
        Transform days = centre.Find("Pages/ActModeNine/ScrollRect/Grid");
        Assert.Equal(4, days.childCount);
        Assert.Equal("周五登录", TextOf(days.GetChild(1), "TitleText"));
        Assert.Equal(DateTime.Now.DayOfWeek == DayOfWeek.Friday, days.GetChild(1).Find("GetButton").gameObject.activeSelf);

        // Closed and opened again, it shows the same activities.
        Click(centre, "CloseButton");
        Assert.False(centre.gameObject.activeSelf);
        Click(menu, "PopGift/PanelPresent/PresentCenter");
        Assert.True(centre.gameObject.activeSelf);
        Assert.True(days.gameObject.activeInHierarchy);
    }

    [Fact]
    public void FirstMenuOfARunOpensTheCentreOnTheLoginDaysActivity()
    {
        // A returning player past level 16, the run's first menu: Monday looks up the mode 10 activity, Friday to
        // Sunday mode 9 (MainUIPopGift.UIReset); both are open whatever the device's day.
        SaveManager.Instance.SaveFirstGame(1);
        for (int j = 0; j < 16; j++) PlayerPrefs.SetInt("Mode0LevelStates" + j, 2);
        Menu();
        StandIn.Engine.Tick(0.02f);
        Assert.NotNull(UDActMgr.GetActByMode(9));
        Assert.NotNull(UDActMgr.GetActByMode(10));
        DayOfWeek day = DateTime.Now.DayOfWeek;
        string page = day == DayOfWeek.Monday ? "ActModeTen" : day >= DayOfWeek.Friday || day == DayOfWeek.Sunday ? "ActModeNine" : null;
        if (page != null) Assert.True(MainFunc.m_activityMenu.transform.Find("Pages/" + page).gameObject.activeInHierarchy);
    }

    [Fact]
    public void ServerScheduleOpensTheEventWindowsTheCatDogBoardShowsItsDates()
    {
        // The server's schedule closed: no draw or XuanWu button.
        foreach (pvp.TurntableActiveInfo window in GameServer.Server.State.ActTimes.Values) window.state = 2;
        Transform pop = Menu().Find("PopGift");
        Assert.False(pop.Find("SBGift/XuanwuButton").gameObject.activeSelf);
        Assert.False(pop.Find("ActivityManage/scrollRect/GridaLayout/AdvantureDrawItme").gameObject.activeSelf);
        Assert.False(GlobalData.m_actTime[GameDefine.PHONE_CHANNEL.P_CatDog].m_isOpen);

        // Next start with the schedule open: the buttons show and the board shows the server's dates.
        StandIn.Engine.Reset();
        foreach (pvp.TurntableActiveInfo window in GameServer.Server.State.ActTimes.Values) window.state = 1;
        pop = Menu().Find("PopGift");
        Assert.True(pop.Find("SBGift/XuanwuButton").gameObject.activeSelf);
        Assert.True(pop.Find("ActivityManage/scrollRect/GridaLayout/AdvantureDrawItme").gameObject.activeSelf);
        Assert.True(pop.Find("ActivityManageButton").gameObject.activeSelf);
        Click(pop, "ActivityManageButton");
        Click(pop, "ActivityManage/scrollRect/GridaLayout/CatDogBigFightItme");
        Until(() => UnityEngine.Object.FindObjectOfType<CatDogUI>() != null);
        Transform board = UnityEngine.Object.FindObjectOfType<CatDogUI>().transform;
        pvp.TurntableActiveInfo catDog = GameServer.Server.State.ActTimes[(int)GameDefine.PHONE_CHANNEL.P_CatDog];
        Assert.Equal(HttpUtility.StrToDateTime(catDog.start_time_stamp.ToString()).ToString("MM月dd日") + " - " +
            HttpUtility.StrToDateTime(catDog.end_time_stamp.ToString()).ToString("MM月dd日"), TextOf(board, "panel/TimeInterval/TimeIntervalT"));
        Assert.Equal("今日剩余挑战次数：3", TextOf(board, "panel/start/count"));
    }

    [Fact]
    public void CatDogBoardWhoseTimeRequestFailedStillAsksTheTimeWhenItsStartFindsNoTriesLeft()
    {
        // an earlier run's save: today's tries spent
        PlayerPrefs.SetInt("GoldenTimes" + (int)EN_MODETYPE.E_Golden5, 0);
        Transform pop = Menu().Find("PopGift");
        Click(pop, "ActivityManageButton");
        Click(pop, "ActivityManage/scrollRect/GridaLayout/CatDogBigFightItme");
        // the servers can no longer be reached once the board's configuration is asked for: its time request fails
        ServersUnreachable();
        Until(() => UnityEngine.Object.FindObjectOfType<CatDogUI>() != null);
        // a second for the refused time request's empty reply to come back
        for (int i = 0; i < 50; i++)
        {
            StandIn.Engine.Tick(0.02f);
            System.Threading.Thread.Sleep(20);
        }
        Click(UnityEngine.Object.FindObjectOfType<CatDogUI>().transform, "panel/start");
        Until(() => UnityEngine.Object.FindObjectOfType<NetErrorBoard>() != null);
    }

    [Fact]
    public void XuanwuOfferShowsInItsWindowBuysTheGunThenTakesThePhoneForTheDraw()
    {
        Button entry = Menu().Find("PopGift/SBGift/XuanwuButton").GetComponent<Button>();
        Assert.True(entry.gameObject.activeSelf);
        Tap(entry);
        XuanwuBoard board = UnityEngine.Object.FindObjectOfType<XuanwuBoard>();
        Button buy = board.transform.Find("BuyButton").GetComponent<Button>();
        Button draw = board.transform.Find("DrawButton").GetComponent<Button>();
        Assert.True(buy.gameObject.activeSelf);
        Assert.False(draw.gameObject.activeSelf);
        PaySdk.Paid = true;
        Tap(buy);
        Until(() => draw.gameObject.activeSelf);
        Assert.Equal(1, GunDataManager.Instance.GetSameGun((int)GameDefine.GunID.G_XuanWu));
        Assert.False(buy.gameObject.activeSelf);

        Tap(draw);
        PhoneBoard phone = UnityEngine.Object.FindObjectOfType<PhoneBoard>();
        phone.transform.Find("PanelBg/Main/InputField/Text").GetComponent<Text>().text = "13800000000";
        Click(phone.transform, "PanelBg/Main/commitButton");
        Until(() => Shown("提交成功！"));
        Assert.True(SaveManager.Instance.IsXuanWuDrew());
        Assert.False(entry.gameObject.activeSelf);
        Assert.Null(UnityEngine.Object.FindObjectOfType<XuanwuBoard>());
    }

    [Fact]
    public void CollectionExchangeLeavesTheTokensLeftAndTheNextTierStaysOpen()
    {
        // An earlier run's save: level 10 passed (the collection opens after chapter two); 35 of this round's tokens
        // (7001) from earlier battles.
        GameServer.Server.State.Collect.state = 1;
        SavedLevels(10);
        SaveManager.Instance.SaveCollectActID(GameServer.Server.State.NewestActiveId);
        SaveManager.Instance.SaveCollectDropID((int)GameDefine.itemIDs.E_LuckBag);
        PlayerPrefs.SetInt("ItemNum_7001", 35);
        Transform pop = Menu().Find("PopGift");
        Click(pop, "ActivityManageButton");
        Click(pop, "ActivityManage/scrollRect/GridaLayout/CollectionItme");
        Until(() => UnityEngine.Object.FindObjectOfType<CollectionActivity>() != null);
        Transform screen = UnityEngine.Object.FindObjectOfType<CollectionActivity>().transform;
        Assert.Equal("35", TextOf(screen, "CollecBG/CollectText"));
        Transform tier1 = screen.Find("AwardScroll/grid/Award1");
        Assert.False(tier1.Find("Exchanged").gameObject.activeSelf);
        Assert.False(screen.Find("AwardScroll/grid/Award4/ExchangeButton").gameObject.activeSelf);
        int diamonds = Player.Diamonds;

        // Tier 1 costs 10 and pays 100 diamonds; tier 2 costs 20 and is exchanged from what is left.
        Click(tier1, "ExchangeButton");
        Until(() => TextOf(screen, "CollecBG/CollectText") == "25");
        Assert.True(tier1.Find("Exchanged").gameObject.activeSelf);
        Assert.Equal(diamonds + 100, Player.Diamonds);
        Button tier2 = screen.Find("AwardScroll/grid/Award2/ExchangeButton").GetComponent<Button>();
        Assert.True(tier2.interactable);
        Tap(tier2);
        Until(() => TextOf(screen, "CollecBG/CollectText") == "5");
        Assert.Equal(5, ItemManager.instance.getItemNumById(SaveManager.Instance.GetCollectDropID()));
        Assert.Equal(diamonds + 300, Player.Diamonds);
        Assert.False(Shown("网络异常"));
        Assert.False(screen.Find("AwardScroll/grid/Award3/ExchangeButton").GetComponent<Button>().interactable);
    }

    [Fact]
    public void WheelOpensFromTheMenuAndSpinsOnlyWithATicket()
    {
        // An earlier run's save: one ticket of this round
        GameServer.Server.State.Turntable.state = 1;
        SaveManager.Instance.SaveTurnActID(GameServer.Server.State.NewestActiveId);
        PlayerPrefs.SetInt("ItemNum_7002", 1);
        Transform pop = Menu().Find("PopGift");
        Click(pop, "ActivityManageButton");
        Click(pop, "ActivityManage/scrollRect/GridaLayout/TurnActItme");
        Until(() => MainFunc.m_turnActCanvas != null && MainFunc.m_turnActCanvas.activeSelf);
        Transform table = MainFunc.m_turnActCanvas.transform.Find("Root/TurnTable");
        // the hidden template, then the server's eight prizes
        Assert.Equal(9, table.Find("AwardGrid").childCount);
        Assert.Equal("1", TextOf(MainFunc.m_turnActCanvas.transform, "Root/NumText"));

        pvp.JackpotGoodsInfo before = TurnActManager.Instance.AwardInfo;
        Click(table, "AwardButtonHave");
        Until(() => TurnActManager.Instance.AwardInfo != before);
        pvp.JackpotGoodsInfo won = TurnActManager.Instance.AwardInfo;
        Assert.Equal(0, ItemManager.instance.getItemNumById(TurnActManager.TICKET_ID));
        Assert.True(Shown("恭喜获得" + won.goods_name));
        Until(() => table.Find("AwardButtonNone").gameObject.activeSelf);
        // No ticket left: the ticket offer instead of a spin, closed by its own button.
        Click(table, "AwardButtonNone");
        Run(0.5f);
        Assert.Same(won, TurnActManager.Instance.AwardInfo);
        Assert.Equal(BuyManager.EN_KindType.e_DiamondEnergy, BuyManager.GetInstance().CurBuyKindType);
        Click(UnityEngine.Object.FindObjectOfType<PresentModel>().transform, "CurUi/GiftBoard/CloseButton");
        Assert.Null(UnityEngine.Object.FindObjectOfType<PresentModel>());
    }

    [Fact]
    public void NewWheelRoundClearsLeftoverTickets()
    {
        // An earlier run's save: three tickets of round 1; the server runs round 2
        SaveManager.Instance.SaveTurnActID(1);
        PlayerPrefs.SetInt("ItemNum_7002", 3);
        GameServer.Server.State.NewestActiveId = 2;
        Menu();
        Assert.Equal(0, ItemManager.instance.getItemNumById(TurnActManager.TICKET_ID));
        Assert.Equal(2, SaveManager.Instance.GetTurnActID());
    }

    [Fact]
    public void MoneyActivityOpensBothFundsThatTakeDiamondsOnlyWhenAffordableAndPayEachMilestoneOnce()
    {
        // an earlier run's save: 6 yuan paid through the channel, 99 diamonds, hero level 5
        InitData();
        PlayerPrefs.SetInt("activity_rmb", 6);
        Player.P_playerinfo.m_Diamonds = 99;
        SaveManager.Instance.SavePlayerInfo(Player.P_playerinfo);
        Player.P_playerData.m_level = 5;
        SaveManager.Instance.SavePlayerData(Player.P_playerData);
        SaveManager.Instance.SaveFirstGame(1);
        Transform present = Menu().Find("PopGift/PanelPresent/PresentMoney");
        ShopTests.CloseOffers();   // the run's first menu pushes its offer
        // 6 yuan paid: the growth fund is open to him, the menu marks the funds.
        Assert.True(present.Find("TipImg").gameObject.activeSelf);
        Click(present, "");
        GameObject money = GameObject.Find("moneyActivity");
        Click(money.transform, "wealthButton");
        StandIn.Engine.Tick(0.02f);
        Assert.False(money.activeSelf);
        Transform wealth = GameObject.Find("wealthActivity").transform;
        // WealthActivity row 1: 6 yuan paid to join, 100 diamonds in, up to 200 back.
        Assert.Equal("6", TextOf(wealth, "growUpCanvas/moneyBoard/needConsumeBG/needConsume2"));
        Assert.Equal("100", TextOf(wealth, "growUpCanvas/moneyBoard/getDiamondBG/getDiamond"));
        Assert.Equal("200", TextOf(wealth, "growUpCanvas/moneyBoard/needInvestBG/needInvest"));
        Button enter = wealth.Find("growUpCanvas/moneyBoard/btnImage/enter").GetComponent<Button>();
        Assert.True(enter.gameObject.activeSelf);

        // 99 diamonds: refused, the big diamond offer (4200) opens instead; bought, the fund takes the 100
        Tap(enter);
        Assert.Equal(BuyManager.EN_KindType.e_VeryBigDiamond, BuyManager.GetInstance().CurBuyKindType);
        Assert.Equal(0, WealthChange.m_wealthIndex);
        Assert.Equal(99, Player.Diamonds);
        PaySdk.Paid = true;
        Click(UnityEngine.Object.FindObjectOfType<PresentModel>().transform, "CurUi/GiftBoard/BuyButton");
        Until(() => Player.Diamonds == 4299);
        Tap(enter);
        Assert.Equal(1, WealthChange.m_wealthIndex);
        Assert.InRange(WealthChange.m_getDiamonds[0], 110, 200);
        Assert.Equal(4299 - 100 + WealthChange.m_getDiamonds[0], Player.Diamonds);
        // row 2 asks 30 yuan paid: the 6 paid before and the offer's 29 open it
        Assert.True(enter.gameObject.activeSelf);
        Click(wealth, "growUpCanvas/moneyBoard/closeButton");
        StandIn.Engine.Tick(0.02f);
        Assert.True(money.activeSelf);

        // The growth fund: one row a growUp level; 1000 diamonds to join, then level 5 (reached) pays 100 diamonds once.
        Click(money.transform, "growUpButton");
        Transform grow = GameObject.Find("growUpActivity").transform;
        Transform rows = grow.Find("growUpCanvas/moneyBoard/Scoll/Content");
        Assert.Equal(growUp.Instance().num(), rows.childCount);
        Assert.Equal("达到10级即可领取", TextOf(rows.GetChild(1), "info"));
        int diamonds = Player.Diamonds;
        Click(grow, "growUpCanvas/moneyBoard/btnImage/enter");
        Assert.Equal(1, GrowUpActivity.m_yet_join);
        Assert.Equal(diamonds - 1000, Player.Diamonds);
        Button claim = rows.GetChild(0).Find("enter").GetComponent<Button>();
        Assert.True(claim.gameObject.activeSelf);
        Tap(claim);
        Assert.Equal(diamonds - 900, Player.Diamonds);
        Assert.False(claim.gameObject.activeSelf);
        Assert.True(rows.GetChild(0).Find("enter_gray/enterTextImg_yes").gameObject.activeSelf);
        Assert.False(rows.GetChild(1).Find("enter").gameObject.activeSelf);
        Click(grow, "growUpCanvas/moneyBoard/closeButton");
        Click(money.transform, "closeButton");
        StandIn.Engine.Tick(0.02f);
        Assert.Null(GameObject.Find("moneyActivity"));
    }
}
