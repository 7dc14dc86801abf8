using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Trials, money activities, online rewards and the shop screens, driven through the
// game's own code against the game-server stand-in.
public class ShopTests : GameTest
{
    public ShopTests()
    {
        GameServer.Server.State.ActiveControls.Clear();
        GameServer.Server.State.ActiveRankScores.Clear();
        GameServer.Server.State.ActiveRankOthers.Clear();
        InitData();
    }

    public override void Dispose()
    {
        // the server's rounds as it starts with them
        GameServer.Server.State.ActiveControls = new GameServer.GameState().ActiveControls;
        Assert.Empty(StandIn.Engine.Errors);
        PaySdk.Paid = false;
        base.Dispose();
    }

    internal static string TextOf(Component c, string path)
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
    public void GoldenButtonShowsTriesAndTheRankingItsTrialPaysTheGoldTakenTakesTheTryAndUploadsTheScore()
    {
        ServerGoldRound(1, 0);
        GameServer.Server.State.ActiveRankOthers[31] = new List<pvp.RankInfo> { new pvp.RankInfo { name = "ace", score = 900 } };
        PlayerPrefs.SetInt("UID", GameServer.Server.State.AddPlayer(GameServer.Server.State.NextUid++, "tester").uid);
        PlayerPrefs.SetString("NetName", "tester");
        // a seasoned hero (level 10: 1500 HP) lives through the trial's fire
        Player.P_playerData.m_level = 10;
        SaveManager.Instance.SavePlayerData(Player.P_playerData);
        SaveManager.Instance.SaveFirstGame(1);
        StandIn.Engine.SceneTable = Host.Scenes.Build;
        BattleTests.ToMenu(10);
        Until(() => PopGiftManager.Internals.ActiveControls.m_IsActiveControl);   // the title's read of the rounds answered
        Click(GameObject.Find("MainCanvas").transform, "SelectMode/Mode/GoldenButton");
        Until(() => MainFunc.GoldenCanvas != null && TextOf(MainFunc.GoldenCanvas.transform, "Rules/integral") == "累计金币:0");
        Transform canvas = MainFunc.GoldenCanvas.transform;
        Assert.Equal("金币排行榜", TextOf(canvas, "RankingList/tag/RankingListTag"));
        Assert.Equal("剩余次数：1", TextOf(canvas, "model/model/GoldButton/Text"));
        Assert.True(canvas.Find("Rules/Upload").gameObject.activeSelf);
        // the rows after the row template: the rival first, then the player
        Transform rows = canvas.Find("RankingList/list/GridCont");
        Assert.Equal(3, rows.childCount);
        Assert.Equal("ace", TextOf(rows.GetChild(1), "Name"));
        Assert.Equal("2", TextOf(rows.GetChild(2), "Ranking"));

        // One try left today: start goes straight to the battle and counts the fight.
        Click(canvas, "StartGame");
        Assert.Equal(EN_MODETYPE.E_Golden1, GlobalLevelData.Instance.CurModeType);
        Assert.Equal(1, (int)PopGiftManager.Internals.GetTotalFightNum(PopGiftManager.ActiveType.EnmActiveTypeGold));
        Until(() => Application.loadedLevelName == "PlayScene_Base");
        Run(3f);

        // he fights through the trial's waves: its board pays the gold they dropped
        int gold = Player.GoldMoney;
        SucessBoardManager3 board = null;
        BattleTests.FightUntil(() => (board = UnityEngine.Object.FindObjectOfType<SucessBoardManager3>()) != null);
        Run(0.2f);
        int taken = DropItemDataManger.Instance.GetDropRealItemNumByType((int)DropItemDataManger.EN_DropItemType.e_gold);
        Assert.True(taken > 0);
        Assert.Equal(taken.ToString(), TextOf(board, "GoldenSuccessImage/Grid/GoldGroup/GoldText"));
        Assert.False(board.transform.Find("GoldenSuccessImage/Grid/DiamondGroup").gameObject.activeSelf);
        Assert.Equal(gold + taken, Player.GoldMoney);
        Assert.Equal(0, (int)SaveManager.Instance.LoadGoldenTimes(EN_MODETYPE.E_Golden1));
        Until(() => GameServer.Server.State.ActiveRankScores[31] == taken);

        // the board's exit leaves the battle for the golden screen
        Click(board.transform, "GoldenSuccessImage/exit");
        Until(() => Application.loadedLevelName == "MenuScene" && MainFunc.GoldenCanvas != null && MainFunc.GoldenCanvas.activeInHierarchy);
        Assert.Same(MainFunc.GoldenCanvas, MainFunc.m_currentMenu);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void NoTriesLeftTheTrialAsksTheServersDateOffersTheBuyBoardThatDayRefusesAnotherDeviceDateAndResetsOnANewDay()
    {
        // an earlier run's save: today's try spent
        ServerGoldRound(1, 0);
        PlayerPrefs.SetInt("GoldenTimes" + (int)EN_MODETYPE.E_Golden1, 0);
        SaveManager.Instance.SaveGoldenTimesEnterTime(EN_MODETYPE.E_Golden1, DateTime.Now.ToString());
        PlayerPrefs.SetInt("UID", GameServer.Server.State.AddPlayer(GameServer.Server.State.NextUid++, "tester").uid);
        PlayerPrefs.SetString("NetName", "tester");
        Click(Menu().transform, "SelectMode/Mode/GoldenButton");
        Transform canvas = MainFunc.GoldenCanvas.transform;
        Click(canvas, "StartGame");
        Until(() => GameObject.Find("GoldenBuyBoard(Clone)") != null);
        Assert.NotEqual("loading", Application.loadedLevelName);
        Assert.Equal(0, (int)SaveManager.Instance.LoadGoldenTimes(EN_MODETYPE.E_Golden1));
        Click(GameObject.Find("GoldenBuyBoard(Clone)").transform, "CloseButton");

        // The server's date three days on: the device's date is refused and the server's kept as the entry date.
        DateTime serverUtc = DateTime.UtcNow.Date.AddDays(3).AddHours(4);
        GameServer.Server.Clock = () => serverUtc;
        Click(canvas, "StartGame");
        Until(() => SaveManager.Instance.LoadGoldenTimesEnterTime(EN_MODETYPE.E_Golden1).Date == serverUtc.ToLocalTime().Date);
        Assert.True(Shown("本地时间和服务器时间不同步\n\n请修改本地时间后重登游戏再试"));
        Assert.Equal(0, (int)SaveManager.Instance.LoadGoldenTimes(EN_MODETYPE.E_Golden1));

        // A later run, entered yesterday: the server's today gives the day's try back and starts the battle.
        GameServer.Server.Clock = () => DateTime.UtcNow;
        StandIn.Engine.Reset();
        SaveManager.Instance.SaveGoldenTimesEnterTime(EN_MODETYPE.E_Golden1, DateTime.Now.AddDays(-1).ToString());
        Click(Menu().transform, "SelectMode/Mode/GoldenButton");
        Click(MainFunc.GoldenCanvas.transform, "StartGame");
        Until(() => Application.loadedLevelName == "loading");
        Assert.Equal(1, (int)SaveManager.Instance.LoadGoldenTimes(EN_MODETYPE.E_Golden1));
        Assert.Equal(DateTime.Now.Date, SaveManager.Instance.LoadGoldenTimesEnterTime(EN_MODETYPE.E_Golden1).Date);
    }

    // In the round's reward time the golden screen lists its ranks; once the round is closed it says so.
    [Fact]
    public void GoldenScreenListsTheRanksInTheRewardTimeAndAClosedRoundAsNotOpen()
    {
        ServerGoldRound(3, 100);
        GameServer.Server.State.ActiveRankOthers[31] = new List<pvp.RankInfo> { new pvp.RankInfo { name = "ace", score = 900 } };
        PlayerPrefs.SetInt("UID", GameServer.Server.State.AddPlayer(GameServer.Server.State.NextUid++, "tester").uid);
        PlayerPrefs.SetString("NetName", "tester");
        StandIn.Engine.SceneTable = Host.Scenes.Build;
        BattleTests.ToMenu(10);
        Until(() => PopGiftManager.Internals.ActiveControls.m_IsActiveControl);   // the title's read of the rounds answered
        Transform menu = GameObject.Find("MainCanvas").transform;
        Click(menu, "SelectMode/Mode/GoldenButton");
        Until(() => MainFunc.GoldenCanvas != null && TextOf(MainFunc.GoldenCanvas.transform, "Rules/integral") == "累计金币:100");
        Transform canvas = MainFunc.GoldenCanvas.transform;
        Assert.Equal("ace", TextOf(canvas.Find("RankingList/list/GridCont").GetChild(1), "Name"));

        // the round over (its reward time too): the screen opened again shows it not open, with no ranks
        foreach (pvp.CSGetActiveControlRes.ActiveControlInfo round in GameServer.Server.State.ActiveControls)
        {
            round.state = 2;
            round.end_timestamp = round.reward_end_timestamp = (int)GameServer.Server.UnixNow() - 60;
        }
        Click(GameObject.Find("BackButton").transform, "");
        Run(0.5f);
        Click(menu, "SelectMode/Mode/GoldenButton");
        Until(() => TextOf(canvas, "Rules/integral") == "活动未开启!");
        Assert.False(canvas.Find("RankingList/list/GridCont").gameObject.activeSelf);
        Assert.False(canvas.Find("Rules/Upload").gameObject.activeSelf);
    }

    // A schedule without the diamond round: the golden screen's chain of rank requests ends, and its refresh lists the gold ranks.
    [Fact]
    public void GoldenScreenRefreshesTheGoldRanksWhenTheServerSchedulesNoDiamondRound()
    {
        ServerGoldRound(1, 100);
        GameServer.Server.State.ActiveControls.RemoveAll(a => a.active_type == (int)PopGiftManager.ActiveType.EnmActiveTypeDiamonds);
        GameServer.Server.State.ActiveRankOthers[31] = new List<pvp.RankInfo> { new pvp.RankInfo { name = "ace", score = 900 } };
        PlayerPrefs.SetInt("UID", GameServer.Server.State.AddPlayer(GameServer.Server.State.NextUid++, "tester").uid);
        PlayerPrefs.SetString("NetName", "tester");
        StandIn.Engine.SceneTable = Host.Scenes.Build;
        BattleTests.ToMenu(10);
        Until(() => PopGiftManager.Internals.ActiveControls.m_IsActiveControl);
        Click(GameObject.Find("MainCanvas").transform, "SelectMode/Mode/GoldenButton");
        Until(() => PopGiftManager.Internals.GetActiveQueryRanks(PopGiftManager.ActiveType.EnmActiveTypeGold).m_IsInit);   // the gold ranks answered
        Run(0.5f);
        Transform canvas = MainFunc.GoldenCanvas.transform;
        Click(canvas, "name/refreshbutton");
        Until(() => TextOf(canvas, "Rules/integral") == "累计金币:100");
        Assert.Equal("ace", TextOf(canvas.Find("RankingList/list/GridCont").GetChild(1), "Name"));
    }

    [Fact]
    public void VipBoughtShowsOnTheMainMenuAndAddsItsGoldBonusOnTheWinBoard()
    {
        SaveManager.Instance.RecodeBuyCount((int)BuyManager.EN_KindType.e_VIPPre, 1);
        StandIn.Engine.SceneTable = Host.Scenes.Build;
        BattleTests.ToMenu(0);
        Assert.True(VipManage.GetInstance().GetIsBuyVip());
        Assert.True(GameObject.Find("MainCanvas").transform.Find("PopGift/PanelPresent/PresentVip/ef_vip_tex").gameObject.activeSelf);

        // level 1 won: the board shows the 20% gold bonus, and the level's 110 coins and the 40 dropped are paid with it
        BattleTests.EnterLevel(1);
        int gold = Player.GoldMoney;
        BattleTests.FightUntilWon();
        Transform board = EnemyBornManager.Instance.m_sceneUI.transform.Find("Canvas/resultSucess/resultSucessImage");
        Run(5f);
        Assert.Equal("+20%", TextOf(board, "passImg/goldImg/goldPercent/vipValue"));
        Click(board, "exitButtonFirst");
        Until(() => Application.loadedLevelName == "MenuScene");
        Assert.Equal(gold + (int)GlobalData.GetDropCount(180), Player.GoldMoney);
    }

    // An earlier run's save holding this many diamonds.
    internal static void SavedDiamonds(int diamonds)
    {
        Player.P_playerinfo.m_Diamonds = diamonds;
        SaveManager.Instance.SavePlayerInfo(Player.P_playerinfo);
        SaveManager.Instance.SaveFirstGame(1);
    }

    // The offers on screen (the pay points the menu and the shop push), each closed by its own button.
    internal static void CloseOffers()
    {
        for (PresentModel offer; (offer = UnityEngine.Object.FindObjectOfType<PresentModel>()) != null; )
        {
            Click(offer.transform, "CurUi/GiftBoard/CloseButton");
        }
    }

    // The menu from the title's start, its offers closed.
    static MainUi Menu()
    {
        BattleTests.ToMenu(0);
        CloseOffers();
        return UnityEngine.Object.FindObjectOfType<MainUi>();
    }

    // The menu's shop button (the guide shields taps while the shop comes in), its offer closed.
    internal static UIShop OpenShop()
    {
        Click(Menu().transform, "PanelBtm/Imagefuc6");
        Run(1f);
        CloseOffers();
        return MainFunc.m_shopMenu.GetComponent<UIShop>();
    }

    // The shop cell (or honour row) showing this name.
    internal static Transform Cell(Transform content, string name)
    {
        foreach (Transform cell in content)
        {
            if (cell.Find("goodName").GetComponent<Text>().text == name) return cell;
        }
        return null;
    }

    // The shop from the menu's shop button, on this tab; the cell showing this name.
    internal static Transform ShopCell(int tab, string name)
    {
        UIShop shop = OpenShop();
        Click(shop.transform, "shopUi/bottmBg/Icon" + tab);
        Run(1f);   // the weapon tab's guide shields taps a moment
        return Cell(shop.transform.Find("shopUi/allScoll/scoll" + tab + "/content"), name);
    }

    [Fact]
    public void ShopTabsSwitchAndAGunBoughtAtItsSalePriceShowsAsOwnedAtOnce()
    {
        SavedDiamonds(1380);
        UIShop shop = OpenShop();
        Transform scolls = shop.transform.Find("shopUi/allScoll");
        Assert.True(shop.transform.Find("shopUi/bottmBg/Board4").gameObject.activeSelf);
        Assert.True(scolls.Find("scoll4").gameObject.activeSelf);
        // shop row 6 (gift tab): its list price, and the goods table's price beside it.
        Transform gift = scolls.Find("scoll4/content").GetChild(0);
        Assert.Equal("礼包 新手礼包", TextOf(gift, "goodName"));
        Assert.Equal("1", TextOf(gift, "moneyNum"));
        Assert.Equal("2", TextOf(gift, "vipmoneyNum"));

        // The weapon tab: the AK47 at 880, on sale for 680 (goods table), which is what is charged.
        Click(shop.transform, "shopUi/bottmBg/Icon3");
        Run(1f);
        Assert.True(scolls.Find("scoll3").gameObject.activeSelf);
        Assert.False(scolls.Find("scoll4").gameObject.activeSelf);
        Assert.True(shop.transform.Find("shopUi/bottmBg/Board3").gameObject.activeSelf);
        Transform ak = Cell(scolls.Find("scoll3/content"), "突击步枪 黄金AK47");
        Assert.Equal("880", TextOf(ak, "moneyNum"));
        Assert.Equal("680", TextOf(ak, "vipmoneyNum"));
        Click(ak, "buy");
        Assert.Equal(700, Player.Diamonds);
        Assert.False(WeaponDataManager.instance.IsNoHaveGunById((int)GameDefine.GunID.G_AK47));

        // Owned at once: the cell (now after the unowned ones) shows it owned, with no buy button left.
        ak = Cell(scolls.Find("scoll3/content"), "突击步枪 黄金AK47");
        Assert.True(ak.Find("haveImg").gameObject.activeSelf);
        Assert.False(ak.Find("buy").gameObject.activeSelf);
        Assert.Equal(1, GunDataManager.Instance.GetSameGun((int)GameDefine.GunID.G_AK47));
    }

    [Fact]
    public void HonourTabOpensPastChapterFiveListsTheGoodsAndBuysOneWithHonour()
    {
        UIShop shop = OpenShop();
        Tap(shop.transform.Find("ToggleGroup/HonorToggle").GetComponent<Toggle>());
        Assert.True(Shown("通关第五章解锁荣誉商店"));
        Assert.False(shop.transform.Find("UIHonorShop").gameObject.activeSelf);

        // A later run: chapter five passed, a name set, a PVP player with 60 honour; the server's buy counts for today.
        StandIn.Engine.Reset();
        SavedLevels(25);
        PlayerPrefs.SetString("NetName", "tester");
        GameServer.GameState state = GameServer.Server.State;
        pvp.UserInfo me = state.AddPlayer(state.NextUid++, "tester");
        me.honor = 60;
        PlayerPrefs.SetInt("UID", me.uid);
        state.BuyNums[107] = 5;
        shop = OpenShop();
        Tap(shop.transform.Find("ToggleGroup/HonorToggle").GetComponent<Toggle>());
        Until(() => shop.transform.Find("UIHonorShop").gameObject.activeSelf);
        Assert.False(shop.transform.Find("shopUi").gameObject.activeSelf);

        // One row per honour good (honorshop table); consumables show what is left to buy today.
        Transform rows = shop.transform.Find("UIHonorShop/goodsScoll/content");
        Assert.Equal(5, rows.childCount);
        Transform pvpCure = Cell(rows, "道具 PVP医疗包");
        Assert.Equal("今日购买已达上限", TextOf(pvpCure, "buyLimit/Text"));
        Assert.False(pvpCure.Find("buy").gameObject.activeSelf);
        Transform cure = Cell(rows, "道具 医疗包");
        Assert.Equal("50", TextOf(cure, "moneyNum"));

        // 50 of the 60 honour buys a cure bag (through the server); the 10 left are refused on the device.
        int cures = ItemManager.instance.getItemNumById((int)GameDefine.itemIDs.E_PvpCure);
        Click(cure, "buy");
        Until(() => ItemManager.instance.getItemNumById((int)GameDefine.itemIDs.E_PvpCure) == cures + 1);
        Assert.Equal(10f, me.honor);
        Click(cure, "buy");
        Assert.True(Shown("荣誉币不足"));
        Assert.Equal(cures + 1, ItemManager.instance.getItemNumById((int)GameDefine.itemIDs.E_PvpCure));
        state.BuyNums.Clear();
    }

    // A shop good short of diamonds opens the offer its price tier calls for, or its gun's themed gift.
    [Fact]
    public void DiamondOfferFollowsThePriceTier()
    {
        // an earlier run's save: 30 diamonds, the FAL owned
        SaveManager.Instance.SaveGunData(new GunData { UniqueID = 50, WeaponID = 1103, WeaponStar = 3, Status = 1 });
        SaveManager.Instance.SaveGunDataIndex(50);
        SavedDiamonds(30);
        // the gold pack (20 diamonds): bought with diamonds, no payment order; again with the 10 left, its price (660 or
        // less) calls for the big diamond offer, closed by its own button
        Transform gold = ShopCell(2, "金币 一袋金币");
        int coins = Player.GoldMoney, orders = PaySdk.Orders.Count;
        Click(gold, "buy");
        Assert.Equal(10, Player.Diamonds);
        Assert.Equal(coins + 5000, Player.GoldMoney);
        Assert.Equal(orders, PaySdk.Orders.Count);
        Click(gold, "buy");
        Assert.Equal(coins + 5000, Player.GoldMoney);
        Assert.Equal(BuyManager.EN_KindType.e_BigDiamond, BuyManager.GetInstance().CurBuyKindType);
        Assert.True(PresentModel.m_isDeficiency);
        Click(UnityEngine.Object.FindObjectOfType<PresentModel>().transform, "CurUi/GiftBoard/CloseButton");
        Run(0.1f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<PresentModel>());

        // the golden AK47 (680) while neither it nor the M82A1 is owned: its themed gift, the best god pack
        Transform weapons = MainFunc.m_shopMenu.transform.Find("shopUi/allScoll/scoll3/content");
        Click(MainFunc.m_shopMenu.transform, "shopUi/bottmBg/Icon3");
        Run(1f);
        Click(Cell(weapons, "突击步枪 黄金AK47"), "buy");
        Assert.Equal(BuyManager.EN_KindType.e_BestPre, BuyManager.GetInstance().CurBuyKindType);
        Assert.True(WeaponDataManager.instance.IsNoHaveGunById((int)GameDefine.GunID.G_AK47));
        Click(UnityEngine.Object.FindObjectOfType<PresentModel>().transform, "CurUi/GiftBoard/CloseButton");
        Run(0.1f);

        // the FRF2 (680) with the FAL owned: the bigger diamond offer (661 to 1875)
        Click(Cell(weapons, "狙击步枪 FRF2"), "buy");
        Assert.Equal(BuyManager.EN_KindType.e_BigBigDiamond, BuyManager.GetInstance().CurBuyKindType);
        Assert.Equal(10, Player.Diamonds);
    }

    [Fact]
    public void ShopWeaponTapShowsTheWeaponCard()
    {
        Click(ShopCell(3, "突击步枪 黄金AK47"), "goodIcon");
        UIWeaponDesBoard card = UnityEngine.Object.FindObjectOfType<UIWeaponDesBoard>();
        Assert.StartsWith("<color=#FFA300>3星品质</color>  AK47", TextOf(card, "PanelBg/shopSuccess/buySuccessText"));
        Click(card.transform, "PanelBg/shopSuccess/CloseButton");
        Assert.Null(UnityEngine.Object.FindObjectOfType<UIWeaponDesBoard>());
    }

    [Fact]
    public void HeroIsBoughtThenEquipped()
    {
        // The menu's hero button opens the hero panel on the last hero (303, not owned): buy, paid, then it is the one in use.
        Transform menu = Menu().transform;
        Click(menu, "BriefInformation/CharacterSwitchButton");
        Run(0.5f);
        CharacterBuyPanel panel = menu.Find("UIPanel/CharacterBuy").GetComponent<CharacterBuyPanel>();
        Assert.True(panel.gameObject.activeInHierarchy);
        Assert.Equal((int)GameDefine.CHARACTER.C_YueGirl, (int)panel.m_curShowID);
        Assert.True(panel.m_buyButton.gameObject.activeSelf);
        PaySdk.Paid = true;
        Tap(panel.m_buyButton);
        Until(() => SaveManager.Instance.LoadRole() == (int)GameDefine.CHARACTER.C_YueGirl);
        Assert.True(SaveManager.Instance.HaveRole((int)GameDefine.CHARACTER.C_YueGirl));
        Assert.False(panel.m_buyButton.gameObject.activeSelf);
        Assert.True(panel.transform.Find("CharacterInfoBoard/Equipped").gameObject.activeSelf);

        // Back to an owned hero: Equip makes it the one in use.
        Click(panel.transform, "LeftButton");
        Button equip = panel.transform.Find("CharacterInfoBoard/EquipButton").GetComponent<Button>();
        Assert.Equal(PlayerDataManager.DEFAULT_ROLE, (int)panel.m_curShowID);
        Assert.True(equip.gameObject.activeSelf);
        Tap(equip);
        Assert.Equal(PlayerDataManager.DEFAULT_ROLE, SaveManager.Instance.LoadRole());
        Assert.False(equip.gameObject.activeSelf);
    }
}
