using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Trials, money activities, online rewards and the shop screens (area act), driven through the
// game's own code against the game-server stand-in.
public class ShopTests : GameTest
{
    public ShopTests()
    {
        GameServer.Server.State.ActiveControls.Clear();
        GameServer.Server.State.ActiveRankScores.Clear();
        InitData();
        SaveManager.Instance.ResetGoldenTimes();
        GlobalLevelData.Instance.m_curScene = "MenuScene";
        GlobalData.m_isExitFormBattle = false;      // the menu is entered from the title, not back from a battle
        GlobalData.m_exitToEquip = GlobalData.m_exitToWeapon = GlobalData.m_exitToShop = false;
        PopGiftManager.Internals = null;
        GoldenStatic.emptyRequest();
        // TitleMain makes the activity windows once per run; without it, made here (all closed).
        GlobalData.InitializeActTime();
        foreach (ActTimeControl t in GlobalData.m_actTime.Values) t.m_isOpen = false;
    }

    public override void Dispose()
    {
        Assert.Empty(StandIn.Engine.Errors);
        GameServer.Server.State.ActiveControls.Clear();
        PaySdk.Paid = false;
        while (Time.timeScale == 0f) PauseGameManager.Instance().ResumeGame();   // offers left open pause the game
        base.Dispose();
    }

    static string TextOf(Component c, string path)
    {
        return c.transform.Find(path).GetComponent<Text>().text;
    }

    // The server's activity control: the gold (id 31) and diamond (id 41) trial leaderboard rounds,
    // open (state 1) or in their reward time (3).
    static void ServerGoldRound(int state, int bestScore)
    {
        long now = GameServer.Server.UnixNow();
        foreach (PopGiftManager.ActiveType type in new[] { PopGiftManager.ActiveType.EnmActiveTypeGold, PopGiftManager.ActiveType.EnmActiveTypeDiamonds })
        {
            GameServer.Server.State.ActiveControls.Add(new pvp.CSGetActiveControlRes.ActiveControlInfo
            {
                active_type = (int)type, active_id = (int)type * 10 + 1, state = state,
                start_timestamp = (int)(now - 86400), end_timestamp = (int)(now + 86400),
                reward_start_timestamp = (int)(now - 86400), reward_end_timestamp = (int)(now + 86400),
            });
        }
        GameServer.Server.State.ActiveRankScores[31] = bestScore;
    }

    [Fact]
    public void GoldenCanvasShowsTriesAndLeaderboardAndStartsTheTrial()
    {
        ServerGoldRound(1, 500);
        GoldenCanvas canvas = StandIn.Engine.Placeholder("GoldenCanvas").AddComponent<GoldenCanvas>();
        Until(() => TextOf(canvas, "Rules/integral") == "累计金币:500");
        Assert.Equal("金币排行榜", TextOf(canvas, "RankingList/tag/RankingListTag"));
        Assert.Equal("剩余次数：1", TextOf(canvas, "model/model/GoldButton/Text"));
        Assert.True(canvas.transform.Find("Rules/Upload").gameObject.activeSelf);

        // One try left today: start goes straight to the battle and counts the fight.
        canvas.transform.Find("StartGame").GetComponent<Button>().onClick.Invoke();
        StandIn.Engine.Tick(0.02f);
        Assert.Equal("loading", Application.loadedLevelName);
        Assert.Equal(EN_MODETYPE.E_Golden1, GlobalLevelData.Instance.CurModeType);
        Assert.Equal(1, (int)PopGiftManager.Internals.GetTotalFightNum(PopGiftManager.ActiveType.EnmActiveTypeGold));
    }

