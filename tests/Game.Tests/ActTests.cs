using System;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Activities, tasks, collection and lucky wheel (area act), driven through the game's own code
// against the game-server stand-in.
public class ActTests : GameTest
{
    public ActTests()
    {
        InitData();
        GlobalLevelData.Instance.m_curScene = "MenuScene";
    }

    public override void Dispose()
    {
        Assert.Empty(StandIn.Engine.Errors);
        base.Dispose();
    }

    // What TitleMain does with Resources/act: load, open the activities whose window holds today, init task states.
    static void LoadAct()
    {
        TextAsset txt = (TextAsset)Resources.Load("act");
        UDActMgr.Instance.RequestAct(JSONNode.Parse(txt.ToString().Replace("\\", "")));
        UDActMgr.Instance.OpenAct();
        UDActMgr.Instance.InitTaskState();
        UDActMgr.Instance.RefreshTaskState();
    }

    [Fact]
    public void ActLoadsOpensTodaysActivitiesAndCountsTaskProgress()
    {
        LoadAct();
        UDAct act = UDActMgr.GetActByMode(1);
        Assert.NotNull(act);
        Assert.Equal(1001, act.m_id);
        Assert.Equal(1.5f, (float)GlobalData.m_dropRatio);
        Assert.Equal(2, act.m_rewards[1].Count);
        // Chapter 1 is open (in progress), chapter 2 still locked.
        Assert.True(act.m_mission.TasksStates[0] == UDTask.CANGIVING_STATE);
        Assert.True(act.m_mission.TasksStates[2] == UDTask.CANGET_STATE);

        UDActMgr.Instance.StatisticsData(EN_CDTYPE.Act_Chapter, 2);
        Assert.True(act.m_mission.TasksStates[0] == UDTask.CANGIVING_STATE);
        UDActMgr.Instance.StatisticsData(EN_CDTYPE.Act_Chapter, 1);
        UDActMgr.Instance.StatisticsData(EN_CDTYPE.KillEnemy, 50);
        Assert.True(act.m_mission.TasksStates[0] == UDTask.COMPLETE_STATE);
        Assert.True(act.m_mission.TasksStates[1] == UDTask.COMPLETE_STATE);
        // Two finished tasks advance the chapter; the saves keep the progress.
        Assert.Equal(2, (int)act.m_mission.m_chapterIndex);
        Assert.Equal(3, PlayerPrefs.GetInt("1001taskCount0"));
        Assert.True(UDActMgr.CheckActTask(1, act));
    }

    [Fact]
    public void ChapterAwardIsClaimedOnceAgainstTheServerDate()
    {
        LoadAct();
        UDAct act = UDActMgr.GetActByMode(1);
        UDActMgr.Instance.StatisticsData(EN_CDTYPE.Act_Chapter, 3);
        UDActMgr.Instance.StatisticsData(EN_CDTYPE.KillEnemy, 50);
        UIChapterItem item = StandIn.Engine.Placeholder("ChapterItem").AddComponent<UIChapterItem>();
        item.Refresh(act, 0);
        Button get = item.transform.Find("GetButton").GetComponent<Button>();
        Assert.True(get.gameObject.activeSelf);
        int diamonds = PlayerDataManager.GetInstance().Diamonds;
        int tickets = ItemManager.instance.getItemNumById(7002);

        get.onClick.Invoke();
        Until(() => act.m_mission.TasksStates[0] == UDTask.GOT_STATE);
        // Reward1 of act 1001: 50 diamonds and one wheel ticket.
        Assert.Equal(diamonds + 50, PlayerDataManager.GetInstance().Diamonds);
        Assert.Equal(tickets + 1, ItemManager.instance.getItemNumById(7002));
        Assert.False(get.gameObject.activeSelf);

        get.onClick.Invoke();
        Until(() => get.interactable);
        Assert.Equal(tickets + 1, ItemManager.instance.getItemNumById(7002));
    }

