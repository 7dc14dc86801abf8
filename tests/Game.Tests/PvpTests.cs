using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The PVP base, the async arena, rankings and weapon fragments, run through the first-commit code
// against the game-server stand-in.
public class PvpTests : GameTest
{
    // An earlier run's save (its weapons, items and player) for the title to read.
    public PvpTests()
    {
        InitData();
        SaveManager.Instance.SaveFirstGame(1);
    }

    // A registered player known to the server (with this honour) and saved as this client's UID.
    static pvp.UserInfo NewPlayer(string name, float honor = 0)
    {
        GameServer.GameState state = GameServer.Server.State;
        pvp.UserInfo me = state.AddPlayer(state.NextUid++, name);
        me.honor = honor;
        PlayerPrefs.SetInt("UID", me.uid);
        SaveManager.Instance.SavePlayerNetName(name);
        return me;
    }

    public override void Dispose()
    {
        FunctionSwitch.m_isDebug = false;
        Assert.Empty(StandIn.Engine.Errors);
        base.Dispose();
    }

    // The host's start: the title, its start button, loading, the menu, for a player who has cleared level 25 (the
    // base opens then).
    internal static Transform ToMenu()
    {
        SavedLevels(26);
        StandIn.Engine.SceneTable = Host.Scenes.Build;
        TitleMain.m_isInit = true;
        TitleMain.isOnClickLogin = false;
        EndProcess();
        Application.LoadLevel("TitleScene");
        Run(6.5f);
        Tap(TitleMain.Instance.transform.Find("TitleCanvas/MainPanel/startGame").GetComponent<EnterGame>());
        Until(() => Application.loadedLevelName == "MenuScene");
        Run(0.5f);
        return GameObject.Find("MainCanvas").transform;
    }

    // The menu's base button (Imagefuc5): the base screen once its server chain has answered.
    static Transform EnterBase()
    {
        Click(ToMenu(), "PanelBtm/Imagefuc5");
        Until(() => MainFunc.m_baseMenu != null && MainFunc.m_baseMenu.activeInHierarchy);
        return MainFunc.m_baseMenu.transform;
    }

    // The mode select's PVP button, then the arena's own: the arena once the player's state has answered.
    static Transform EnterArena()
    {
        Click(ToMenu(), "SelectMode/Mode/PvpButton");
        Transform arena = MainFunc.m_PVPCanvas.transform;
        Click(arena, "ModeSelectionPanel/PVP_Button");
        Until(() => arena.Find("root").gameObject.activeSelf);
        return arena;
    }

    static string TextOf(Transform t, string path)
    {
        return t.Find(path).GetComponent<Text>().text;
    }

    [Fact]
    public void BaseOpensFromTheMenuWithThePlayersOwnBaseAndUpgradesAStoneOnlyWithStones()
    {
        GameServer.GameState state = GameServer.Server.State;
        pvp.UserInfo me = NewPlayer("base_me");
        me.score = 150;
        me.win = 2;
        me.failed = 1;
        state.BaseOf(me.uid).exp = 120;
        state.FinancialLevels[me.uid] = 2;
        state.Robbers[me.uid] = new List<pvp.RobBaseInfo> { new pvp.RobBaseInfo { gold = 100, honor = 2 }, new pvp.RobBaseInfo { gold = 100, honor = 2 } };
        // another player's base is his own
        state.BaseOf(state.AddPlayer(state.NextUid++, "base_other").uid).stone_list[0].level = 3;
        ItemManager.instance.SetItemNum(BaseEnergyData.STONE_ITEM_ID, 2);

        Transform ui = EnterBase();
        Assert.Equal("base_me", TextOf(ui, "Panel/BasePanel/InfoPanel/NamePanel/Name"));
        Assert.Equal("2", TextOf(ui, "Panel/BasePanel/InfoPanel/NamePanel/BaseLevel"));
        Assert.Equal("胜率：66%", TextOf(ui, "Panel/LogPanel/ReportPanel/AttackWinRatio"));
        Assert.Equal("LV.2", TextOf(ui, "Panel/FinanceButton/LvText"));
        Assert.Equal("等级.1", TextOf(ui, "Panel/AttackEnergyButton/Level"));
        Assert.Contains("金币100", TextOf(ui, "Panel/LogPanel/LogText"));
        // the robberies not seen yet have one notice, closed by its button
        RobbedNoticeBoard notice = UnityEngine.Object.FindObjectOfType<RobbedNoticeBoard>();
        Assert.Equal("基地被掠夺：金币100 钻石0 荣誉2\n基地被掠夺：金币100 钻石0 荣誉2\n", TextOf(notice.transform, "Board/LogText"));
        Click(notice.transform, "Board/CloseButton");
        Run(0.1f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<RobbedNoticeBoard>());
        Assert.Equal(1, state.Robbers[me.uid][0].robstate);

        // two stones, two needed
        Click(ui, "Panel/AttackEnergyButton");
        Transform panel = ui.Find("Panel/UpgradePanel");
        Assert.True(panel.gameObject.activeSelf);
        Click(panel, "Root/UpgradeButton");
        Until(() => BaseManager.Instance.AttackEnergy.Level == 2);
        Assert.Equal(2, state.BaseOf(me.uid).stone_list[0].level);
        Assert.Equal(0, ItemManager.instance.getItemNumById(BaseEnergyData.STONE_ITEM_ID));
        Assert.Equal("等级.2", TextOf(ui, "Panel/AttackEnergyButton/Level"));

        // none left: refused
        Click(panel, "Root/UpgradeButton");
        Run(0.3f);
        Assert.True(Shown("基石不足\n\n无法升级能量石"));
        Assert.Equal(2, state.BaseOf(me.uid).stone_list[0].level);
        Assert.Equal(3, state.BaseOf(state.NextUid - 1).stone_list[0].level);
    }

