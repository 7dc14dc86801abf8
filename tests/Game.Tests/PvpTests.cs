using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The PVP base, the async arena, rankings and weapon fragments, run through the first-commit code
// against the game-server stand-in.
public class PvpTests : GameTest
{
    // The data steps of TitleMain.initGameData the PVP screens read (weapons, items, player).
    public PvpTests()
    {
        WeaponDataManager.instance.weaponDataInitLocal();
        ItemManager.instance.initItems();
        PlayerDataManager.GetInstance().initDefaultData();
        SaveManager.Instance.SaveFirstGame(1);
        SaveManager.Instance.SaveRole(301);
        CurrencyManager.Instance.Init();
        GunDataManager.Instance.Compatible();
        PlayerDataManager.GetInstance().Init();
    }

    // A registered player known to the server and saved as this client's UID.
    static pvp.UserInfo NewPlayer(string name, float honor = 0)
    {
        GameServer.GameState state = GameServer.Server.State;
        pvp.UserInfo me = state.AddPlayer(state.NextUid++, name);
        me.honor = honor;
        PlayerPrefs.SetInt("UID", me.uid);
        SaveManager.Instance.SavePlayerNetName(name);
        CurrencyManager.Instance.SetHonor(honor, 0);
        return me;
    }

    [Fact]
    public void BaseShowsStatsAndUpgradesAStoneOnlyWithEnoughStones()
    {
        pvp.UserInfo me = NewPlayer("base_me");
        me.score = 150;
        me.win = 2;
        me.failed = 1;
        BaseManager.Instance.PlayerInfo = me;
        BaseManager.Instance.BaseInfo = GameServer.Server.State.BaseOf(me.uid);
        BaseManager.Instance.BaseInfo.exp = 120;
        BaseManager.Instance.RobberData = new List<pvp.RobBaseInfo> { new pvp.RobBaseInfo { gold = 100, honor = 2, robstate = 1 } };
        BaseManager.Instance.BaseFinanceInfo.Level = 2;
        int stoneLevel = GameServer.Server.State.BaseOf(me.uid).stone_list[0].level;
        ItemManager.instance.SetItemNum(BaseEnergyData.STONE_ITEM_ID, 1);

        Transform ui = StandIn.Engine.Placeholder("BaseUI", typeof(BaseUI)).transform;
        Assert.Equal("base_me", ui.Find("Panel/BasePanel/InfoPanel/NamePanel/Name").GetComponent<Text>().text);
        Assert.Equal("2", ui.Find("Panel/BasePanel/InfoPanel/NamePanel/BaseLevel").GetComponent<Text>().text);
        Assert.Equal("胜率：66%", ui.Find("Panel/LogPanel/ReportPanel/AttackWinRatio").GetComponent<Text>().text);
        Assert.Equal("LV.2", ui.Find("Panel/FinanceButton/LvText").GetComponent<Text>().text);
        Assert.Contains("金币100", ui.Find("Panel/LogPanel/LogText").GetComponent<Text>().text);

        // one stone, two needed: refused
        Click(ui, "Panel/AttackEnergyButton");
        Transform panel = ui.Find("Panel/UpgradePanel");
        Assert.True(panel.gameObject.activeSelf);
        Click(panel, "Root/UpgradeButton");
        Run(0.3f);
        Assert.Equal(stoneLevel, GameServer.Server.State.BaseOf(me.uid).stone_list[0].level);
        Assert.Equal(1, ItemManager.instance.getItemNumById(BaseEnergyData.STONE_ITEM_ID));

        ItemManager.instance.SetItemNum(BaseEnergyData.STONE_ITEM_ID, 2);
        BaseManager.Instance.AttackEnergy.MaterialNum = 2;
        Click(panel, "Root/UpgradeButton");
        Until(() => BaseManager.Instance.AttackEnergy.Level == stoneLevel + 1);
        Assert.Equal(stoneLevel + 1, GameServer.Server.State.BaseOf(me.uid).stone_list[0].level);
        Assert.Equal(0, ItemManager.instance.getItemNumById(BaseEnergyData.STONE_ITEM_ID));
        Assert.Equal("等级.2", ui.Find("Panel/AttackEnergyButton/Level").GetComponent<Text>().text);
    }

