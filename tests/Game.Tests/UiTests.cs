using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Start-up, loading, guide, timers and the level map, run through the first-commit code on the stand-in engine.
public class UiTests : IDisposable
{
    static readonly string s_url = GameServer.Server.Start();

    public UiTests()
    {
        // every request the start sends goes to the game-server stand-in
        Environment.SetEnvironmentVariable("GAME_SERVER", s_url);
        StandIn.Engine.Reset();
        StandIn.Engine.SceneTable = BuildScene;
    }

    public void Dispose()
    {
        StandIn.Engine.Reset();
        StandIn.Engine.SceneTable = null;
    }

    // The scenes on the way from the title to the menu (as host/Scenes.cs builds them).
    static void BuildScene(string name)
    {
        switch (name)
        {
            case "TitleScene":
                StandIn.Engine.Placeholder("AudioPlayer", typeof(AudioSource));
                GameObject title = StandIn.Engine.Placeholder("TitleMain", typeof(TitleMain));
                title.transform.Find("TitleCanvas/MainPanel/startGame").gameObject.AddComponent<EnterGame>();
                break;
            case "loading":
                StandIn.Engine.Placeholder("loading", typeof(Loading));
                break;
            case "MenuScene":
                StandIn.Engine.Placeholder("Code", typeof(MainSceneControl));
                StandIn.Engine.Placeholder("MainCanvas", typeof(AnimationPosition), typeof(MainFunc), typeof(MainUi));
                break;
        }
    }

    static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.1f)
        {
            StandIn.Engine.Tick(0.1f);
        }
    }

    [Fact]
    public void TitleShowsWarningThenTitleAndStartGoesThroughLoadingToMenu()
    {
        Application.LoadLevel("TitleScene");
        Run(0.2f);
        Assert.False(TitleMain.m_isInit);
        Transform root = TitleMain.Instance.transform;
        Assert.True(root.Find("WarnCanvas").gameObject.activeSelf);
        int logins = SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_login);

        Run(6f);
        Assert.True(root.Find("TitleCanvas").gameObject.activeSelf);
        Assert.False(root.Find("WarnCanvas").gameObject.activeSelf);

        EnterGame start = root.Find("TitleCanvas/MainPanel/startGame").GetComponent<EnterGame>();
        start.OnPointerClick(null);
        Assert.Equal(logins + 1, SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_login));
        Run(0.2f);
        Assert.Equal("loading", Application.loadedLevelName);
        Run(10f);
        Assert.Equal("MenuScene", Application.loadedLevelName);
        Assert.NotNull(MainSceneControl.Instance);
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
}
