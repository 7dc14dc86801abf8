using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Start-up, loading, guide, timers and the level map, run through the first-commit code on the stand-in engine.
public class UiTests : GameTest
{
    public UiTests()
    {
        StandIn.Engine.SceneTable = Host.Scenes.Build;
    }

    // A fresh process (the title loads once per run): the data is not loaded yet, no login tap is pending, the
    // level data and activity times are not set up. Loads the title and runs past the warning.
    static void ToTitle()
    {
        TitleMain.m_isInit = true;
        TitleMain.isOnClickLogin = false;
        EndProcess();
        Application.LoadLevel("TitleScene");
        Run(0.2f);
    }

    static void ClickStart()
    {
        TitleMain.Instance.transform.Find("TitleCanvas/MainPanel/startGame").GetComponent<EnterGame>().OnPointerClick(null);
    }

    [Fact]
    public void TitleShowsWarningThenTitleAndStartGoesThroughLoadingToMenu()
    {
        ToTitle();
        Assert.Empty(StandIn.Engine.Errors);
        Assert.False(TitleMain.m_isInit);
        Transform root = TitleMain.Instance.transform;
        Assert.True(root.Find("WarnCanvas").gameObject.activeSelf);
        Assert.False(root.Find("TitleCanvas").gameObject.activeSelf);
        int logins = SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_login);

        Run(6f);
        Assert.True(root.Find("TitleCanvas").gameObject.activeSelf);
        Assert.False(root.Find("WarnCanvas").gameObject.activeSelf);