    [Fact]
    public void FinanceUpgradePaysHonourAndRefreshesTheLevel()
    {
        pvp.UserInfo me = NewPlayer("finance_me", 500);
        GameServer.Server.State.FinancialLevel = 1;
        BaseManager.Instance.PlayerInfo = me;
        BaseManager.Instance.BaseInfo = GameServer.Server.State.BaseOf(me.uid);
        BaseManager.Instance.BaseFinanceInfo.Level = 1;
        BaseManager.Instance.BaseFinanceInfo.LevelUpCost = 100;
        Transform ui = StandIn.Engine.Placeholder("BaseUI", typeof(BaseUI)).transform;

        Click(ui, "Panel/FinanceButton");
        Click(ui, "Panel/FinancePanel/UpgradeButton");
        Until(() => BaseManager.Instance.BaseFinanceInfo.Level == 2);
        Assert.Equal(400f, (float)CurrencyManager.Instance.Honor);
        Assert.Equal("LV.2", ui.Find("Panel/FinanceButton/LvText").GetComponent<Text>().text);
    }

    [Fact]
    public void DivisionPopupSavesTheNewDivision()
    {
        SaveManager.Instance.SavePlayerDivision(3);
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_DivisionUpdate, false);
        vp_GlobalEvent<int>.Send(EventName.DIVISION_UPDATE, 6);
        Assert.Equal(6, SaveManager.Instance.GetPlayerDivision());
    }

    [Fact]
    public void ArenaGetsUidThenStateAndEntersBattle()
    {
        GameServer.GameState state = GameServer.Server.State;
        state.AddPlayer(state.NextUid++, "arena_foe").score = 300;
        PlayerPrefs.SetInt("UID", 0);
        SaveManager.Instance.SavePlayerNetName("arena_me");
        Transform ui = StandIn.Engine.Placeholder("PVP_UI", typeof(PVP_UI)).transform;

        Click(ui, "ModeSelectionPanel/PVP_Button");
        Until(() => ui.Find("root").gameObject.activeSelf);
        int uid = SaveManager.Instance.GetUID();
        Assert.NotEqual(0, uid);
        Assert.Equal(uid, PVPData.Instance.NetPlayerUserInfo.uid);

        Click(ui, "root/RankPanel/StartButton");
        Until(() => Application.loadedLevelName == "loading_PVP");
        Assert.Equal(uid, PVPData.Instance.AttackerInfo.m_UID);
        Assert.Equal("arena_foe", PVPData.Instance.DefenderInfo.m_name);
        Assert.True(state.Battles.ContainsKey(PVPData.Instance.BattleID));
    }

    [Fact]
    public void RevengeEntersBattleAgainstTheChosenPlayer()
    {
        GameServer.GameState state = GameServer.Server.State;
        pvp.UserInfo foe = state.AddPlayer(state.NextUid++, "revenge_foe");
        NewPlayer("revenge_me");
        pvp.TakeRevengeReq req = new pvp.TakeRevengeReq { attack = new pvp.UserInfo { uid = SaveManager.Instance.GetUID() }, defend = new pvp.UserInfo { uid = foe.uid } };
        bool entered = false;
        HttpUtility.Instance.HttpRequest(6, false, false, 100028u, req, (c, b) => entered = PVP_PublicMethod.Revenge(c, b));
        Until(() => entered);
        Assert.Equal(foe.uid, PVPData.Instance.DefenderInfo.m_UID);
        Assert.Equal("loading_PVP", Application.loadedLevelName);
    }

    // Enters a battle through the first-commit EnterLevel (it loads the fort's tables).
    static void EnterBattle(pvp.EnterLevelReq req)
    {
        bool entered = false;
        HttpUtility.Instance.HttpRequest(6, false, false, 100018u, req, (c, b) => entered = PVP_PublicMethod.EnterLevel(c, b));
        Until(() => entered);
    }

    // Enters a battle and settles it as won.
    static void WinBattle(pvp.EnterLevelReq req)
    {
        EnterBattle(req);
        GameObject hero = new GameObject("hero");
        PlayerData pd = hero.AddComponent<PlayerData>();
        pd.HeroData1 = PlayerDataManager.GetInstance().m_playerData.Clone();
        pd.Hero_CurHP = pd.HeroData1.GetHeroMaxHP();
        vp_GlobalEventReturn<PlayerData>.Register(EventName.GETPLAYERDATA, () => pd);
        // PvpAccount is internal; the battle end calls it with the result
        typeof(PVP_Manager).GetMethod("PvpAccount", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(PVP_Manager.Instance, new object[] { 1 });
    }

    [Fact]
    public void WinShowsBaseRobBoardThenCardBoardAndSettlement()
    {
        GameServer.GameState state = GameServer.Server.State;
        pvp.UserInfo foe = state.AddPlayer(state.NextUid++, "settle_foe");
        foe.score = 100000;
        pvp.UserInfo me = NewPlayer("settle_me", 20);
        WinBattle(new pvp.EnterLevelReq { player = new pvp.UserInfo { uid = me.uid } });

        BaseRobSuccessBoard rob = null;
        Until(() => (rob = UnityEngine.Object.FindObjectOfType<BaseRobSuccessBoard>()) != null);
        Assert.Equal(GameServer.GameState.ROB_GOLD.ToString(), rob.transform.Find("RobSuccess/GoldText").GetComponent<Text>().text);
        Assert.Equal(20f + GameServer.GameState.WIN_HONOR + GameServer.GameState.ROB_HONOR, (float)CurrencyManager.Instance.Honor);
        Click(rob.transform, "RobSuccess/CloseButton");

        CardBoard board = UnityEngine.Object.FindObjectOfType<CardBoard>();
        Assert.Equal(5, board.m_cardData.Count);
        // the first card is free, the second costs 5 honour
        CardItem first = board.transform.Find("CardPanel/CardItem1").GetComponent<CardItem>();
        first.UploadCardData();
        Until(() => first.m_flipped);
        CardItem second = board.transform.Find("CardPanel/CardItem2").GetComponent<CardItem>();
        second.UploadCardData();
        Until(() => second.m_flipped);
        Assert.Equal(2, board.m_flipTimes);
        Assert.Equal(22f, (float)CurrencyManager.Instance.Honor);
        Assert.Equal(22f, me.honor);

        // leaving the board shows the settlement with the honour, score and exp of the win
        PvpBoardData shown = null;
        int deduct = 0;
        vp_GlobalEvent<PvpBoardData, int>.Register(EventName.UPDATE_PVP_SUECCESS_HONOR, (d, n) => { shown = d; deduct = n; });
        Click(board.transform, "QuitButton");
        Assert.Equal(GameServer.GameState.WIN_HONOR, (int)shown.Honor);
        Assert.Equal(GameServer.GameState.WIN_SCORE, shown.Score);
        Assert.Equal((int)GameDefine.PVP_Resultrating.S, shown.Rating);
        Assert.Equal(5, deduct);
    }

    [Fact]
    public void FlopShortOfHonourTakesTheOfferPath()
    {
        pvp.UserInfo me = NewPlayer("flop_poor", 0);
        WinBattle(new pvp.EnterLevelReq { player = new pvp.UserInfo { uid = me.uid } });
        BaseRobSuccessBoard rob = null;
        Until(() => (rob = UnityEngine.Object.FindObjectOfType<BaseRobSuccessBoard>()) != null || UnityEngine.Object.FindObjectOfType<CardBoard>() != null);
        if (rob != null) Click(rob.transform, "RobSuccess/CloseButton");
        CardBoard board = UnityEngine.Object.FindObjectOfType<CardBoard>();
        me.honor = 0;
        CurrencyManager.Instance.SetHonor(0, 0);
        board.m_allFlip = true;
        CardItem card = board.transform.Find("CardPanel/CardItem1").GetComponent<CardItem>();
        card.UploadCardData();
        Until(() => !board.m_allFlip);
        // the offer path asks the buy count of the first pack on the list (honour pack)
        Until(() => board.m_goodType == BuyManager.EN_KindType.e_HonorBig);
        Assert.False(card.m_flipped);
        Assert.Equal(0, board.m_flipTimes);
        Assert.Equal(0f, me.honor);
    }

    [Fact]
    public void PlunderWinGivesTheFragmentAndItsBoard()
    {
        pvp.UserInfo me = NewPlayer("rob_me");
        WinBattle(new pvp.EnterLevelReq { player = new pvp.UserInfo { uid = me.uid }, battle_type = (int)pvp.PVP_BATTLETYPE.BATTLETYPE_ROB, robinfo = new pvp.RobInfo { id = 8102, num = 1 } });
        PlunderSuccessBoard board = null;
        Until(() => (board = UnityEngine.Object.FindObjectOfType<PlunderSuccessBoard>()) != null);
        Assert.Equal("青龙碎片*1", board.transform.Find("PlunderSuccess/NameText").GetComponent<Text>().text);
        Assert.Equal(1, me.rob_max);
        Assert.True(GlobalData.m_haveNewFrag);
    }

    [Fact]
    public void PaidReviveIsNotGrantedByTheUnpaidBilling()
    {
        EnterBattle(new pvp.EnterLevelReq { player = new pvp.UserInfo { uid = NewPlayer("revive_me").uid } });
        GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_PvpAsyn);
        StandIn.Engine.Placeholder("UICamera", typeof(Camera));
        StandIn.Engine.Placeholder("BattleUI", typeof(BattleUIManager));
        bool revived = false, failed = false;
        vp_GlobalEvent.Register(EventName.RESURGENCE, () => revived = true);
        vp_GlobalEvent.Register(EventName.POPFAILBOARD, () => failed = true);
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_PVPRebon, false);
        Run(0.2f);
        UIPVPReborn reborn = UnityEngine.Object.FindObjectOfType<UIPVPReborn>();
        Click(reborn.transform, "PanelBg/ImageBg/ButtonReborn");
        Run(1f);
        Assert.False(revived);
        Assert.False(PopUiManager.GetInstance().m_isReborn);

        Click(reborn.transform, "PanelBg/ImageBg/ButtonEnd");
        Assert.True(failed);
        Assert.False(revived);
    }

    [Fact]
    public void RankListFillsTheBoardAndScoreRewardIsClaimedOnce()
    {
        pvp.UserInfo me = NewPlayer("rank_list_me");
        me.score = 450;
        Transform ui = StandIn.Engine.Placeholder("PVP_UI", typeof(PVP_UI)).transform;
        Click(ui, "ModeSelectionPanel/PVP_Button");
        Until(() => ui.Find("root/RankPanel/RankScroll/grid").childCount > 0);
        Assert.Equal("450", ui.Find("root/InfoPanel/DivisionPanel/ScoreText").GetComponent<Text>().text);

        // score 450 reaches division 5 (Division_reward 5): it can be claimed once
        SaveManager.Instance.GetScoreReward(5, 0);
        Transform reward = StandIn.Engine.Placeholder("RewardPanel", typeof(PVP_RewardUI)).transform;
        reward.GetComponent<PVP_RewardUI>().GetScoreRankReward();
        Assert.Equal(1, (int)SaveManager.Instance.IsGotScoreReward(5));
        Transform grid = reward.Find("ScrollRect/Grid");
        PVP_RewardItem item = grid.GetChild(1).GetComponent<PVP_RewardItem>();
        Transform get = item.transform.Find("GetButton");
        Assert.True(get.gameObject.activeSelf);
        get.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(2, (int)SaveManager.Instance.IsGotScoreReward(5));
        Assert.False(get.gameObject.activeSelf);
        Assert.True(item.transform.Find("FinishButton").gameObject.activeSelf);
    }

    [Fact]
    public void FragmentsComposeAWeaponAndSellForHonour()
    {
        pvp.UserInfo me = NewPlayer("frag_me");
        GameServer.GameState state = GameServer.Server.State;
        state.DebrisByUid[me.uid] = new List<pvp.Debris> { new pvp.Debris { id = 8101, num = 13, compound_num = 10 } };
        WeaponCompositionManager.Instance.InitData(new pvp.GetGunDebrisRes { debris = new List<pvp.Debris> { new pvp.Debris { id = 8101, num = 13, compound_num = 10 } } });

        WeaponCompositionItem item = StandIn.Engine.Placeholder("item", typeof(WeaponCompositionItem)).GetComponent<WeaponCompositionItem>();
        item.RefreshData(WeaponCompositionManager.Instance.debrisList[0]);
        Click(item.transform, "CPSButton");
        UICompositionSuccess success = null;
        Until(() => (success = UnityEngine.Object.FindObjectOfType<UICompositionSuccess>()) != null);
        Assert.Equal(3, state.DebrisByUid[me.uid][0].num);

        UISell sell = StandIn.Engine.Placeholder("UISell", typeof(UISell)).GetComponent<UISell>();
        sell.UpdateUI("出售碎片", 8101, 3);
        Click(sell.transform, "Panel/Panel/Panel/ButtonSellMax");
        Assert.Equal("6", sell.transform.Find("Panel/Panel/Panel/Price/TextItemPrice").GetComponent<Text>().text);
        Click(sell.transform, "Panel/Panel/ButtonSell");
        Until(() => !sell.gameObject.activeSelf);
        Assert.Equal(0, state.DebrisByUid[me.uid][0].num);
        Assert.Equal(6f, (float)CurrencyManager.Instance.Honor);
    }
}