    [Fact]
    public void QuickRepeatedUpgradesStopAtTheStonesHeldAndAtTheTablesMaxLevel()
    {
        pvp.UserInfo me = NewPlayer("quick_me");
        ItemManager.instance.SetItemNum(BaseEnergyData.STONE_ITEM_ID, 2);
        Transform ui = EnterBase();
        Click(ui, "Panel/DefenseEnergyButton");
        Transform panel = ui.Find("Panel/UpgradePanel");
        // two taps before the first answer: the stones held pay for one (2), not for the next (4)
        Click(panel, "Root/UpgradeButton");
        Click(panel, "Root/UpgradeButton");
        Until(() => BaseManager.Instance.DefenseEnergy.Level == 2);
        Run(0.5f);
        Assert.Equal(2, GameServer.Server.State.BaseOf(me.uid).stone_list[1].level);

        // a later run with plenty (20 stones got meanwhile): three taps, and level 3 is the table's last
        StandIn.Engine.Reset();
        ItemManager.instance.SetItemNum(BaseEnergyData.STONE_ITEM_ID, 20);
        ui = EnterBase();
        panel = ui.Find("Panel/UpgradePanel");
        Click(ui, "Panel/DefenseEnergyButton");
        for (int i = 0; i < 3; i++) Click(panel, "Root/UpgradeButton");
        Until(() => BaseManager.Instance.DefenseEnergy.Level == 3);
        Run(0.5f);
        Assert.Equal(3, GameServer.Server.State.BaseOf(me.uid).stone_list[1].level);
        Assert.Equal("等级.3", TextOf(ui, "Panel/DefenseEnergyButton/Level"));
        Assert.Equal(16, ItemManager.instance.getItemNumById(BaseEnergyData.STONE_ITEM_ID));
    }

    [Fact]
    public void FinanceUpgradePaysHonourAndRefreshesTheLevel()
    {
        NewPlayer("finance_me", 500);
        Transform ui = EnterBase();

        Click(ui, "Panel/FinanceButton");
        Click(ui, "Panel/FinancePanel/UpgradeButton");
        Until(() => BaseManager.Instance.BaseFinanceInfo.Level == 2);
        Assert.Equal(400f, (float)CurrencyManager.Instance.Honor);
        Assert.Equal("LV.2", TextOf(ui, "Panel/FinanceButton/LvText"));
    }