    [Fact]
    public void DayTaskIsRefusedWhenTheServerDateDiffersFromTheDevice()
    {
        DateTime friday = DateTime.Today.AddDays(((int)DayOfWeek.Friday - (int)DateTime.Today.DayOfWeek + 7) % 7);
        if (friday == DateTime.Today) friday = friday.AddDays(7);
        GameServer.Server.Clock = () => friday.AddHours(12).ToUniversalTime();
        UDAct act = new UDAct();
        act.m_beginTime = "2020-01-01 00:00:00";
        act.m_endTime = "2099-12-31 23:59:59";
        act.m_mission.m_tasks = new ST_ACTTASK[] { new ST_ACTTASK { m_cdtType = 17, m_cdtCount = 1, m_Name = "周五登录" } };
        act.m_mission.m_taskCount = new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] { 1 };
        act.m_mission.TasksStates = new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] { UDTask.COMPLETE_STATE };
        UIDayTaskItem item = StandIn.Engine.Placeholder("DayTaskItem").AddComponent<UIDayTaskItem>();
        item.Refresh(act, 0);

        item.transform.Find("GetButton").GetComponent<Button>().onClick.Invoke();
        Until(() => Shown("本地时间和服务器时间不同步\n\n请修改本地时间后重试"));
        Assert.True(act.m_mission.TasksStates[0] == UDTask.COMPLETE_STATE);
    }

    [Fact]
    public void ActModePagesShowTheActivityAndOneRowPerTask()
    {
        UDAct act = new UDAct();
        act.m_tips = "tips";
        act.m_title = "标题";
        act.m_description = "说明";
        act.m_beginTime = "2024-02-01 00:00:00";
        act.m_endTime = "2024-02-15 23:59:59";
        ActModeEight eight = StandIn.Engine.Placeholder("ActModeEight").AddComponent<ActModeEight>();
        eight.Refresh(act);
        Assert.Equal(8, eight.m_modeID);
        Assert.Equal("标题", eight.transform.Find("TitleText").GetComponent<Text>().text);
        Assert.Equal("2024-02-01 - 2024-02-15", eight.transform.Find("TimeText").GetComponent<Text>().text);
        ActModeFive five = StandIn.Engine.Placeholder("ActModeFive").AddComponent<ActModeFive>();
        five.Refresh(act);
        Assert.Equal("说明", five.transform.Find("ScrollRect/DescribeText").GetComponent<Text>().text);

        // Mode 11 makes one row per active_mission row of that mode (plus the template row).
        CSVReader old = active_mission.Instance();
        ConfigManager.CsvCache["active_mission"] = new CSVReader("active_mission",
            "id,active_mode,active_days,active_mission_type,active_mission_describe,mission_complete_type,active_mission_complete,active_mission_complete_number,beizhu,mission_complete_condition\n" +
            "1,11,1,1,爆头10次,2,6,10,爆头,0\n2,11,1,2,投掷手雷5次,2,7,5,手雷,0\n");
        try
        {
            ActModeEleven eleven = StandIn.Engine.Placeholder("ActModeEleven").AddComponent<ActModeEleven>();
            Assert.Equal(3, eleven.transform.Find("ScrollRect/Grid").childCount);
        }
        finally
        {
            ConfigManager.CsvCache["active_mission"] = old;
        }
    }

    [Fact]
    public void CollectionTierIsExchangedWithEnoughTokensAndRefusedWithout()
    {
        GameServer.Server.State.Collect.state = 1;
        pvp.CollectRewardInfo tier = GameServer.Server.State.Collect.reward_info.Find(t => t.reward_level == 1);
        int left = tier.surplus_award_people;
        SaveManager.Instance.SaveCollectDropID(7001);
        ItemManager.instance.SetItemNum(7001, 5);
        CollectionItem item = StandIn.Engine.Placeholder("Award1").AddComponent<CollectionItem>();
        Button exchange = item.transform.Find("ExchangeButton").GetComponent<Button>();
        item.transform.Find("Exchanged").gameObject.SetActive(false);   // as the prefab has it
        item.GetData(tier);
        Assert.False(exchange.interactable);

        ItemManager.instance.SetItemNum(7001, tier.consume_collect_num + 2);
        item.GetData(tier);
        Assert.True(exchange.interactable);
        int diamonds = PlayerDataManager.GetInstance().Diamonds;
        exchange.onClick.Invoke();
        Until(() => PlayerPrefs.GetInt("CollectReward1") == 1);
        Assert.Equal(2, ItemManager.instance.getItemNumById(7001));
        Assert.Equal(diamonds + 100, PlayerDataManager.GetInstance().Diamonds);
        Assert.Equal(left - 1, tier.surplus_award_people);
    }

    [Fact]
    public void WheelSpinsOnlyWithATicketAndShowsTheReward()
    {
        GameServer.Server.State.Turntable.state = 1;
        GameObject root = StandIn.Engine.Placeholder("TurnActCanvas");
        root.transform.Find("Canvas").GetComponent<Canvas>();
        MainFunc.m_turnActCanvas = root;
        TurnActUI ui = root.AddComponent<TurnActUI>();
        Button none = root.transform.Find("Root/TurnTable/AwardButtonNone").GetComponent<Button>();
        ItemManager.instance.SetItemNum(7002, 0);
        none.onClick.Invoke();
        StandIn.Engine.Tick(0.1f);
        Assert.Null(TurnActManager.Instance.AwardInfo);

        SaveManager.Instance.SaveTurnActID(GameServer.Server.State.NewestActiveId);
        ItemManager.instance.SetItemNum(7002, 1);
        root.transform.Find("Root/TurnTable/AwardButtonHave").GetComponent<Button>().onClick.Invoke();
        Until(() => TurnActManager.Instance.AwardInfo != null);
        Assert.Equal(0, ItemManager.instance.getItemNumById(7002));
        Assert.True(Shown("恭喜获得" + TurnActManager.Instance.AwardInfo.goods_name));
        TurnActManager.Instance.AwardInfo = null;
    }

    [Fact]
    public void NewWheelRoundClearsLeftoverTickets()
    {
        SaveManager.Instance.SaveTurnActID(1);
        ItemManager.instance.SetItemNum(7002, 3);
        TurnActManager.Instance.NewActJudge(new pvp.GetActiveInfoRes { newest_active_id = 1 });
        Assert.Equal(3, ItemManager.instance.getItemNumById(7002));
        TurnActManager.Instance.NewActJudge(new pvp.GetActiveInfoRes { newest_active_id = 2 });
        Assert.Equal(0, ItemManager.instance.getItemNumById(7002));
        Assert.Equal(2, SaveManager.Instance.GetTurnActID());
    }

    [Fact]
    public void WealthFundTakesDiamondsForARandomReturnOnlyWhenAffordable()
    {
        WealthChange.m_wealthIndex = 0;
        MoneyActivityChange.m_rmb = 6;
        PlayerDataManager player = PlayerDataManager.GetInstance();
        player.DiamondsChange(50 - player.Diamonds);
        WealthChange fund = StandIn.Engine.Placeholder("wealthActivity").AddComponent<WealthChange>();
        StandIn.Engine.Tick(0.02f);
        Assert.True(WealthChange.IsCanJoin());
        Assert.False(WealthChange.IsShowTips());

        // WealthActivity row 1: 100 diamonds in, 110 to 200 back.
        player.DiamondsChange(250);
        fund.JoinWealth();
        Assert.Equal(1, WealthChange.m_wealthIndex);
        Assert.InRange(WealthChange.m_getDiamonds[0], 110, 200);
        Assert.Equal(300 - 100 + WealthChange.m_getDiamonds[0], player.Diamonds);
        Assert.Equal(300, (int)WealthChange.m_diamond_cost);
        WealthChange.m_wealthIndex = 0;
        MoneyActivityChange.m_rmb = 0;
    }
}
