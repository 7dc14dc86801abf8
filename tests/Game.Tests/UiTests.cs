/*
 * Drives the game's title, loading, menu, adventure map, weapon, shop, guide and board screens by
 * tapping buttons found by hierarchy path, advancing simulated time and asserting what each tap
 * leaves active and what it saves. Each test first writes saved state (PlayerPrefs, SaveManager,
 * the in-process GameServer), then reaches the title with ToTitle or the menu with EnterMenu, then
 * taps and runs frames with Run, Until or RunUntil. Static flags of TitleMain and GlobalData keep
 * their values between tests in one process, so ToTitle puts them back before every title load.
 * Every test ends by asserting that StandIn.Engine.Errors is empty, so any error the game logs
 * fails it.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Start-up, loading, guide and the level map, run through the first-commit code on the stand-in engine.
public class UiTests : GameTest
{
    public UiTests()
    {
        // xUnit builds a new instance of the class for each test, so this assignment runs before
        // every test's first scene load.
        StandIn.Engine.SceneTable = Host.Scenes.Build;
    }

    // A fresh process (the title loads once per run): the data is not loaded yet, no login tap is pending, the first
    // loading not done, the level data and activity times are not set up. Loads the title and runs past the warning.
    static void ToTitle()
    {
        // Static fields outlive a test, so each flag is put back to the value the title expects on
        // a first start; without this a second test would find the title's one-time set-up already
        // marked done.
        TitleMain.m_isInit = true;
        TitleMain.isOnClickLogin = false;
        GlobalData.m_firtloading = true;
        EndProcess();
        Application.LoadLevel("TitleScene");
        // A short run lets the title's first frames run; the warning canvas is still up
        // afterwards, and the first test needs Run(6f) more to reach the title canvas.
        Run(0.2f);
    }

    static void ClickStart()
    {
        // Find returns null for a renamed or moved node, so a changed title hierarchy makes
        // GetComponent throw here rather than fail an assertion.
        Tap(TitleMain.Instance.transform.Find("TitleCanvas/MainPanel/startGame").GetComponent<EnterGame>());
    }

    [Fact]
    public void TitleShowsWarningThenTitleAndStartGoesThroughLoadingToMenu()
    {
        // Set to a value the title never uses, so the later equality proves the title itself set
        // the frame rate instead of keeping one left by an earlier test.
        Application.targetFrameRate = -1;   // the engine's default
        ToTitle();
        Assert.Empty(StandIn.Engine.Errors);
        // ToTitle set this flag true; false here shows the title ran its start-up on this load.
        Assert.False(TitleMain.m_isInit);
        Assert.Equal(GameSetting.GAME_FPS, Application.targetFrameRate);
        Transform root = TitleMain.Instance.transform;
        Assert.True(root.Find("WarnCanvas").gameObject.activeSelf);
        Assert.False(root.Find("TitleCanvas").gameObject.activeSelf);
        // Read before the start tap so the later check can require a rise of exactly one, e.g. 3
        // before the tap gives 4 after.
        int logins = SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_login);

        // Six seconds of simulated time carry the screen from the warning canvas to the title
        // canvas.
        Run(6f);
        Assert.True(root.Find("TitleCanvas").gameObject.activeSelf);
        Assert.False(root.Find("WarnCanvas").gameObject.activeSelf);

        ClickStart();
        // Checked before any frame runs: the tap itself raises the daily login count, not the
        // loading that follows.
        Assert.Equal(logins + 1, SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_login));
        Run(0.2f);
        Assert.Equal("loading", Application.loadedLevelName);
        // The loading scene must finish its preloading within ten simulated seconds to reach
        // MenuScene.
        Run(10f);
        Assert.Equal("MenuScene", Application.loadedLevelName);
        Assert.NotNull(MainSceneControl.Instance);
        // the run's first loading preloaded the tables and the effects
        Assert.False(GlobalData.m_firtloading);
        // A "guide" entry in the shared CSV cache shows the first loading filled the table cache,
        // not just the scene change.
        Assert.True(ConfigManager.CsvCache.ContainsKey("guide"));
        // The count loaded matching the total means every effect the loader knows of finished, not
        // merely that loading began.
        Assert.Equal(ResoucesLoading.Instance.EffectCount, ResoucesLoading.Instance.LoadedEffect);
        // the hero preview shows the saved hero at its menu scale
        UIPlayerController hero = MainFunc.m_playerUi.GetComponentInChildren<UIPlayerController>();
        // The clone's name pins which hero model was instantiated for the preview.
        Assert.Equal("Player@UIPlayer_role_301_low(Clone)", hero.name);
        Assert.Equal(new Vector3(700f, 700f, 700f), hero.transform.localScale);
        Assert.Empty(StandIn.Engine.Errors);
    }

    // ---- helpers ----

    // Runs frames until done() holds (server replies arrive on the main thread in Tick).
    static void RunUntil(Func<bool> done)
    {
        // At most 300 ticks of 0.1 s, i.e. 30 s of simulated time; the 5 ms real sleep per tick
        // gives replies from other threads time to be queued, at least 1.5 s of wall time if
        // done() never holds.
        for (int i = 0; i < 300 && !done(); i++)
        {
            StandIn.Engine.Tick(0.1f);
            System.Threading.Thread.Sleep(5);
        }
        // Checked once more after the loop so a timeout fails here instead of at a later, less
        // clear assertion.
        Assert.True(done());
    }

    // A dialog (or any text) on screen with the given words.
    new static bool Shown(string words)
    {
        foreach (Text t in UnityEngine.Object.FindObjectsOfType(typeof(Text)))
        {
            // Only an exact match counts, and only while the text is active in the hierarchy, so a
            // hidden dialog with the same words is not reported.
            if (t.text == words && t.gameObject.activeInHierarchy)
            {
                return true;
            }
        }
        return false;
    }

    // A new player, started from the title, with the first adventure levels finished, in the menu (its main canvas).
    static Transform EnterMenu(int finished)
    {
        // Written before the title loads so the menu reads the finished count when it is entered.
        SavedLevels(finished);
        ToTitle();
        return TapStart();
    }

    [Fact]
    public void MapSwipesToTheNextChapterAndStartGoesThroughItemChoiceToBattle()
    {
        // With six levels finished the map opens on chapter 2's second level, so chapter 1 holds
        // five levels.
        Click(EnterMenu(6), "SelectMode/Mode/SceneButton");
        Run(1f);
        Transform ui = MainFunc.m_adventureMenu.transform;
        Text title = ui.Find("AdventureInfo/Title/info_text").GetComponent<Text>();
        Assert.Empty(StandIn.Engine.Errors);
        Assert.Equal("第2章 第2关", title.text);   // the map opens on the first unfinished level
        // Moving to the previous chapter selects that chapter's first level, not the one last
        // shown.
        Click(ui, "LeftButton");
        Run(0.5f);
        Assert.Equal("第1章 第1关", title.text);

        Click(ui, "RightButton");
        // A second tap before the pages stop is dropped, so two taps here advance by only one
        // chapter.
        Click(ui, "RightButton");   // ignored while the pages move
        Run(0.5f);
        Assert.Equal("第2章 第1关", title.text);
        AdventureMapData[] maps = ui.GetComponentsInChildren<AdventureMapData>();
        // GetComponentsInChildren returns the pages in hierarchy order; after the swipe they sit
        // at the previous, current and next positions.
        Assert.Equal(new int[] { -1, 0, 1 }, Array.ConvertAll(maps, m => (int)m.m_pos));
        // The third page in hierarchy order shows no lock: with six levels finished, chapter 2 is
        // open.
        Assert.False(maps[2].transform.Find("lockImage").gameObject.activeSelf);

        Click(ui, "AdventureInfo/battleStart");
        // The start button does not load the level; it opens the item choice, and only its battle
        // button starts loading.
        Assert.True(ui.Find("AdventureInfo/itemChoose").gameObject.activeSelf);
        Click(ui, "AdventureInfo/itemBattleButton");
        Run(0.2f);
        Assert.Equal("loading", Application.loadedLevelName);
        Assert.Equal(EN_MODETYPE.E_Adventure, GlobalLevelData.Instance.CurModeType);
        // Chapter 2's first level is level 6 when counted from 1, matching five levels in chapter
        // 1.
        Assert.Equal(6, (int)GlobalLevelData.Instance.levelNum);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void MapShowsTheSavedLevelsWithTheirStarsAndALockedChapterShowsItsLock()
    {
        // Written before EnterMenu so the map reads the star count when it first builds its level
        // buttons.
        PlayerPrefs.SetInt("Mode0LevelStars0", 2);   // level 1 finished with two stars, level 2 open
        Transform main = EnterMenu(1);
        Click(main, "SelectMode/Mode/SceneButton");
        Run(1f);
        Transform ui = MainFunc.m_adventureMenu.transform;
        Transform levels = ui.Find("Map/map2/level");
        Assert.True(levels.Find("level_1").GetComponent<Button>().interactable);
        // Two stars recorded: the second star is lit and the third stays dark.
        Assert.True(levels.Find("level_1/StarBG/starUnderboard_2/star_2").gameObject.activeSelf);
        Assert.False(levels.Find("level_1/StarBG/starUnderboard_3/star_3").gameObject.activeSelf);
        Assert.True(levels.Find("level_2").GetComponent<Button>().interactable);
        // An open but unplayed level shows no star background at all.
        Assert.False(levels.Find("level_2/StarBG").gameObject.activeSelf);
        // Only level 1 is finished, so level 2 is the single newly opened one and level 3 stays
        // locked.
        Assert.False(levels.Find("level_3").GetComponent<Button>().interactable);

        Click(ui, "RightButton");
        Run(0.5f);
        // A locked chapter swaps the start button for the lock info and its title shows only the
        // chapter, with no level.
        Assert.True(ui.Find("AdventureInfo/lockInfo").gameObject.activeSelf);
        Assert.False(ui.Find("AdventureInfo/battleStart").gameObject.activeSelf);
        Assert.Equal("第2章", ui.Find("AdventureInfo/Title/info_text").GetComponent<Text>().text);
        Assert.Empty(StandIn.Engine.Errors);
    }

    // The menu's shared back button (the menu scene's root).
    static void Back()
    {
        // GameObject.Find only returns active objects, so this needs the back button shown; the
        // empty path makes Click act on that object itself, as the row clicks with an empty path
        // do.
        Click(GameObject.Find("BackButton").transform, "");
    }

    [Fact]
    public void WeaponScreenShowsTheEquippedGunAndEquipsAnOwnedOneAndBackReturnsThenOpensTheSettings()
    {
        // an AK47 owned besides the first rifle (the save of an earlier run)
        SaveManager.Instance.SaveGunData(new GunData { UniqueID = 50, WeaponID = 1104, WeaponStar = 3, Status = 1 });
        // The unique ID 50 saved here is the one the equip step must later copy into the player's
        // weapon slot.
        SaveManager.Instance.SaveGunDataIndex(50);
        Transform main = EnterMenu(1);
        Click(main, "PanelBtm/Imagefuc5");
        // With one level finished the base button shows its locked message and leaves the main
        // menu as the current one.
        Assert.True(Shown("通关第五章解锁基地"));
        Assert.Same(MainFunc.m_mainMenu, MainFunc.m_currentMenu);

        Click(main, "PanelBtm/Imagefuc2");
        Run(1f);
        Transform weapon = MainFunc.m_weponMenu.transform;
        Assert.True(weapon.gameObject.activeSelf);
        Assert.False(main.gameObject.activeSelf);
        Assert.True(MainFunc.m_gunUi.activeSelf);
        Assert.Equal("M4A1", weapon.Find("weaponInfoPanel/name").GetComponent<Text>().text);
        Assert.True(weapon.Find("weaponInfoPanel/equiped").gameObject.activeSelf);
        // the rifles' tab lists both (after the row template); the AK47 is equipped from its row
        Transform rows = weapon.Find("gunList/grid");
        Assert.Equal(3, rows.childCount);
        // Child 0 is the row template, so child 1 is the first real row, here the AK47.
        Assert.Equal("AK47", rows.GetChild(1).Find("name").GetComponent<Text>().text);
        Click(rows.GetChild(1), "");
        Assert.Equal("AK47", weapon.Find("weaponInfoPanel/name").GetComponent<Text>().text);
        Click(weapon, "weaponInfoPanel/equip");
        // Equipping writes both the weapon ID and the saved copy's unique ID into slot 0.
        Assert.Equal(1104, (int)Player.P_weaponData[0].m_weaponID);
        Assert.Equal(50, (int)Player.P_weaponData[0].m_UniqueID);
        Assert.True(weapon.Find("weaponInfoPanel/equiped").gameObject.activeSelf);
        Assert.False(weapon.Find("weaponInfoPanel/equip").gameObject.activeSelf);
        // the snipers' tab: none owned
        Click(weapon, "wp_change_button_1");
        // The same grid is reused by every tab; with no sniper owned, row 1 is hidden rather than
        // removed.
        Assert.False(rows.GetChild(1).gameObject.activeSelf);

        Back();
        Run(0.5f);
        Assert.True(main.gameObject.activeSelf);
        Assert.False(weapon.gameObject.activeSelf);

        // back on the bare menu opens the settings; help and its back lead back to them
        Back();
        Transform panel = main.Find("UIPanel");
        Assert.True(panel.Find("SettingPanel").gameObject.activeSelf);
        Click(panel, "SettingPanel/bg/Help");
        Assert.True(panel.Find("HelpPanel").gameObject.activeSelf);
        Click(panel, "HelpPanel/bg/back");
        Assert.True(panel.Find("SettingPanel").gameObject.activeSelf);
        Assert.False(panel.Find("HelpPanel").gameObject.activeSelf);
        Click(panel, "SettingPanel/bg/CdKey");
        Assert.False(panel.Find("SettingPanel").gameObject.activeSelf);
        // GameObject.Find only finds active objects, so a non-null result shows the CD key board
        // is on screen.
        Assert.NotNull(GameObject.Find("CdKeyBoard(Clone)"));
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void BackButtonReturnsFromTheShopThePveLobbyWhoseJungleTabSwitchesTheMapAndEveryOtherMenuScreen()
    {
        GameServer.GameState state = GameServer.Server.State;
        // NextUid++ hands the current value to AddPlayer and then advances it, so a later
        // AddPlayer gets a different uid; storing it in PlayerPrefs lets the client skip the uid
        // request.
        PlayerPrefs.SetInt("UID", state.AddPlayer(state.NextUid++, "me").uid);
        SaveManager.Instance.SavePlayerNetName("me");
        // 25 finished levels open the arena and the base, which the loop below must enter; with 20
        // the arena is still locked.
        Transform main = EnterMenu(25);
        Click(main, "PanelBtm/Imagefuc6");
        Run(0.5f);
        Assert.True(MainFunc.m_shopMenu.activeSelf);
        Assert.False(main.gameObject.activeSelf);
        Back();
        Run(0.5f);
        Assert.True(main.gameObject.activeSelf);
        Assert.False(MainFunc.m_shopMenu.activeSelf);

        Click(main, "SelectMode/Mode/PveButton");
        Run(1f);
        Transform pve = MainFunc.m_PVECanvas.transform;
        Assert.True(pve.gameObject.activeSelf);
        Assert.Equal(PveManager.Checkpoint.city, PveManager.Instance.m_CurCheckpoint);
        Click(pve, "Panel/Model/ModelScroll/Grid/Jungle");
        Assert.Equal(PveManager.Checkpoint.jungle, PveManager.Instance.m_CurCheckpoint);
        // Only the prefix is checked, so the map's weapon name proves the switch without pinning
        // the whole text.
        Assert.StartsWith("青龙", pve.Find("Panel/Map/weapons/name").GetComponent<Text>().text);
        Back();
        Run(0.5f);
        Assert.True(main.gameObject.activeSelf);
        Assert.False(pve.gameObject.activeSelf);
        Assert.Same(MainFunc.m_mainMenu, MainFunc.m_currentMenu);

        // the arena, the base and the golden trial (each waits for its server answers), the endless, drone, role, backpack
        // and task screens: back leaves each
        foreach (string button in new[] { "SelectMode/Mode/PvpButton", "PanelBtm/Imagefuc5", "SelectMode/Mode/GoldenButton",
            "SelectMode/Mode/InfiniteButton", "BriefInformation/DroneButton", "PanelBtm/Imagefuc1", "PanelBtm/Imagefuc3", "PanelBtm/Imagefuc4" })
        {
            Click(main, button);
            // Some screens wait for server answers before showing, so this waits until the current
            // menu has changed and is active.
            Until(() => MainFunc.m_currentMenu != MainFunc.m_mainMenu && MainFunc.m_currentMenu.activeInHierarchy);
            // Kept before Back because Back sets the current menu back to the main one.
            GameObject open = MainFunc.m_currentMenu;
            Run(1f);    // the role screen's guide shields taps as it opens
            Back();
            Run(0.5f);
            Assert.False(open.activeSelf);
            Assert.True(main.gameObject.activeSelf);
        }
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void AReturningPlayerSeesTheNoticesOneAfterAnotherThenTheUpdateInfoOnce()
    {
        EnterMenu(1);   // the first run: a new player sees no notice
        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(NoticeBoard)));
        // An older saved version makes the next entry treat the player as returning after an
        // update.
        SaveManager.Instance.saveGameVersion("0.0.1");   // the last run was an older version
        Transform panel = EnterMenu(1).Find("UIPanel");
        var boards = NoticeBoardData.Instance.NoticeBoardList;
        Assert.Equal(2, boards.Count);
        Assert.Equal("新版本已上线\n新增对战模式与成长活动", boards[0].Find("PanelBg/WordPanel/scrollrect/Info").GetComponent<Text>().text);
        // Only the first notice is shown; the second waits hidden until the first closes.
        Assert.False(boards[1].gameObject.activeInHierarchy);

        Click(boards[0], "PanelBg/CloseButton");
        Assert.True(boards[1].gameObject.activeInHierarchy);
        Assert.Equal("活动期间每日登录\n领取在线奖励", boards[1].Find("PanelBg/WordPanel/scrollrect/Info").GetComponent<Text>().text);
        Click(boards[1], "PanelBg/CloseButton");
        // The update info panel opens only after the last notice closes.
        Assert.True(panel.Find("UpdateInfoPanel").gameObject.activeSelf);
        // The current version is recorded as the last one once the notices have been seen.
        Assert.Equal(FunctionSwitch.VERSION, GlobalData.m_lastversion);
        Assert.True(GlobalData.m_inGame);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void ModeSelectLocksByLevelAndAsksForUidThenANickname()
    {
        Transform mode = EnterMenu(20).Find("SelectMode");   // level 20 finished: endless and golden open, PVP and PVE not
        Assert.False(mode.Find("Mode/InfiniteButton/mask").gameObject.activeSelf);
        Assert.False(mode.Find("Mode/GoldenButton/mask").gameObject.activeSelf);
        Assert.True(mode.Find("Mode/PvpButton/mask").gameObject.activeSelf);
        // The arena button is both masked and disabled, so a tap on it does nothing.
        Assert.False(mode.Find("Mode/PvpButton").GetComponent<Button>().enabled);
        Assert.True(mode.Find("Mode/PveButton/mask").gameObject.activeSelf);

        Click(mode, "Mode/InfiniteButton");
        // Without a uid, the endless button first requests one from the server; replies arrive in
        // Tick, then the nickname board appears.
        RunUntil(() => GameObject.Find("NikeNameBoard(Clone)") != null);
        Assert.NotEqual(0, SaveManager.Instance.GetUID());
        // Three PvpCure items are granted along with the new uid.
        Assert.Equal(3, ItemManager.instance.getItemNumById((int)GameDefine.itemIDs.E_PvpCure));
        Transform board = GameObject.Find("NikeNameBoard(Clone)").transform.Find("Board");
        Text typed = board.Find("PanelBg/shopSuccess/InputField/Text").GetComponent<Text>();
        // A name of one space is rejected with a prompt; Shown needs the exact prompt text.
        typed.text = " ";
        Click(board, "PanelBg/shopSuccess/cdBut");
        Assert.True(Shown("请输入游戏昵称"));
        typed.text = "hero";
        Click(board, "PanelBg/shopSuccess/cdBut");
        // The server confirms the name asynchronously before it is saved locally.
        RunUntil(() => SaveManager.Instance.GetPlayerNetName() == "hero");

        // With a uid and a name saved, the same button goes straight to the rank screen.
        Click(mode, "Mode/InfiniteButton");
        Run(0.5f);
        Assert.Same(MainFunc.m_rankCanvas, MainFunc.m_currentMenu);
        Assert.True(MainFunc.m_rankCanvas.activeSelf);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void TheTitleRestoresTheGuidesSavedFlagsAndStep()
    {
        // an earlier run of this version: the first diamonds and sniper sent (a guide flag), the guide at step 7
        SaveManager.Instance.saveGameVersion(FunctionSwitch.VERSION);
        // The flag is stored under the key the title reads back into GuideStateManager; a flag
        // never written reads as state_false.
        PlayerPrefs.SetInt("yetSendDiamond1", GuideConst.state_true);
        PlayerPrefs.SetInt("step", 7);
        ToTitle();
        Assert.Equal(GuideConst.state_true, GuideStateManager.Instance().isYetSendDiamond1);
        Assert.Equal(GuideConst.state_false, GuideStateManager.Instance().isLevelUpWpn);
        // The saved step comes back into GuideSystem as it was.
        Assert.Equal(7, GuideSystem.Instance().getStep());
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void PhoneNeedsElevenCharactersAndBoardsClose()
    {
        // the Xuanwu gun owned (an earlier run's save): the menu's Xuanwu offer draws through the phone board
        SaveManager.Instance.SaveGunData(new GunData { UniqueID = 50, WeaponID = 1308, WeaponStar = 3, Status = 1 });
        SaveManager.Instance.SaveGunDataIndex(50);
        Click(EnterMenu(1), "PopGift/SBGift/XuanwuButton");
        XuanwuBoard xuanwu = UnityEngine.Object.FindObjectOfType<XuanwuBoard>();
        Click(xuanwu.transform, "DrawButton");
        GameObject popup = GameObject.Find("PhoneBoard(Clone)");
        Transform board = popup.transform.Find("Board");
        // Ten characters, one short of the eleven the board requires, so commit shows the retry
        // prompt.
        board.Find("PanelBg/Main/InputField/Text").GetComponent<Text>().text = "1380013800";
        Click(board, "PanelBg/Main/commitButton");
        Assert.True(Shown("请重新输入11位有效手机号"));
        // The prompt dialog is dismissed first so the board's own close button is the next tap.
        Click(GameObject.Find("DialogBoard(Clone)").transform, "CurUi/PanelBg/shopSuccess/shopSure");
        Click(board, "PanelBg/Main/closeButton");
        // Closing asks for confirmation first instead of closing at once.
        Assert.True(board.Find("PanelBg/Quit").gameObject.activeSelf);
        Click(board, "PanelBg/Quit/confirmButton");
        // Unity's overloaded == returns true for a destroyed object, so this shows the popup was
        // destroyed, not hidden.
        Assert.True(popup == null);
        Click(xuanwu.transform, "CloseButton");
        Assert.True(xuanwu == null);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void DailyShortcutsOpenFromTheMenuGoToTheWheelAndKeepPvpLockedUnderLevel25()
    {
        Transform main = EnterMenu(1);
        Click(main, "BriefInformation/DayButton");
        GameObject day = GameObject.Find("UILayourDay(Clone)");
        Transform grid = day.transform.Find("Root/Background/ScrollRect/Grid");
        Click(grid, "GotoPvP/Button");
        // With one level finished the arena shortcut shows the lock message and keeps the daily
        // window open.
        Assert.True(Shown("通关第五章解锁"));
        Assert.True(day.activeSelf);
        Click(day.transform, "Root/Background/CloseButton");
        Assert.False(day.activeSelf);

        // The same object reopens: closing hid the daily window instead of destroying it, so the
        // earlier references stay valid.
        Click(main, "BriefInformation/DayButton");
        Assert.True(day.activeSelf);
        Click(grid, "GotoTurn/Select");
        // The wheel shortcut closes the daily window on its way to the turn canvas.
        Assert.False(day.activeSelf);
        Assert.True(MainFunc.TurnCanvas.activeSelf);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void OnlineRewardOpensFromTheMenuAfterItsTimeAndIsClaimedOnce()
    {
        // Loaded first so the save starts from the stored data and only OnlineTime is changed
        // here.
        SaveManager.Instance.LoadOnlineData();
        // 297 s is just short of the first reward's time: its get button is hidden on opening and
        // appears during the following Run(5f).
        SaveManager.Instance.OnlineTime = 297;   // an earlier run's online time
        SaveManager.Instance.SaveOnlineData();
        Click(EnterMenu(1), "BriefInformation/OnlineButton");
        GameObject online = GameObject.Find("OnlineUI(Clone)");
        Transform first = online.transform.Find("scrollrect/grid").GetChild(0);
        Button get = first.Find("GetButton").GetComponent<Button>();
        Assert.False(get.gameObject.activeSelf);

        Run(5f);   // the menu counts the time
        Assert.True(get.gameObject.activeSelf);
        // The reward reads 1 in memory once claimable; after the claim the saved key reads 3.
        Assert.Equal(1, (int)SaveManager.Instance.OnlineStates[1]);
        // online_time_reward row 1 gives reward 1: 200 diamonds and 20000 gold.
        int diamonds = Player.Diamonds;
        Click(first, "GetButton");
        // Exactly 200 more diamonds: one claim, one payout.
        Assert.Equal(diamonds + 200, Player.Diamonds);
        Assert.False(get.gameObject.activeSelf);
        Assert.True(first.Find("GotImage").gameObject.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("OnlineStates_0"));
        Click(online.transform, "CloseBtn");
        Assert.False(online.activeSelf);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void GiftViewOpensFromTheMenuShowsATappedGiftAndDropsOneOnceBought()
    {
        Click(EnterMenu(1), "BriefInformation/GiftButton");
        GameObject view = GameObject.Find("UIGiftView(Clone)");
        Text name = view.transform.Find("DesNameText").GetComponent<Text>();
        Transform grid = view.transform.Find("ScrollRect/Grid");
        // gifts table: the new-player pack (goods 6) and the VIP pack (goods 9), after the template card.
        Assert.Equal("新手礼包", name.text);
        // Child 0 is the template card, so child 1, the first real gift, is selected on opening.
        Assert.True(grid.GetChild(1).Find("Select").gameObject.activeSelf);
        Tap(grid.GetChild(2).GetComponent<Button>());
        Assert.Equal("VIP礼包", name.text);
        Assert.False(grid.GetChild(1).Find("Select").gameObject.activeSelf);

        // bought: the pack leaves the list and the next one is shown
        Tap(grid.GetChild(1).GetComponent<Button>());
        // Static, so it is reset in finally; other tests would otherwise find every purchase
        // succeeding, even after this one fails.
        PaySdk.Paid = true;
        try
        {
            Click(view.transform, "BuyButton");
            // Ownership is recorded only after the payment reply, so this waits across ticks.
            RunUntil(() => BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_NewBiePre));
        }
        finally
        {
            PaySdk.Paid = false;
        }
        Click(view.transform, "CloseButton");
        Assert.False(view.activeSelf);
        // Reopened from the menu: the bought pack's card is hidden and the next pack becomes the
        // selected one.
        Click(GameObject.Find("MainCanvas").transform, "BriefInformation/GiftButton");
        Assert.True(view.activeSelf);
        Assert.False(grid.GetChild(1).gameObject.activeSelf);
        Assert.Equal("VIP礼包", name.text);
        Assert.True(grid.GetChild(2).Find("Select").gameObject.activeSelf);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void MapBackLeavesTheMapAtTheFirstTapAndTheMenuBackClosesTheItemChoiceFirst()
    {
        Transform main = EnterMenu(1);
        Click(main, "SelectMode/Mode/SceneButton");
        Run(1f);
        Transform map = MainFunc.m_adventureMenu.transform;
        Assert.True(map.gameObject.activeSelf);
        Assert.False(map.Find("AdventureInfo/itemChoose").gameObject.activeSelf);
        // Both item-choice parts start hidden, so the map's back button leaves at the first tap.
        Assert.False(map.Find("AdventureInfo/itemBattleButton").gameObject.activeSelf);
        Click(map, "AdventureInfo/BackBtn");
        Assert.False(map.gameObject.activeSelf);
        Assert.True(main.gameObject.activeSelf);

        Click(main, "SelectMode/Mode/SceneButton");
        Run(1f);
        Click(map, "AdventureInfo/battleStart");
        Assert.True(map.Find("AdventureInfo/itemChoose").gameObject.activeSelf);
        // The shared back closes the open item choice first; only the second Back leaves the map.
        Back();
        Assert.False(map.Find("AdventureInfo/itemChoose").gameObject.activeSelf);
        Assert.True(map.gameObject.activeSelf);
        Back();
        Assert.False(map.gameObject.activeSelf);
        Assert.True(main.gameObject.activeSelf);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void GuideShieldsTapsUntilTheShopHasOpened()
    {
        Transform main = EnterMenu(1);   // a new player: the guide runs
        Assert.True(GuideSystem.Instance().isGuideIng());
        Button back = GameObject.Find("BackButton").GetComponent<Button>();
        Click(main, "PanelBtm/Imagefuc6");
        Assert.Same(MainFunc.m_shopMenu, MainFunc.m_currentMenu);
        // Tapped before the shop has run a frame, the guide blocks the tap and the shop stays
        // current.
        Tap(back);   // before the shop's first frame: no tap gets through
        Assert.Same(MainFunc.m_shopMenu, MainFunc.m_currentMenu);
        Run(0.1f);
        Tap(back);
        // After one frame the same tap gets through and returns to the main menu.
        Assert.Same(MainFunc.m_mainMenu, MainFunc.m_currentMenu);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void GuideStepsFollowTheMenuTapsAndAGuideLeftForTheMenuIsDoneForGood()
    {
        // Entering the menu completes the guide's first step, and that step is saved.
        Transform main = EnterMenu(0);   // a new player: entering the menu is the guide table's first step (saved)
        Assert.Equal(2, GuideSystem.Instance().getStep());
        Assert.Equal(2, PlayerPrefs.GetInt("step"));
        // A tap on a different button than the step expects leaves the step at 2 but starts the
        // map's guide.
        Click(main, "SelectMode/Mode/SceneButton");   // not the step's button (level_1); the map's guide starts
        Run(1f);
        Assert.Equal(2, GuideSystem.Instance().getStep());
        Assert.Equal(1, GuideManager.Instance().getCurrStartType());
        Transform map = MainFunc.m_adventureMenu.transform;
        Click(map, "Map/map2/level/level_1");
        Assert.Equal(3, GuideSystem.Instance().getStep());
        Assert.Equal(2, PlayerPrefs.GetInt("step"));   // a step with save=0

        Click(map, "AdventureInfo/BackBtn");   // back in the menu: the waiting guide counts as done
        // Back in the menu the waiting map guide is ended; the start type drops to -1 and stays
        // there when the map is reopened.
        Assert.Equal(-1, GuideManager.Instance().getCurrStartType());
        Click(main, "SelectMode/Mode/SceneButton");
        Assert.Equal(-1, GuideManager.Instance().getCurrStartType());
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void AStoryLevelsEnemiesReportTheirHpToTheGuide()
    {
        BattleTests.EnterFirstLevel();
        // the first enemy hit: its id in the level and its HP in percent
        string reported = null, expected = null;
        // Only BloodZonePrecent events count, and full-HP reports ending in "|100" are skipped;
        // the expected text is rebuilt from the enemy whose guideId prefixes the report, e.g. 30
        // of 40 HP gives 75 after truncation to int.
        vp_GlobalCallback<string, string> onGuide = (id, arg) =>
        {
            if (id != "BloodZonePrecent" || arg.EndsWith("|100")) return;
            reported = arg;
            foreach (EnemyModel e in UnityEngine.Object.FindObjectsOfType(typeof(EnemyModel)))
            {
                // The (float) cast keeps the division fractional when both HP values are integers;
                // without it any HP below full would give 0.
                if (arg.StartsWith(e.guideId + "|")) expected = e.guideId + "|" + (int)((float)e.Enemy_CurrentHp / e.enemy_HP * 100);
            }
        };
        vp_GlobalEvent<string, string>.Register("GuideSystemEventName", onGuide);
        try
        {
            BattleTests.FightUntil(() => reported != null);
        }
        finally
        {
            // Unregistered in finally so the handler does not keep receiving guide events after
            // this test, even when the fight fails.
            vp_GlobalEvent<string, string>.Unregister("GuideSystemEventName", onGuide);
        }
        Assert.Equal(expected, reported);
        Assert.Empty(StandIn.Engine.Errors);
    }

    // The weapon screen's fight power counts from the old value to the new one when a gun is equipped, its arrow
    // up while it counts.
    [Fact]
    public void WeaponScreenCountsTheFightPowerUpToTheEquippedGuns()
    {
        // A five-star gun, so equipping it raises the fight power above the starting value.
        SaveManager.Instance.SaveGunData(new GunData { UniqueID = 50, WeaponID = 1106, WeaponStar = 5, Status = 1 });
        SaveManager.Instance.SaveGunDataIndex(50);
        Click(EnterMenu(1), "PanelBtm/Imagefuc2");
        Run(1f);
        Transform weapon = MainFunc.m_weponMenu.transform;
        Text value = weapon.Find("fightCapital/valueNum").GetComponent<Text>();
        GameObject arrow = weapon.Find("fightCapital/fightStatus").gameObject;
        // Read before the equip so the displayed count can be checked from the old value upward.
        int before = PVP_PublicMethod.GetFightCapital();
        Assert.Equal(before.ToString(), value.text);
        Click(weapon.Find("gunList/grid").GetChild(1), "");
        Click(weapon, "weaponInfoPanel/equip");
        int after = PVP_PublicMethod.GetFightCapital();
        Assert.True(after > before);
        Run(0.1f);
        Assert.True(arrow.activeSelf);
        // InRange is inclusive, so before+1 to after-1 demands a value strictly between the old
        // and new power while counting.
        Assert.InRange(int.Parse(value.text), before + 1, after - 1);
        Run(5f);
        // After five seconds the count settles on the new value and the arrow is hidden.
        Assert.Equal(after.ToString(), value.text);
        Assert.False(arrow.activeSelf);
        Assert.Empty(StandIn.Engine.Errors);
    }

    // The weapon screen's tabs: the chosen one lit, the others dark.
    [Fact]
    public void WeaponScreenTabsLightTheChosenOne()
    {
        Click(EnterMenu(1), "PanelBtm/Imagefuc2");
        Run(1f);
        Transform weapon = MainFunc.m_weponMenu.transform;
        Click(weapon, "wp_change_button_1");
        Assert.False(weapon.Find("wp_change_button_0/HighLight").gameObject.activeSelf);
        Assert.True(weapon.Find("wp_change_button_1/HighLight").gameObject.activeSelf);
        Click(weapon, "wp_change_button_2");
        Assert.False(weapon.Find("wp_change_button_1/HighLight").gameObject.activeSelf);
        Assert.True(weapon.Find("wp_change_button_2/HighLight").gameObject.activeSelf);
        Assert.Empty(StandIn.Engine.Errors);
    }

    // A player's drag across a shown drag area (as the event system passes it on, within a frame)
    static void Drag(Transform area, float dx)
    {
        // The message names the area, so a drag on a hidden area fails with its name.
        Assert.True(area.gameObject.activeInHierarchy, area.name + " can't be dragged");
        InFrame(() =>
        {
            // The pointer starts at x 100 and moves by dx in one OnDrag, e.g. dx -30 ends at 70;
            // the first MonoBehaviour on the area must implement both handlers, or the casts
            // throw.
            PointerEventData data = new PointerEventData(EventSystem.current) { position = new Vector2(100f, 0f) };
            ((IBeginDragHandler)area.GetComponent<MonoBehaviour>()).OnBeginDrag(data);
            data.position = new Vector2(100f + dx, 0f);
            ((IDragHandler)area.GetComponent<MonoBehaviour>()).OnDrag(data);
        });
    }

    // The hero panel's, the weapon screen's and the drone screen's drag areas turn their models.
    [Fact]
    public void DragAreasTurnTheHeroTheGunAndTheDrone()
    {
        Transform main = EnterMenu(1);
        Click(main, "BriefInformation/CharacterSwitchButton");
        Run(1f);
        Transform panel = main.Find("UIPanel/CharacterBuy");
        // back to the first hero (the one whose model is here)
        Click(panel, "LeftButton");
        Run(0.5f);
        Transform hero = MainFunc.m_playerUi.GetComponentInChildren<UIPlayerController>().transform;
        float heroY = hero.eulerAngles.y;
        Drag(panel.Find("heroModelArea"), -30f);
        // A drag of -30 turns the hero +30 degrees about y; eulerAngles wraps within 0 to 360, so
        // this only holds while the start angle plus 30 stays below 360.
        Assert.Equal(heroY + 30f, hero.eulerAngles.y, 2);
        Back();
        Run(0.5f);

        Click(main, "PanelBtm/Imagefuc2");
        Run(1f);
        Transform gun = MainFunc.m_gunUi.transform.Find("gunModel");
        Quaternion gunTurn = gun.rotation;
        Drag(MainFunc.m_weponMenu.transform.Find("gunModelArea"), -40f);
        // Quaternion.Angle is unsigned, so only the 40-degree size of the gun's turn is checked,
        // not its direction.
        Assert.Equal(40f, Quaternion.Angle(gunTurn, gun.rotation), 1);
        Back();
        Run(0.5f);

        Click(main, "BriefInformation/DroneButton");
        Run(0.5f);
        Transform drone = MainFunc.m_droneCanvas.transform.Find("drone");
        float droneY = drone.eulerAngles.y;
        Drag(MainFunc.m_droneCanvas.transform.Find("droneModelArea"), -20f);
        // As with the hero, a drag of -20 turns the drone +20 degrees about y.
        Assert.Equal(droneY + 20f, drone.eulerAngles.y, 2);
        Assert.Empty(StandIn.Engine.Errors);
    }

    // The sign-in's boards from the menu close by their own buttons: the get board's and the dialog's ok, the weapon
    // tip of the 28 days' award (SCAR), then the sign-in board itself.
    [Fact]
    public void SignInsBoardsCloseByTheirButtons()
    {
        // signed in yesterday, the 27th day in a row, the first three cumulative awards taken
        PlayerPrefs.SetString("AttMonthDay", DateTime.Now.AddDays(-1).ToShortDateString());
        // Yesterday's sign-in with 27 days in a row means today's sign makes 28, the day of the
        // SCAR award; awards 1 to 3 are marked taken so the 28-day one is next.
        PlayerPrefs.SetInt("attendanceDays", 27);
        for (int i = 1; i <= 3; i++) PlayerPrefs.SetInt("awardStatus_" + i, 1);
        Transform main = EnterMenu(1);
        Run(1f);
        Click(main, "PopGift/PanelPresent/PresentAttendance");
        Run(0.5f);
        Transform board = GameObject.Find("attendanceSystem").transform;
        Click(board, "panel/signButton");
        // The sign reply arrives in Tick, so this waits for the get board.
        RunUntil(() => GameObject.Find("GetBoard(Clone)") != null);
        GameObject get = GameObject.Find("GetBoard(Clone)");
        Assert.True(Shown("签到成功"));
        Click(get.transform, "CurUi/PanelBg/shopSuccess/shopSure");
        // The destroyed board compares equal to null through Unity's overloaded ==.
        Assert.True(get == null);
        Click(board, "panel/signButton");
        // A second sign on the same day is answered with the already-signed dialog.
        RunUntil(() => Shown("今日已签到"));
        GameObject dialog = GameObject.Find("DialogBoard(Clone)");
        Click(dialog.transform, "CurUi/PanelBg/shopSuccess/shopSure");
        Assert.True(dialog == null);

        Click(board, "panel/addPanel/addGetAward/addGetAwardButton");
        // The cumulative award adds a SCAR to the saved guns, so GetSameGun no longer returns 0.
        Assert.NotEqual(0, GunDataManager.Instance.GetSameGun((int)GameDefine.GunID.G_SCAR));
        GameObject tip = GameObject.Find("NewWeaponBoard(Clone)");
        Assert.Contains("SCAR", tip.transform.Find("Board/PanelBg/shopSuccess/buySuccessText").GetComponent<Text>().text);
        Click(tip.transform, "Board/PanelBg/shopSuccess/CloseButton");
        Assert.True(tip == null);

        Click(board, "panel/closeButton");
        // The sign-in board is hidden by its close button, not destroyed.
        Assert.False(board.gameObject.activeSelf);
        Assert.Empty(StandIn.Engine.Errors);
    }

    // Boards no class fills close by their button: the settings' CD key board and the adventure draw board (open while the
    // server's schedule opens it).
    [Fact]
    public void CdKeyAndAdventureDrawBoardsClose()
    {
        Transform main = EnterMenu(1);
        Run(1f);
        // Back on the bare menu opens the settings panel that holds the CD key button.
        Back();
        Click(main, "UIPanel/SettingPanel/bg/CdKey");
        GameObject cdKey = GameObject.Find("CdKeyBoard(Clone)");
        Click(cdKey.transform, "CurUi/closeButton");
        Assert.True(cdKey == null);

        // The draw item only works once the server's schedule marks the activity open, so this
        // waits for that reply.
        RunUntil(() => GlobalData.m_actTime[GameDefine.PHONE_CHANNEL.P_AdDraw].m_isOpen);
        Click(main, "PopGift/ActivityManageButton");
        Click(main, "PopGift/ActivityManage/scrollRect/GridaLayout/AdvantureDrawItme");
        GameObject draw = GameObject.Find("AdventureDrawBoard(Clone)");
        Click(draw.transform, "CurUi/closeButton");
        Assert.True(draw == null);
        Assert.Empty(StandIn.Engine.Errors);
    }
}