    [Fact]
    public void ArenaAloneOnTheServerGetsAUidAndFightsTheServersOpponentInAFortBattle()
    {
        GameServer.Server.State = new GameServer.GameState();
        SaveManager.Instance.SavePlayerNetName("arena_me");
        Transform arena = EnterArena();
        int uid = SaveManager.Instance.GetUID();
        Assert.NotEqual(0, uid);
        Assert.Equal(uid, PVPData.Instance.NetPlayerUserInfo.uid);

        Click(arena, "root/RankPanel/StartButton");
        Until(() => Application.loadedLevelName == "loading_PVP");
        Assert.Equal(uid, PVPData.Instance.AttackerInfo.m_UID);
        Assert.Equal(GameServer.Server.State.HeldName, PVPData.Instance.DefenderInfo.m_name);
        Assert.NotEqual(uid, PVPData.Instance.DefenderInfo.m_UID);
        Assert.True(PVPData.Instance.AttackerInfo.m_combatPower > 0);
        Assert.Equal(PVPData.Instance.AttackerInfo.m_combatPower, PVPData.Instance.DefenderInfo.m_combatPower);
        // the versus screen shows both players for three seconds, then the fort battle loads
        Run(0.2f);
        Transform panel = GameObject.Find("loading_PVP").transform.Find("Panel");
        Assert.Equal("arena_me", TextOf(panel, "AttackerImage/AttackerPanel/Name"));
        Assert.Equal(GameServer.Server.State.HeldName, TextOf(panel, "DefenderImage/DefenderPanel/Name"));
        Assert.Equal(PVPData.Instance.AttackerInfo.m_combatPower.ToString(), TextOf(panel, "AttackerImage/AttackerPanel/CombatPower"));
        Assert.Equal(PVPData.Instance.DefenderInfo.m_combatPower.ToString(), TextOf(panel, "DefenderImage/DefenderPanel/CombatPower"));
        Assert.False(string.IsNullOrEmpty(TextOf(panel, "TextTip")));
        Run(2.5f);
        Assert.Equal("loading_PVP", Application.loadedLevelName);
        Run(1.5f);
        Assert.Equal("PlayScene_fort", Application.loadedLevelName);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void DebugUidFieldTakesRevengeOnTheChosenPlayer()
    {
        GameServer.GameState state = GameServer.Server.State;
        pvp.UserInfo foe = state.AddPlayer(state.NextUid++, "revenge_foe");
        state.AddPlayer(state.NextUid++, "revenge_top").score = 100000;
        NewPlayer("revenge_me");
        FunctionSwitch.m_isDebug = true;
        Transform arena = EnterArena();
        arena.Find("otheruid").GetComponent<InputField>().text = foe.uid.ToString();
        Click(arena, "root/RankPanel/StartButton");
        Until(() => Application.loadedLevelName == "loading_PVP");
        Assert.Equal(foe.uid, PVPData.Instance.DefenderInfo.m_UID);
    }

    // From a start button into the fort battle, then the fight (BattleTests.FightUntil).
    static void FortBattle(Transform screen, string start, Func<bool> done, bool fire = true)
    {
        Click(screen, start);
        Until(() => Application.loadedLevelName == "loading_PVP");
        Run(4f);
        Assert.Equal("PlayScene_fort", Application.loadedLevelName);
        BattleTests.FightUntil(done, fire);
    }

    [Fact]
    public void WonFortBattleIsSettledWithTheRobBoardThenTheCardFlopAndTheSettlement()
    {
        GameServer.GameState state = GameServer.Server.State = new GameServer.GameState();
        pvp.UserInfo foe = state.AddPlayer(state.NextUid++, "settle_foe");
        pvp.UserInfo me = NewPlayer("settle_me", 20);
        BaseRobSuccessBoard rob = null;
        FortBattle(EnterArena(), "root/RankPanel/StartButton", () => (rob = UnityEngine.Object.FindObjectOfType<BaseRobSuccessBoard>()) != null);
        Assert.Equal(GameServer.GameState.ROB_GOLD.ToString(), TextOf(rob.transform, "RobSuccess/GoldText"));
        Assert.Equal(20f + GameServer.GameState.WIN_HONOR + GameServer.GameState.ROB_HONOR, (float)CurrencyManager.Instance.Honor);
        Assert.Equal(1, foe.defend_failed);
        Click(rob.transform, "RobSuccess/CloseButton");

        CardBoard board = UnityEngine.Object.FindObjectOfType<CardBoard>();
        Assert.Equal(5, board.m_cardData.Count);
        // the first card is free, the second (500 gold) costs 5 honour
        CardItem first = board.transform.Find("CardPanel/CardItem1").GetComponent<CardItem>();
        Until(() => first.m_button.interactable);   // the cards open first
        Click(first.transform, "TouchButton");
        Until(() => first.m_flipped);
        CardItem second = board.transform.Find("CardPanel/CardItem2").GetComponent<CardItem>();
        Until(() => second.m_button.interactable);   // the first card's flip ends
        Click(second.transform, "TouchButton");
        Until(() => second.m_flipped);
        Assert.Equal("金币*500", TextOf(second.transform, "InfoText"));
        Assert.Equal(2, board.m_flipTimes);
        Assert.Equal(22f, (float)CurrencyManager.Instance.Honor);
        Assert.Equal(22f, me.honor);

        // opening the other three costs 45: short of honour, the board offers the big honour pack (goods 108) and flips nothing
        Button all = board.transform.Find("AllOpenButton").GetComponent<Button>();
        Until(() => all.interactable);
        Tap(all);
        PresentModel offer = null;
        Until(() => (offer = UnityEngine.Object.FindObjectOfType<PresentModel>()) != null);
        Assert.Equal(BuyManager.EN_KindType.e_HonorBig, BuyManager.GetInstance().CurBuyKindType);
        Assert.Equal(2, board.m_flipTimes);
        Assert.Equal(22f, me.honor);
        // paid: the server confirms the order and the pack's 3000 honour is granted once, then the offer closes
        PaySdk.Paid = true;
        Click(offer.transform, "CurUi/GiftBoard/BuyButton");
        Until(() => (float)CurrencyManager.Instance.Honor > 22f);
        Run(0.5f);
        PaySdk.Paid = false;
        Assert.Equal(3022f, (float)CurrencyManager.Instance.Honor);
        Assert.Equal(1u, state.BuyNums[108u]);
        Assert.True(offer == null);

        // leaving the board shows the settlement with the honour, score and exp of the win
        PvpBoardData shown = null;
        int deduct = 0;
        vp_GlobalEvent<PvpBoardData, int>.Register(EventName.UPDATE_PVP_SUECCESS_HONOR, (d, n) => { shown = d; deduct = n; });
        Click(board.transform, "DirectQuitButton");
        Assert.Equal(GameServer.GameState.WIN_HONOR, (int)shown.Honor);
        Assert.Equal(GameServer.GameState.WIN_SCORE, shown.Score);
        Assert.Equal((int)GameDefine.PVP_Resultrating.S, shown.Rating);
        Assert.Equal(5, deduct);
    }

    [Fact]
    public void ShotDownInAFortBattleTheArenasReviveIsNotGrantedUnpaidAndItsDeclineIsSettledAsALoss()
    {
        GameServer.GameState state = GameServer.Server.State = new GameServer.GameState();
        pvp.UserInfo foe = state.AddPlayer(state.NextUid++, "loss_foe");
        foe.power = 10000;   // his defenders hit hard
        pvp.UserInfo me = NewPlayer("loss_me");
        bool revived = false;
        vp_GlobalEvent.Register(EventName.RESURGENCE, () => revived = true);
        // the player holds his fire; the defenders shoot him down: the arena's revive offer
        UIPVPReborn reborn = null;
        FortBattle(EnterArena(), "root/RankPanel/StartButton", () => (reborn = UnityEngine.Object.FindObjectOfType<UIPVPReborn>()) != null, false);
        Assert.Null(UnityEngine.Object.FindObjectOfType<ReBornManager>());
        int battle = PVPData.Instance.BattleID;
        Assert.True(state.Battles.ContainsKey(battle));
        // the billing answers unpaid: no revive, the offer stays with its buy button back
        Click(reborn.transform, "PanelBg/ImageBg/ButtonReborn");
        Run(1f);
        Assert.False(revived);
        Assert.True(reborn != null);
        Assert.True(reborn.transform.Find("PanelBg/ImageBg/ButtonReborn").GetComponent<Button>().enabled);

        // declined: the fail board, and the battle is settled as a loss
        Click(reborn.transform, "PanelBg/ImageBg/ButtonEnd");
        // (read under the server's lock: it settles the whole battle at once)
        Until(() => { lock (state) return !state.Battles.ContainsKey(battle); });
        Assert.False(revived);
        Assert.Equal(1, me.failed);
        Assert.Equal(0, me.win);
        Assert.Equal(1, foe.defend_win);
        Assert.True(EnemyBornManager.Instance.m_sceneUI.transform.Find("Canvas/resultFail/resultFailImage").gameObject.activeSelf);
    }

    [Fact]
    public void PlunderFromTheFragmentBoardWinsTheFragmentAndItsBoard()
    {
        GameServer.Server.State = new GameServer.GameState();
        pvp.UserInfo me = NewPlayer("rob_me");
        GameServer.Server.State.DebrisByUid[me.uid] = new List<pvp.Debris> { new pvp.Debris { id = 8102, num = 1, compound_num = GameServer.GameState.COMPOUND_NUM } };
        Transform arena = EnterArena();
        Click(arena, "root/CompositionButton");
        WeaponCompositionBoard fragments = null;
        Until(() => (fragments = UnityEngine.Object.FindObjectOfType<WeaponCompositionBoard>()) != null);
        PlunderSuccessBoard board = null;
        FortBattle(fragments.transform, "PlunderButton", () => (board = UnityEngine.Object.FindObjectOfType<PlunderSuccessBoard>()) != null);
        Assert.Equal("青龙碎片*1", TextOf(board.transform, "PlunderSuccess/NameText"));
        Assert.Equal(1, me.rob_max);
        Assert.Equal(2, GameServer.Server.State.DebrisByUid[me.uid][0].num);
        Assert.True(GlobalData.m_haveNewFrag);
    }

    [Fact]
    public void ArenaListsTheRanksAndItsDailyRankRewardReachesThePlayerOnce()
    {
        GameServer.Server.State = new GameServer.GameState();
        GameServer.Server.State.AddPlayer(GameServer.Server.State.NextUid++, "rank_top").score = 900;
        pvp.UserInfo me = NewPlayer("rank_list_me");
        me.score = 450;
        // the saved division is behind the score's (450: division 5): the promotion board saves it
        SaveManager.Instance.SavePlayerDivision(3);
        Transform arena = EnterArena();
        Transform grid = arena.Find("root/RankPanel/RankScroll/grid");
        Until(() => grid.childCount > 0);
        Assert.Equal("rank_top", TextOf(grid.GetChild(0), "nameText"));
        Assert.Equal("rank_list_me", TextOf(grid.GetChild(1), "nameText"));
        Assert.Equal("450", TextOf(arena, "root/InfoPanel/DivisionPanel/ScoreText"));
        Assert.Equal(5, SaveManager.Instance.GetPlayerDivision());

        // the day's honour for rank 2 (reward 32: 80), claimed from the reward panel once
        Click(arena, "root/AwardButton");
        Transform reward = arena.Find("RewardPanel");
        Transform cells = reward.Find("ScrollRect/Grid");
        Until(() => cells.childCount > 1 && cells.GetChild(1).gameObject.activeSelf);
        Transform cell = cells.GetChild(1);
        Assert.Equal("天排名:2", TextOf(cell, "titleText"));
        Assert.Equal("80", TextOf(cell, "GoodsItem_1/Text"));
        Click(cell, "GetButton");
        Until(() => (float)CurrencyManager.Instance.Honor == 80f);
        Assert.False(cell.Find("GetButton").gameObject.activeSelf);
        Assert.True(cell.Find("FinishButton").gameObject.activeSelf);
        Assert.Equal(80f, me.honor);

        // the score tab: division 5's reward, reached, is claimed once
        Click(reward, "ScoreButton");
        PVP_RewardItem item = cells.GetChild(1).GetComponent<PVP_RewardItem>();
        Transform get = item.transform.Find("GetButton");
        Assert.True(get.gameObject.activeSelf);
        Tap(get.GetComponent<Button>());
        Assert.Equal(2, (int)SaveManager.Instance.IsGotScoreReward(5));
        Assert.False(get.gameObject.activeSelf);
        Assert.True(item.transform.Find("FinishButton").gameObject.activeSelf);

        // opened again and the score tab tapped before the day's answer: the late answer leaves the score list
        Click(reward, "CloseButton");
        Click(arena, "root/AwardButton");
        Click(reward, "ScoreButton");
        int shown = cells.GetComponentsInChildren<PVP_RewardItem>().Length;
        Run(1f);
        Assert.Equal(shown, cells.GetComponentsInChildren<PVP_RewardItem>().Length);
        Assert.True(item.transform.Find("FinishButton").gameObject.activeSelf);
    }

    [Fact]
    public void FragmentsComposeAWeaponAndSellForHonour()
    {
        pvp.UserInfo me = NewPlayer("frag_me");
        GameServer.GameState state = GameServer.Server.State;
        state.DebrisByUid[me.uid] = new List<pvp.Debris> { new pvp.Debris { id = 8101, num = 13, compound_num = GameServer.GameState.COMPOUND_NUM } };
        Click(EnterArena(), "root/CompositionButton");
        WeaponCompositionBoard board = null;
        Until(() => (board = UnityEngine.Object.FindObjectOfType<WeaponCompositionBoard>()) != null);
        Transform item = board.transform.Find("ContentBG/ScrollRect/Grid").GetChild(0);
        Assert.Equal("13/10", TextOf(item, "Progress"));
        Click(item, "CPSButton");
        Until(() => UnityEngine.Object.FindObjectOfType<UICompositionSuccess>() != null);
        Assert.Equal(3, state.DebrisByUid[me.uid][0].num);
        Assert.NotEqual(0, GunDataManager.Instance.GetSameGun((int)GameDefine.GunID.G_Dragon));
        // the board asks the server again and shows what is left
        Until(() => TextOf(item, "Progress") == "3/10");

        // the three left, sold from the board's sell button for 2 honour each
        Click(board.transform, "SellButton");
        Transform sell = board.transform.Find("UISell");
        Click(sell, "Panel/Panel/Panel/ButtonSellMax");
        Assert.Equal("6", TextOf(sell, "Panel/Panel/Panel/Price/TextItemPrice"));
        Click(sell, "Panel/Panel/ButtonSell");
        Until(() => !sell.gameObject.activeSelf);
        Assert.Equal(0, state.DebrisByUid[me.uid][0].num);
        Assert.Equal(6f, (float)CurrencyManager.Instance.Honor);
    }

    [Fact]
    public void WonArenaBattlesResultBoardExitsToTheArenaWhereASecondBattleIsWonToo()
    {
        GameServer.Server.State = new GameServer.GameState();
        NewPlayer("exit_me");
        // won: after the rob board the cards; their quit with no card flipped shows the result board, whose exit returns to
        // the arena
        BaseRobSuccessBoard rob = null;
        FortBattle(EnterArena(), "root/RankPanel/StartButton", () => (rob = UnityEngine.Object.FindObjectOfType<BaseRobSuccessBoard>()) != null);
        Click(rob.transform, "RobSuccess/CloseButton");
        Run(1.1f);
        Click(UnityEngine.Object.FindObjectOfType<CardBoard>().transform, "DirectQuitButton");
        Transform board = EnemyBornManager.Instance.m_sceneUI.transform.Find("Canvas/resultSucess/PvpSuccess");
        Run(2f);
        Click(board, "exit");
        Until(() => Application.loadedLevelName == "MenuScene" && MainFunc.m_PVPCanvas != null && MainFunc.m_PVPCanvas.activeInHierarchy);
        Assert.Same(MainFunc.m_PVPCanvas, MainFunc.m_currentMenu);
        // a second battle of the run (its defenders are the pooled models of the first): the player's shots hurt them again
        Transform arena = MainFunc.m_PVPCanvas.transform;
        Until(() => arena.Find("root").gameObject.activeSelf);
        FortBattle(arena, "root/RankPanel/StartButton", () => UnityEngine.Object.FindObjectOfType<BaseRobSuccessBoard>() != null);
    }

    [Fact]
    public void ArenaResultThatCantReachTheServerOpensTheReuploadBoardWhoseCloseResumesTheGame()
    {
        GameServer.Server.State = new GameServer.GameState();
        NewPlayer("reupload_me");
        Click(EnterArena(), "root/RankPanel/StartButton");
        Until(() => Application.loadedLevelName == "loading_PVP");
        Run(4f);
        // the server goes down during the battle: the won battle's result gets no reply
        Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:1");
        GameObject reupload = null;
        BattleTests.FightUntil(() => (reupload = GameObject.Find("Reupload(Clone)")) != null);
        Assert.Equal(0f, Time.timeScale);
        Click(reupload.transform, "CurUi/closeButton");
        Assert.True(reupload == null);
        Assert.Equal(1f, Time.timeScale);
    }
}