        ClickStart();
        Assert.Equal(logins + 1, SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_login));
        Run(0.2f);
        Assert.Equal("loading", Application.loadedLevelName);
        Run(10f);
        Assert.Equal("MenuScene", Application.loadedLevelName);
        Assert.NotNull(MainSceneControl.Instance);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void LoadingPreloadsTablesOnFirstLoadAndSwitchesScene()
    {
        GlobalData.m_firtloading = true;
        GlobalLevelData.Instance.m_nextScene = "MenuScene";
        Application.LoadLevel("loading");
        Run(10f);
        Assert.Equal("MenuScene", Application.loadedLevelName);
        Assert.False(GlobalData.m_firtloading);
        Assert.True(ConfigManager.CsvCache.ContainsKey("guide"));
        Assert.Equal(ResoucesLoading.Instance.EffectCount, ResoucesLoading.Instance.LoadedEffect);
    }

    [Fact]
    public void GameSettingSetsTheFrameRate()
    {
        StandIn.Engine.Placeholder("GameSetting", typeof(GameSetting));
        StandIn.Engine.Tick(0.1f);
        Assert.Equal(GameSetting.GAME_FPS, Application.targetFrameRate);
    }

    [Fact]
    public void GameStartInitialisesTheGuideThatRunsEachGuideOnce()
    {
        StandIn.Engine.Placeholder("GameStart", typeof(GameStart));
        StandIn.Engine.Tick(0.1f);
        PlayerPrefs.DeleteKey("GuideFinish_" + (int)UIGuid.FINISH_TYPE.RECHARGE_TRAIN);
        vp_GlobalEvent<int>.Send("GUIDE_START", 40);
        Assert.Equal(40, GuideManager.Instance().getCurrStartType());
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", (int)UIGuid.FINISH_TYPE.RECHARGE_TRAIN);
        Assert.Equal(-1, GuideManager.Instance().getCurrStartType());
        vp_GlobalEvent<int>.Send("GUIDE_START", 40);
        Assert.Equal(-1, GuideManager.Instance().getCurrStartType());
    }

    [Fact]
    public void GuideStepsFollowTheGuideTableAndGuideConstNames()
    {
        GuideSystem.Instance().init();
        GuideSystem.Instance().setStep(GuideSystem.getStepByID(1000));
        Assert.Equal(1, GuideSystem.Instance().getStep());
        vp_GlobalEvent<string, string>.Send(GuideConst.GuideSystemEventName, GuideConst.ClickButton, "level_1");
        Assert.Equal(1, GuideSystem.Instance().getStep());
        vp_GlobalEvent<string, string>.Send(GuideConst.GuideSystemEventName, GuideConst.EnterUI, GuideConst.mainUI);
        Assert.Equal(2, GuideSystem.Instance().getStep());
        // the first step has save=1: finishing it saves the next step
        Assert.Equal(2, PlayerPrefs.GetInt("step"));
        Assert.Equal(-1, GuideSystem.getStepByID(424242));
    }

    [Fact]
    public void TimerRunsOnTicksAndCancelsByName()
    {
        int fired = 0;
        object got = null;
        TimerUtil.In(0.25f, () => fired++);
        TimerUtil.In(0.25f, o => got = o, "arg");
        Action named = Named;
        TimerUtil.In(0.25f, named);
        TimerUtil.CancelAll("Named");
        StandIn.Engine.Tick(0.2f);
        Assert.Equal(0, fired);
        StandIn.Engine.Tick(0.1f);
        Assert.Equal(1, fired);
        Assert.Equal("arg", got);
        Assert.Equal(0, s_named);
    }

    static int s_named;
    static void Named() { s_named++; }

    [Fact]
    public void MapLevelShowsLockedUnlockedAndFinishedLevelsWithStars()
    {
        GameObject go = StandIn.Engine.Placeholder("level_1", typeof(Button), typeof(Image), typeof(AdventureMapLevel));
        AdventureMapLevel level = go.GetComponent<AdventureMapLevel>();
        AdventureUIManager.MapLevelData data = new AdventureUIManager.MapLevelData();
        data.level = 0;
        data.status = AdventureUIManager.LevelStatus.lock_level;
        level.RefreshData(data);
        Assert.False(go.GetComponent<Button>().interactable);
        Assert.False(go.transform.Find("StarBG").gameObject.activeSelf);

        data.status = AdventureUIManager.LevelStatus.finish;
        data.star = 2;
        level.RefreshData(data);
        Assert.True(go.GetComponent<Button>().interactable);
        Transform stars = go.transform.Find("StarBG");
        Assert.True(stars.gameObject.activeSelf);
        Assert.True(stars.Find("starUnderboard_2/star_2").gameObject.activeSelf);
        Assert.False(stars.Find("starUnderboard_3/star_3").gameObject.activeSelf);
    }

    [Fact]
    public void MapPagesComeFromTheSavedAdventureProgress()
    {
        SaveManager.Instance.LoadModeData();
        ModeData mode = SaveManager.Instance.ModeGroup[1];
        mode.LevelStates[0] = 2;
        mode.LevelStars[0] = 3;
        mode.LevelStates[1] = 1;
        mode.LevelStates[2] = 0;
        var page = AdventureUIManager.GetPageData(0);
        Assert.Equal(5, page.Count);
        Assert.Equal(AdventureUIManager.LevelStatus.finish, page[0].status);
        Assert.Equal(3, (int)page[0].star);
        Assert.Equal(AdventureUIManager.LevelStatus.unlock_level, page[1].status);
        Assert.Equal(AdventureUIManager.LevelStatus.lock_level, page[2].status);
        Assert.Equal(MapDataManager.Instance.allMap.Count - 1, (int)AdventureUIManager.MaxPageNum);
    }

    [Fact]
    public void InfoPanelShowsLockPanelForALockedChapter()
    {
        GameObject go = StandIn.Engine.Placeholder("AdventureInfo", typeof(AdventureInfoUI));
        AdventureInfoUI info = go.GetComponent<AdventureInfoUI>();
        info.RefreshInfo(6, true, 2);
        Assert.True(go.transform.Find("lockInfo").gameObject.activeSelf);
        Assert.False(go.transform.Find("battleStart").gameObject.activeSelf);
        Assert.Equal("第2章", go.transform.Find("Title/info_text").GetComponent<Text>().text);

        info.RefreshInfo(1, false, 1);
        Assert.False(go.transform.Find("lockInfo").gameObject.activeSelf);
        Assert.True(go.transform.Find("battleStart").gameObject.activeSelf);
        Assert.Equal("第1章 第1关", go.transform.Find("Title/info_text").GetComponent<Text>().text);
    }

    // ---- helpers ----

    // Runs frames until done() holds (server replies arrive on the main thread in Tick).
    static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
        {
            StandIn.Engine.Tick(0.1f);
            System.Threading.Thread.Sleep(5);
        }
        Assert.True(done());
    }

    // A dialog (or any text) on screen with the given words.
    new static bool Shown(string words)
    {
        foreach (Text t in UnityEngine.Object.FindObjectsOfType(typeof(Text)))
        {
            if (t.text == words && t.gameObject.activeInHierarchy)
            {
                return true;
            }
        }
        return false;
    }

    // A fresh player (the data steps of the title's first run).
    static void NewPlayer()
    {
        PlayerPrefs.DeleteAll();
        InitData();
        GlobalData.m_actTime.Clear();
        GlobalData.InitializeActTime();
    }

    // A new player, started from the title, with the first adventure levels finished, in the menu (its main canvas).
    static Transform EnterMenu(int finished)
    {
        ToTitle();
        for (int i = 0; i <= finished; i++)
        {
            SaveManager.Instance.ModeGroup[1].LevelStates[i] = i < finished ? 2 : 1;
        }
        ClickStart();
        RunUntil(() => Application.loadedLevelName == "MenuScene");
        Run(0.5f);
        return GameObject.Find("MainCanvas").transform;
    }

    [Fact]
    public void MapSwipesToTheNextChapterAndStartGoesThroughItemChoiceToBattle()
    {
        Click(EnterMenu(6), "SelectMode/Mode/SceneButton");
        Run(0.2f);
        Transform ui = MainFunc.m_adventureMenu.transform;
        Text title = ui.Find("AdventureInfo/Title/info_text").GetComponent<Text>();
        Assert.Empty(StandIn.Engine.Errors);
        Assert.Equal("第2章 第2关", title.text);   // the map opens on the first unfinished level
        Click(ui, "LeftButton");
        Run(0.5f);
        Assert.Equal("第1章 第1关", title.text);

        Click(ui, "RightButton");
        Click(ui, "RightButton");   // ignored while the pages move
        Run(0.5f);
        Assert.Equal("第2章 第1关", title.text);
        AdventureMapData[] maps = ui.GetComponentsInChildren<AdventureMapData>();
        Assert.Equal(new int[] { -1, 0, 1 }, Array.ConvertAll(maps, m => (int)m.m_pos));
        Assert.False(maps[2].transform.Find("lockImage").gameObject.activeSelf);

        Click(ui, "AdventureInfo/battleStart");
        Assert.True(ui.Find("AdventureInfo/itemChoose").gameObject.activeSelf);
        Click(ui, "AdventureInfo/itemBattleButton");
        Run(0.2f);
        Assert.Equal("loading", Application.loadedLevelName);
        Assert.Equal(EN_MODETYPE.E_Adventure, GlobalLevelData.Instance.CurModeType);
        Assert.Equal(6, (int)GlobalLevelData.Instance.levelNum);
        Assert.Empty(StandIn.Engine.Errors);
    }

    // The menu's shared back button (the menu scene's root).
    static void Back()
    {
        Click(GameObject.Find("BackButton").transform, "");
    }

    [Fact]
    public void WeaponScreenShowsTheEquippedGunAndEquipsAnOwnedOneAndBackReturnsThenOpensTheSettings()
    {
        // an AK47 owned besides the first rifle (the save of an earlier run)
        SaveManager.Instance.SaveGunData(new GunData { UniqueID = 50, WeaponID = 1104, WeaponStar = 3, Status = 1 });
        SaveManager.Instance.SaveGunDataIndex(50);
        Transform main = EnterMenu(1);
        Click(main, "PanelBtm/Imagefuc5");
        Assert.True(Shown("通关第五章解锁基地"));
        Assert.Same(MainFunc.m_mainMenu, MainFunc.m_currentMenu);

        Click(main, "PanelBtm/Imagefuc2");
        Run(0.5f);
        Transform weapon = MainFunc.m_weponMenu.transform;
        Assert.True(weapon.gameObject.activeSelf);
        Assert.False(main.gameObject.activeSelf);
        Assert.True(MainFunc.m_gunUi.activeSelf);
        Assert.Equal("M4A1", weapon.Find("weaponInfoPanel/name").GetComponent<Text>().text);
        Assert.True(weapon.Find("weaponInfoPanel/equiped").gameObject.activeSelf);
        // the rifles' tab lists both (after the row template); the AK47 is equipped from its row
        Transform rows = weapon.Find("gunList/grid");
        Assert.Equal(3, rows.childCount);
        Assert.Equal("AK47", rows.GetChild(1).Find("name").GetComponent<Text>().text);
        Click(rows.GetChild(1), "");
        Assert.Equal("AK47", weapon.Find("weaponInfoPanel/name").GetComponent<Text>().text);
        Click(weapon, "weaponInfoPanel/equip");
        Assert.Equal(1104, (int)Player.P_weaponData[0].m_weaponID);
        Assert.Equal(50, (int)Player.P_weaponData[0].m_UniqueID);
        Assert.True(weapon.Find("weaponInfoPanel/equiped").gameObject.activeSelf);
        Assert.False(weapon.Find("weaponInfoPanel/equip").gameObject.activeSelf);
        // the snipers' tab: none owned
        Click(weapon, "wp_change_button_1");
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
        Assert.NotNull(GameObject.Find("CdKeyBoard(Clone)"));
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void BackButtonReturnsFromTheShopAndThePveLobbyWhoseJungleTabSwitchesTheMap()
    {
        GameServer.GameState state = GameServer.Server.State;
        PlayerPrefs.SetInt("UID", state.AddPlayer(state.NextUid++, "me").uid);
        SaveManager.Instance.SavePlayerNetName("me");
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
        Assert.StartsWith("青龙", pve.Find("Panel/Map/weapons/name").GetComponent<Text>().text);
        Back();
        Run(0.5f);
        Assert.True(main.gameObject.activeSelf);
        Assert.False(pve.gameObject.activeSelf);
        Assert.Same(MainFunc.m_mainMenu, MainFunc.m_currentMenu);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void AReturningPlayerSeesTheNoticesOneAfterAnotherThenTheUpdateInfoOnce()
    {
        EnterMenu(1);   // the first run: a new player sees no notice
        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(NoticeBoard)));
        SaveManager.Instance.saveGameVersion("0.0.1");   // the last run was an older version
        Transform panel = EnterMenu(1).Find("UIPanel");
        var boards = NoticeBoardData.Instance.NoticeBoardList;
        Assert.Equal(2, boards.Count);
        Assert.Equal("新版本已上线\n新增对战模式与成长活动", boards[0].Find("PanelBg/WordPanel/scrollrect/Info").GetComponent<Text>().text);
        Assert.False(boards[1].gameObject.activeInHierarchy);

        Click(boards[0], "PanelBg/CloseButton");
        Assert.True(boards[1].gameObject.activeInHierarchy);
        Assert.Equal("活动期间每日登录\n领取在线奖励", boards[1].Find("PanelBg/WordPanel/scrollrect/Info").GetComponent<Text>().text);
        Click(boards[1], "PanelBg/CloseButton");
        Assert.True(panel.Find("UpdateInfoPanel").gameObject.activeSelf);
        Assert.Equal(FunctionSwitch.VERSION, GlobalData.m_lastversion);
        Assert.True(GlobalData.m_inGame);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void FightPowerCountsTowardTheNewValueWithAnArrow()
    {
        NewPlayer();
        GameObject go = StandIn.Engine.Placeholder("Fight", typeof(FightCapitalManager));
        Run(0.1f);
        Text value = go.transform.Find("valueNum").GetComponent<Text>();
        int before = PVP_PublicMethod.GetFightCapital();
        Assert.Equal(before.ToString(), value.text);

        PlayerDataManager.GetInstance().m_playerData.hero_Equip_combat_add += 1234;
        int after = PVP_PublicMethod.GetFightCapital();
        Assert.NotEqual(before, after);
        vp_GlobalEvent.Send(EventName.FIGHTNUMCHANGE);
        Assert.True(go.transform.Find("fightStatus").gameObject.activeSelf);
        Run(0.2f);
        int shown = int.Parse(value.text);
        Assert.True(shown > before && shown < after);
        Run(5f);
        Assert.Equal(after.ToString(), value.text);
        Assert.False(go.transform.Find("fightStatus").gameObject.activeSelf);
    }

    [Fact]
    public void PreviewsTurnWhenDraggedThroughTheirDragAreas()
    {
        NewPlayer();
        GameObject panel = StandIn.Engine.Placeholder("PlayerPanel", typeof(MainPlayerPanel));
        Run(0.1f);
        UIPlayerController player = panel.GetComponentInChildren<UIPlayerController>();
        Assert.NotNull(player);
        Assert.Equal(new Vector3(700f, 700f, 700f), player.transform.localScale);

        DrogController drag = StandIn.Engine.Placeholder("PlayerDrag", typeof(DrogController)).GetComponent<DrogController>();
        float y = player.transform.localEulerAngles.y;
        var e = new UnityEngine.EventSystems.PointerEventData(null);
        e.position = new Vector2(100, 0);
        drag.OnBeginDrag(e);
        e.position = new Vector2(70, 0);
        drag.OnDrag(e);
        Assert.Equal(Mathf.Repeat(y + 30f, 360f), player.transform.localEulerAngles.y, 2);

        WeaponDataManager.instance.m_currentDataIndex = 5;
        GameObject gun = StandIn.Engine.Placeholder("UIWeapon", typeof(UIWeaponController), typeof(SelfRotataion));
        DrogWeaponController gunDrag = StandIn.Engine.Placeholder("GunDrag", typeof(DrogWeaponController)).GetComponent<DrogWeaponController>();
        Run(0.1f);
        Assert.Equal(new Vector3(6f, 6f, 6f), gun.transform.localScale);
        gunDrag.OnBeginDrag(e);
        Quaternion held = gun.transform.localRotation;
        Run(0.2f);
        Assert.Equal(held, gun.transform.localRotation);
        gunDrag.OnEndDrag(e);
        Run(0.2f);
        Assert.NotEqual(held, gun.transform.localRotation);

        GameObject drone = StandIn.Engine.Placeholder("Drone", typeof(UIDroneController));
        Assert.Same(drone, vp_GlobalEventReturn<GameObject>.Send(EventName.GET_UI_DRONE));
    }

    [Fact]
    public void ModeSelectLocksByLevelAndAsksForUidThenANickname()
    {
        Transform mode = EnterMenu(20).Find("SelectMode");   // level 20 finished: endless and golden open, PVP and PVE not
        Assert.False(mode.Find("Mode/InfiniteButton/mask").gameObject.activeSelf);
        Assert.False(mode.Find("Mode/GoldenButton/mask").gameObject.activeSelf);
        Assert.True(mode.Find("Mode/PvpButton/mask").gameObject.activeSelf);
        Assert.False(mode.Find("Mode/PvpButton").GetComponent<Button>().enabled);
        Assert.True(mode.Find("Mode/PveButton/mask").gameObject.activeSelf);

        Click(mode, "Mode/InfiniteButton");
        RunUntil(() => GameObject.Find("NikeNameBoard(Clone)") != null);
        Assert.NotEqual(0, SaveManager.Instance.GetUID());
        Assert.Equal(3, ItemManager.instance.getItemNumById(404));
        Transform board = GameObject.Find("NikeNameBoard(Clone)").transform.Find("Board");
        NikeNameBoard nick = board.GetComponent<NikeNameBoard>();
        nick.SignName("");
        Assert.True(Shown("请输入游戏昵称"));
        nick.SignName("hero");
        RunUntil(() => SaveManager.Instance.GetPlayerNetName() == "hero");

        Click(mode, "Mode/InfiniteButton");
        Run(0.5f);
        Assert.Same(MainFunc.m_rankCanvas, MainFunc.m_currentMenu);
        Assert.True(MainFunc.m_rankCanvas.activeSelf);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void GuideFlagsAndStepAreSavedAndRestored()
    {
        PlayerPrefs.DeleteAll();
        GuideStateManager.Instance().isLevelUpWpn = 0;
        GuideStateManager.Instance().setYetSendDiamond1();
        GuideStateManager.Instance().isYetSendDiamond1 = 0;
        GuideStateManager.Instance().GameStartInit();
        Assert.Equal(GuideConst.state_true, GuideStateManager.Instance().isYetSendDiamond1);
        Assert.Equal(0, GuideStateManager.Instance().isLevelUpWpn);

        GuideSystem.Instance().setStep(7);
        GuideSaveManager.Instance().saveStep();
        GuideSystem.Instance().setStep(1);
        GuideSaveManager.Instance().loadSetp();
        Assert.Equal(7, GuideSystem.Instance().getStep());
        PlayerPrefs.SetInt("step", -3);
        GuideSaveManager.Instance().loadSetp();
        Assert.Equal(1, GuideSystem.Instance().getStep());

        GuideStateManager.Instance().AddEnemyDie("boss");
        Assert.True(GuideStateManager.Instance().isEnemyDie("boss"));
        GuideSystem.m_isNoFight = true;
        GuideStateManager.Instance().LevelStartClearState();
        Assert.False(GuideStateManager.Instance().isEnemyDie("boss"));
        Assert.False(GuideSystem.m_isNoFight);
    }

    static EnemyModel Boss(params Type[] guides)
    {
        GameObject go = StandIn.Engine.Placeholder("boss", typeof(Animator), typeof(BehaviorDesigner.Runtime.BehaviorTree), typeof(EnemyModel));
        foreach (Type t in guides)
        {
            go.AddComponent(t);
        }
        EnemyModel model = go.GetComponent<EnemyModel>();
        model.enemy_HP = 1000;
        model.Enemy_CurrentHp = 1000;
        model.Loaded = true;
        return model;
    }

    [Fact]
    public void BossMomentsStartTheirGuideOnceBelowTheirHp()
    {
        GuideSystem.m_level1BossIsShow = true;
        GlobalLevelData.Instance.levelNum = 1;
        EnemyModel boss = Boss(typeof(LevelBoosAk));
        boss.enemy_type = (int)EnemyType.e_fighter13;
        LevelBoosAk ak = boss.GetComponent<LevelBoosAk>();
        ak.setEnemyID("e1");
        ak.setBlood(50, 41);
        string reported = null;
        int started = 0, downs = 0;
        vp_GlobalCallback<string, string> onGuide = (id, arg) => { if (id == "BloodZonePrecent") reported = arg; };
        vp_GlobalCallback<int> onStart = id => { if (id == 41) started++; };
        vp_GlobalCallback onDown = () => downs++;
        vp_GlobalEvent<string, string>.Register("GuideSystemEventName", onGuide);
        vp_GlobalEvent<int>.Register("GUIDE_START", onStart);
        vp_GlobalEvent.Register(EventName.PLAYER_DOWN_ACTION, onDown);
        try
        {
            boss.Enemy_CurrentHp = 600;
            StandIn.Engine.Tick(0.1f);
            Assert.Equal("e1|60", reported);
            Assert.Equal(0, started);
            boss.Enemy_CurrentHp = 90;
            StandIn.Engine.Tick(0.1f);
            StandIn.Engine.Tick(0.1f);
            Assert.Equal("e1|9", reported);
            Assert.True(started >= 1);
            Assert.Equal(1, downs);
            Assert.Equal(EnemyModel.E_ENEMY_STATE.Invincible, boss.State);
            Assert.False(GuideSystem.m_level1BossIsShow);
        }
        finally
        {
            vp_GlobalEvent<string, string>.Unregister("GuideSystemEventName", onGuide);
            vp_GlobalEvent<int>.Unregister("GUIDE_START", onStart);
            vp_GlobalEvent.Unregister(EventName.PLAYER_DOWN_ACTION, onDown);
        }

        // level 15: below half HP the game pauses once for the weapon offer; the tip's button resumes it
        EnemyModel boss15 = Boss(typeof(Level15BoosAk));
        StandIn.Engine.Tick(0.1f);
        boss15.Enemy_CurrentHp = 400;
        StandIn.Engine.Tick(0.1f);
        Assert.True(Shown("BOSS太强，体验下M4A1吧！"));
        Assert.Equal(0f, Time.timeScale);
        GameObject tip = GameObject.Find("TipCanvas(Clone)");
        Click(tip.transform, "TipButton");
        Assert.Equal(1f, Time.timeScale);

        // level 3: the skill button moves into the guide and back once released
        GameObject stick = StandIn.Engine.Placeholder("joyStickControl");
        Transform skill = stick.transform.Find("SkillButton");
        StandIn.Engine.Placeholder("SkillGuide", typeof(Level3SkillGuid));
        vp_GlobalEvent<string>.Send(EventName.GUIDSKILL, "SkillButton");
        Assert.Equal("guideSystem", skill.parent.name);
        Assert.Equal(0f, Time.timeScale);
        vp_GlobalEvent.Send(EventName.RELEASSKILL);
        Assert.Same(stick.transform, skill.parent);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(StandIn.Engine.Errors);
    }

    static Transform Node(string name, Transform parent)
    {
        Transform t = new GameObject(name).transform;
        t.SetParent(parent);
        return t;
    }

    [Fact]
    public void GeneratorWritesFieldsLookupsAndHandlersForCapitalNodesThreeDeep()
    {
        Transform root = Node("Root", null);
        Transform bg = Node("Bg", Node("Panel", root));
        Node("Ok", bg).gameObject.AddComponent<Button>();
        Node("Title", bg).gameObject.AddComponent<Text>();
        Node("icon", bg).gameObject.AddComponent<Image>();
        Node("Title", Node("Bg", Node("Other", root))).gameObject.AddComponent<Text>();
        string code = UIGenerator.Instance.Manufacturing(new Transform[] { root });
        Assert.Contains("private Button m_OkB;", code);
        Assert.Contains("m_OkB = transform.Find(\"Panel/Bg/Ok\").GetComponent(typeof(Button)) as Button;", code);
        Assert.Contains("m_OkB.onClick.AddListener(ResponseOk);", code);
        Assert.Contains("private void ResponseOk()", code);
        Assert.Contains("private Text m_TitleT;", code);
        Assert.Contains("private Text m_BgTitleT;", code);
        Assert.DoesNotContain("m_icon", code);
        Assert.True(code.IndexOf("m_OkB;") < code.IndexOf("m_TitleT;"));

        string dir = Path.Combine(m_dataDir, "log");
        Directory.CreateDirectory(dir);
        FileHandle.Getinstance().CreateOrWriteFile(dir, "a.txt", "one");
        FileHandle.Getinstance().CreateOrWriteFile(dir, "a.txt", "two");
        Assert.Equal(new[] { "one", "two" }, File.ReadAllLines(Path.Combine(dir, "a.txt")));
    }

    [Fact]
    public void PhoneNeedsElevenCharactersAndBoardsClose()
    {
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_PhoneBoard, false);
        GameObject popup = GameObject.Find("PhoneBoard(Clone)");
        Transform board = popup.transform.Find("Board");
        board.Find("PanelBg/Main/InputField/Text").GetComponent<Text>().text = "1380013800";
        Click(board, "PanelBg/Main/commitButton");
        Assert.True(Shown("请重新输入11位有效手机号"));
        Click(board, "PanelBg/Main/closeButton");
        Assert.True(board.Find("PanelBg/Quit").gameObject.activeSelf);
        Click(board, "PanelBg/Quit/confirmButton");
        Assert.True(popup == null);

        GameObject error = PopUiManager.GetInstance().CreatePopUI("common/NetErrorBoard");
        error.GetComponentInChildren<NetErrorBoard>().RemoveSelf();
        Assert.True(error == null);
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
        Assert.True(Shown("通关第五章解锁"));
        Assert.True(day.activeSelf);
        Click(day.transform, "Root/Background/CloseButton");
        Assert.False(day.activeSelf);

        Click(main, "BriefInformation/DayButton");
        Assert.True(day.activeSelf);
        Click(grid, "GotoTurn/Select");
        Assert.False(day.activeSelf);
        Assert.True(MainFunc.TurnCanvas.activeSelf);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void OnlineRewardOpensFromTheMenuAfterItsTimeAndIsClaimedOnce()
    {
        SaveManager.Instance.LoadOnlineData();
        SaveManager.Instance.OnlineTime = 297;   // an earlier run's online time
        SaveManager.Instance.SaveOnlineData();
        Click(EnterMenu(1), "BriefInformation/OnlineButton");
        GameObject online = GameObject.Find("OnlineUI(Clone)");
        Transform first = online.transform.Find("scrollrect/grid").GetChild(0);
        Button get = first.Find("GetButton").GetComponent<Button>();
        Assert.False(get.gameObject.activeSelf);

        Run(5f);   // the menu counts the time
        Assert.True(get.gameObject.activeSelf);
        Assert.Equal(1, (int)SaveManager.Instance.OnlineStates[1]);
        // online_time_reward row 1 gives reward 1: 200 diamonds and 20000 gold.
        int diamonds = Player.Diamonds;
        Click(first, "GetButton");
        Click(first, "GetButton");
        Assert.Equal(diamonds + 200, Player.Diamonds);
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
        Assert.True(grid.GetChild(1).Find("Select").gameObject.activeSelf);
        grid.GetChild(2).GetComponent<Button>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
        Assert.Equal("VIP礼包", name.text);
        Assert.False(grid.GetChild(1).Find("Select").gameObject.activeSelf);

        // bought: the pack leaves the list and the next one is shown
        grid.GetChild(1).GetComponent<Button>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
        PaySdk.Paid = true;
        try
        {
            Click(view.transform, "BuyButton");
            RunUntil(() => BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_NewBiePre));
        }
        finally
        {
            PaySdk.Paid = false;
        }
        Click(view.transform, "CloseButton");
        Assert.False(view.activeSelf);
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
        Run(0.5f);
        Transform map = MainFunc.m_adventureMenu.transform;
        Assert.True(map.gameObject.activeSelf);
        Assert.False(map.Find("AdventureInfo/itemChoose").gameObject.activeSelf);
        Assert.False(map.Find("AdventureInfo/itemBattleButton").gameObject.activeSelf);
        Click(map, "AdventureInfo/BackBtn");
        Assert.False(map.gameObject.activeSelf);
        Assert.True(main.gameObject.activeSelf);

        Click(main, "SelectMode/Mode/SceneButton");
        Run(0.5f);
        Click(map, "AdventureInfo/battleStart");
        Assert.True(map.Find("AdventureInfo/itemChoose").gameObject.activeSelf);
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
        var tap = new UnityEngine.EventSystems.PointerEventData(null);
        main.Find("PanelBtm/Imagefuc6").GetComponent<Button>().OnPointerClick(tap);
        Assert.Same(MainFunc.m_shopMenu, MainFunc.m_currentMenu);
        back.OnPointerClick(tap);   // before the shop's first frame: no tap gets through
        Assert.Same(MainFunc.m_shopMenu, MainFunc.m_currentMenu);
        Run(0.1f);
        back.OnPointerClick(tap);
        Assert.Same(MainFunc.m_mainMenu, MainFunc.m_currentMenu);
        Assert.Empty(StandIn.Engine.Errors);
    }
}