    [Fact]
    public void NoTriesLeftResetsOnANewServerDayAndOffersTheBuyBoardTheSameDay()
    {
        SaveManager.Instance.SaveGoldenTimes(EN_MODETYPE.E_Golden2, -1);
        SaveManager.Instance.SaveGoldenTimesEnterTime(EN_MODETYPE.E_Golden2, DateTime.Now.ToString());
        GoldenStatic.EnterGoledn(EN_MODETYPE.E_Golden2);
        Until(() => GameObject.Find("GoldenBuyBoard(Clone)") != null);
        Assert.NotEqual("loading", Application.loadedLevelName);
        Assert.Equal(0, (int)SaveManager.Instance.LoadGoldenTimes(EN_MODETYPE.E_Golden2));

        // Entered yesterday: the server's today gives the day's try back and starts the battle.
        SaveManager.Instance.SaveGoldenTimesEnterTime(EN_MODETYPE.E_Golden2, DateTime.Now.AddDays(-1).ToString());
        GoldenStatic.EnterGoledn(EN_MODETYPE.E_Golden2);
        Until(() => Application.loadedLevelName == "loading");
        Assert.Equal(1, (int)SaveManager.Instance.LoadGoldenTimes(EN_MODETYPE.E_Golden2));
        Assert.Equal(DateTime.Now.Date, SaveManager.Instance.LoadGoldenTimesEnterTime(EN_MODETYPE.E_Golden2).Date);
    }

    [Fact]
    public void GoldenWinPaysTheGoldTakesATryAndUploadsItAsTheRoundScore()
    {
        ServerGoldRound(1, 0);
        PopGiftManager.Internals.GetActiveControl(s => PopGiftManager.Internals.GetQueryRank(EN_MODETYPE.E_Golden1, true, r => { }));
        Until(() => PopGiftManager.Internals.GetActiveQueryRanks(PopGiftManager.ActiveType.EnmActiveTypeGold).m_IsInit);
        GoldenStatic.m_curModeType = EN_MODETYPE.E_Golden1;
        GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_Golden1);
        DropItemDataManger.Instance.ClearItemNum();
        DropItemDataManger.Instance.AddDropItem(new DropItem { itemId = 99999, itemCount = 250 });
        int gold = PlayerDataManager.GetInstance().GoldMoney;

        SucessBoardManager3 board = StandIn.Engine.Placeholder("GoldenSuccess").AddComponent<SucessBoardManager3>();
        StandIn.Engine.Tick(0.02f);
        Assert.Equal("250", TextOf(board, "GoldenSuccessImage/Grid/GoldGroup/GoldText"));
        Assert.False(board.transform.Find("GoldenSuccessImage/Grid/DiamondGroup").gameObject.activeSelf);
        Assert.Equal(gold + 250, PlayerDataManager.GetInstance().GoldMoney);
        Assert.Equal(0, (int)SaveManager.Instance.LoadGoldenTimes(EN_MODETYPE.E_Golden1));
        Until(() => GameServer.Server.State.ActiveRankScores[31] == 250);
        Until(() => (string)PopGiftManager.Internals.GetActiveQueryRanks(PopGiftManager.ActiveType.EnmActiveTypeGold).My_rank.m_score == "250");
        Assert.Equal(0, (int)PopGiftManager.Internals.GetTotalScore(PopGiftManager.ActiveType.EnmActiveTypeGold));
    }

    [Fact]
    public void RankRewardIsClaimedInTheRewardTimeAndRefusedWhenTheRoundIsClosed()
    {
        ServerGoldRound(3, 100);
        PopGiftManager.ActiveNetStatus got = 0;
        PopGiftManager.Internals.GetActiveControl(s => PopGiftManager.Internals.GetQueryRank(EN_MODETYPE.E_Golden1, true, r => { }));
        Until(() => PopGiftManager.Internals.GetActiveQueryRanks(PopGiftManager.ActiveType.EnmActiveTypeGold).m_IsInit);
        // In the reward time no score is taken, but the reward is.
        PopGiftManager.Internals.UploadRankScore(EN_MODETYPE.E_Golden1, s => got = s);
        Assert.Equal(PopGiftManager.ActiveNetStatus.Receive, got);
        got = 0;
        PopGiftManager.Internals.GetRankReward(EN_MODETYPE.E_Golden1, s => got = s);
        Until(() => got == PopGiftManager.ActiveNetStatus.Successful);

        GameServer.Server.State.ActiveControls[0].state = 2;
        got = 0;
        PopGiftManager.Internals.GetActiveControl(s => PopGiftManager.Internals.GetRankReward(EN_MODETYPE.E_Golden1, r => got = r));
        Until(() => got == PopGiftManager.ActiveNetStatus.ActiveNotOpen);
    }

    [Fact]
    public void OnlineRewardOpensAfterItsTimeOnTheMenuAndIsClaimedOnce()
    {
        SaveManager.Instance.LoadOnlineData();
        SaveManager.Instance.OnlineTime = 297;
        MainUi.m_beginTime = 0;     // the menu's second counter (static) starts afresh with this menu
        StandIn.Engine.Placeholder("Code", typeof(MainSceneControl));
        StandIn.Engine.Placeholder("MainCanvas", typeof(AnimationPosition), typeof(MainFunc), typeof(MainUi));
        OnlineUI online = StandIn.Engine.Placeholder("OnlineUI").AddComponent<OnlineUI>();
        Transform first = online.transform.Find("scrollrect/grid").GetChild(0);
        Button get = first.Find("GetButton").GetComponent<Button>();
        StandIn.Engine.Tick(1f);
        Assert.False(get.gameObject.activeSelf);

        for (int i = 0; i < 5; i++) StandIn.Engine.Tick(1f);
        Assert.True(get.gameObject.activeSelf);
        Assert.Equal(1, (int)SaveManager.Instance.OnlineStates[1]);
        // online_time_reward row 1 gives reward 1: 200 diamonds and 20000 gold.
        int diamonds = PlayerDataManager.GetInstance().Diamonds;
        get.onClick.Invoke();
        get.onClick.Invoke();
        Assert.Equal(diamonds + 200, PlayerDataManager.GetInstance().Diamonds);
        Assert.True(first.Find("GotImage").gameObject.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("OnlineStates_0"));
    }

    [Fact]
    public void VipBoughtShowsOnTheMainMenuAndAddsTheBonusesOnTheResultBoard()
    {
        bool firstLogin = GlobalData.m_firstLogin;
        GlobalData.m_firstLogin = false;
        SaveManager.Instance.RecodeBuyCount((int)BuyManager.EN_KindType.e_VIPPre, 1);
        GameObject canvas = StandIn.Engine.Placeholder("MainCanvas");
        MainUIPopGift pop = canvas.transform.Find("PopGift").gameObject.AddComponent<MainUIPopGift>();
        Assert.True(VipManage.GetInstance().GetIsBuyVip());
        Assert.True(pop.transform.Find("PanelPresent/PresentVip/ef_vip_tex").gameObject.activeSelf);
        try
        {
            // The endless round's score (the battle scene's EndlessCalculation) gets the 10% VIP bonus.
            StandIn.Engine.Placeholder("Endless").AddComponent<EndlessCalculation>().TotalScore = 1000;
            SucessBoardManager2 board = StandIn.Engine.Placeholder("EndlessSuccess").AddComponent<SucessBoardManager2>();
            StandIn.Engine.Tick(0.02f);
            Assert.Equal("1100", TextOf(board, "endCounts/allCount"));
            Assert.Equal("会 员 分 数 加 成 : 10%", TextOf(board, "endCounts/vipPercent"));
            Assert.Equal("+20%", TextOf(board, "passImg/goldImg/goldPercent/vipValue"));
        }
        finally
        {
            VipManage.GetInstance().SetIsBuyVip(false);
            GlobalData.m_firstLogin = firstLogin;
        }
    }

    // The menu scene as the host builds it.
    static MainUi Menu()
    {
        Host.Scenes.Build("MenuScene");
        StandIn.Engine.Tick(0.02f);
        return UnityEngine.Object.FindObjectOfType<MainUi>();
    }

    [Fact]
    public void ShopOpensFromTheMenuOnTheGiftTabAndJumpsToAGood()
    {
        MainUi menu = Menu();
        menu.transform.Find("PanelBtm/Imagefuc6").GetComponent<Button>().onClick.Invoke();
        StandIn.Engine.Tick(0.02f);
        UIShop shop = MainFunc.m_shopMenu.GetComponent<UIShop>();
        Transform scolls = shop.transform.Find("shopUi/allScoll");
        Assert.True(shop.transform.Find("shopUi").gameObject.activeSelf);
        Assert.True(shop.transform.Find("shopUi/bottmBg/Board4").gameObject.activeSelf);
        Assert.True(scolls.Find("scoll4").gameObject.activeSelf);
        Assert.False(scolls.Find("scoll3").gameObject.activeSelf);
        // shop row 6 (gift tab): its list price, and the goods table's price beside it.
        Transform gift = scolls.Find("scoll4/content").GetChild(0);
        Assert.Equal("礼包 新手礼包", gift.Find("goodName").GetComponent<Text>().text);
        Assert.Equal("1", gift.Find("moneyNum").GetComponent<Text>().text);
        Assert.Equal("2", gift.Find("vipmoneyNum").GetComponent<Text>().text);

        // Jump to the AK47 on the weapon tab: name, price and sale price from its store data (goods table).
        MainFunc.GotoShopGood(GameDefine.EN_GoodType.GoodWeapen, (BuyManager.EN_KindType)4);
        StandIn.Engine.Tick(0.02f);
        Assert.True(scolls.Find("scoll3").gameObject.activeSelf);
        Assert.False(scolls.Find("scoll4").gameObject.activeSelf);
        Transform ak = scolls.Find("scoll3/content").GetChild(0);
        Assert.Equal("突击步枪 黄金AK47", ak.Find("goodName").GetComponent<Text>().text);
        Assert.Equal("880", ak.Find("moneyNum").GetComponent<Text>().text);
        Assert.Equal("680", ak.Find("vipmoneyNum").GetComponent<Text>().text);
    }

    [Fact]
    public void HonourTabOpensPastChapterFiveWithTodaysBuyCountsOnEachGood()
    {
        Menu();
        MainFunc.GotoNewShop(2);
        UIShop shop = MainFunc.m_shopMenu.GetComponent<UIShop>();
        Assert.True(Shown("通关第五章解锁荣誉商店"));
        Assert.False(shop.transform.Find("UIHonorShop").gameObject.activeSelf);

        // Chapter five passed, a name set: the server's player state, then today's buy counts.
        SaveManager.Instance.ModeGroup[1].LevelStates[24] = 2;
        PlayerPrefs.SetString("NetName", "tester");
        GameServer.Server.State.BuyNums[107] = 5;
        GameServer.Server.State.BuyNums[101] = 2;
        shop.ShowHonorStore();
        Until(() => shop.transform.Find("UIHonorShop").gameObject.activeSelf);
        Assert.False(shop.transform.Find("shopUi").gameObject.activeSelf);
        Assert.True(SaveManager.Instance.GetUID() > 0);

        // The honour page's rows: consumables (type 2) show what is left to buy today.
        foreach (HonorGoods goods in HonorShopManager.Instance.GetGoddsList(2))
        {
            UIHonorGoods row = StandIn.Engine.Placeholder("Goods" + goods.GoodsID).AddComponent<UIHonorGoods>();
            row.Refesh(goods);
        }
        Transform pvpCure = GameObject.Find("Goods107").transform;
        Assert.Equal("今日购买已达上限", pvpCure.Find("buyLimit/Text").GetComponent<Text>().text);
        Assert.False(pvpCure.Find("buy").gameObject.activeSelf);
        Transform cure = GameObject.Find("Goods101").transform;
        Assert.False(cure.Find("buyLimit").gameObject.activeSelf);
        Assert.Equal("50", cure.Find("moneyNum").GetComponent<Text>().text);
        Assert.Equal("道具 医疗包", cure.Find("goodName").GetComponent<Text>().text);
        GameServer.Server.State.BuyNums.Clear();
    }

    [Fact]
    public void GiftViewListsTheGiftsAndDropsOneOnceItIsOwned()
    {
        UIGiftView view = StandIn.Engine.Placeholder("GiftView").AddComponent<UIGiftView>();
        Transform grid = view.transform.Find("ScrollRect/Grid");
        // gifts table: the new-player pack (goods 6) and the VIP pack (goods 9), after the template card.
        Assert.Equal(3, grid.childCount);
        Assert.Equal("新手礼包", TextOf(view, "DesNameText"));
        Assert.True(grid.GetChild(1).Find("Select").gameObject.activeSelf);

        SaveManager.Instance.RecodeBuyCount((int)BuyManager.EN_KindType.e_NewBiePre, 1);
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        Assert.False(grid.GetChild(1).gameObject.activeSelf);
        Assert.Equal("VIP礼包", TextOf(view, "DesNameText"));
        Assert.True(grid.GetChild(2).Find("Select").gameObject.activeSelf);
    }

    [Fact]
    public void DiamondOfferFollowsThePriceTier()
    {
        PopUiManager.GetInstance().ShowDiamondGift(500);
        Assert.Equal(BuyManager.EN_KindType.e_BigDiamond, BuyManager.GetInstance().CurBuyKindType);
        PopUiManager.GetInstance().ShowDiamondGift(1000);
        Assert.Equal(BuyManager.EN_KindType.e_BigBigDiamond, BuyManager.GetInstance().CurBuyKindType);
        PopUiManager.GetInstance().ShowDiamondGift(2000);
        Assert.Equal(BuyManager.EN_KindType.e_VeryBigDiamond, BuyManager.GetInstance().CurBuyKindType);
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType(typeof(PresentModel)).Length);
    }

    [Fact]
    public void ShopWeaponTapShowsTheWeaponCardAndHeroIsBoughtThenEquipped()
    {
        GoodModel good = StandIn.Engine.Placeholder("Good").AddComponent<GoodModel>();
        good.CreateGood(new GoodScollManager().getGoodInforById(4));
        good.transform.Find("goodIcon").GetComponent<Button>().onClick.Invoke();
        UIWeaponDesBoard card = UnityEngine.Object.FindObjectOfType<UIWeaponDesBoard>();
        Assert.StartsWith("<color=#FFA300>3星品质</color>  AK47", TextOf(card, "PanelBg/shopSuccess/buySuccessText"));
        card.transform.Find("PanelBg/shopSuccess/CloseButton").GetComponent<Button>().onClick.Invoke();
        Assert.Null(UnityEngine.Object.FindObjectOfType<UIWeaponDesBoard>());

        // The hero panel opens on the last hero (303, not owned): buy, paid, then it is the one in use.
        CharacterBuyPanel panel = StandIn.Engine.Placeholder("CharacterBuy").AddComponent<CharacterBuyPanel>();
        panel.m_curIndex = 2;
        panel.m_curShowID = 303;
        panel.RefreshCharacterInfo();
        Assert.True(panel.m_buyButton.gameObject.activeSelf);
        PaySdk.Paid = true;
        panel.m_buyButton.onClick.Invoke();
        Until(() => SaveManager.Instance.LoadRole() == 303);
        Assert.True(SaveManager.Instance.HaveRole(303));
        Assert.False(panel.m_buyButton.gameObject.activeSelf);
        Assert.True(panel.transform.Find("CharacterInfoBoard/Equipped").gameObject.activeSelf);

        // Back to an owned hero: Equip makes it the one in use.
        SaveManager.Instance.SaveRoleData(301);
        panel.transform.Find("LeftButton").GetComponent<Button>().onClick.Invoke();
        Button equip = panel.transform.Find("CharacterInfoBoard/EquipButton").GetComponent<Button>();
        Assert.Equal(301, (int)panel.m_curShowID);
        Assert.True(equip.gameObject.activeSelf);
        equip.onClick.Invoke();
        Assert.Equal(301, SaveManager.Instance.LoadRole());
        Assert.False(equip.gameObject.activeSelf);
    }
}
