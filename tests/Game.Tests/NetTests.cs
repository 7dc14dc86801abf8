using System;
using System.Threading;
using UnityEngine;
using Xunit;

// Networking through the game's own code against the game-server stand-in (stubs/GameServer), from the title's start.
public class NetTests : GameTest
{
    [Fact]
    public void TitleActivityChainSetsFlagsAndActivityData()
    {
        GameServer.Server.State.Collect.state = 1;
        GameServer.Server.State.Turntable.state = 1;
        StartTitle();
        Until(() => GlobalData.m_turnActivityIsOpen);
        Assert.True(GlobalData.m_collectionActivityIsOpen);
        Assert.Equal((int)GameDefine.itemIDs.E_LuckBag, CollectionManager.Instance.CollectActivityInfo.collect_goods_id);
        Assert.Equal(8, TurnActManager.Instance.TurnActivityInfo.jockpots.Count);
        DateTime begin = HttpUtility.StrToDateTime(GameServer.Server.State.Turntable.start_time_stamp.ToString());
        Assert.Equal(begin.ToString("yyyy/MM/dd"), GameDefine.TURN_ACT.m_beginTime);
    }

    [Fact]
    public void AnOrderAnEarlierRunLeftUnconfirmedIsSyncedAtTheTitleAndItsGoodsGranted()
    {
        // an earlier run's save: the 200 diamonds (goods 1) paid for a third time, the order not confirmed with the server
        SaveManager.Instance.SaveUnUploadOrder(1, 2);
        StartTitle();
        int diamonds = Player.Diamonds;
        Until(() => SaveManager.Instance.GetUnUploadOrder() == null);
        pvp.RMBSynPackgeReq order = (pvp.RMBSynPackgeReq)GameServer.Server.State.Orders[GameServer.Server.State.Orders.Count - 1];
        Assert.Equal(1u, order.packge_info.packge_ID);
        Assert.Equal(3u, GameServer.Server.State.BuyNums[1]);
        Assert.Equal(diamonds + 200, Player.Diamonds);
    }

    [Fact]
    public void TheArenaAsksForThePlayersStateAgainUntilTheServerKnowsHim()
    {
        // an earlier run's save: a name and a UID the server does not know yet
        int uid = GameServer.Server.State.NextUid++;
        PlayerPrefs.SetInt("UID", uid);
        SaveManager.Instance.SavePlayerNetName("retry");
        Click(PvpTests.ToMenu(), "SelectMode/Mode/PvpButton");
        Transform arena = MainFunc.m_PVPCanvas.transform;
        Click(arena, "ModeSelectionPanel/PVP_Button");
        // the first answers say 6 (not registered): no arena; once the server knows him a retry opens it
        for (int i = 0; i < 15; i++)
        {
            StandIn.Engine.Tick(0.1f);
            Thread.Sleep(5);
        }
        Assert.False(arena.Find("root").gameObject.activeSelf);
        GameServer.Server.State.AddPlayer(uid, "retry").score = 150;
        Until(() => arena.Find("root").gameObject.activeSelf);
        Assert.Equal("150", arena.Find("root/InfoPanel/DivisionPanel/ScoreText").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void ServerDownTakesTheCodesErrorPathsOnce()
    {
        ServersUnreachable();
        // an earlier run's save: a registered player, today's golden try spent
        PlayerPrefs.SetInt("UID", 1);
        PlayerPrefs.SetString("NetName", "tester");
        PlayerPrefs.SetInt("GoldenTimes" + (int)EN_MODETYPE.E_Golden1, 0);
        BattleTests.ToMenu(10);
        // the title's activity chain went on without answers
        Assert.False(GlobalData.m_collectionActivityIsOpen);
        Assert.False(GlobalData.m_turnActivityIsOpen);
        Assert.Empty(StandIn.Engine.Errors);

        // no tries left: the trial's server-date check cannot be made and the net error board opens, once
        DateTime entered = SaveManager.Instance.LoadGoldenTimesEnterTime(EN_MODETYPE.E_Golden1);
        Click(GameObject.Find("MainCanvas").transform, "SelectMode/Mode/GoldenButton");
        Run(0.5f);
        Click(MainFunc.GoldenCanvas.transform, "StartGame");
        Until(() => UnityEngine.Object.FindObjectOfType<NetErrorBoard>() != null);
        for (int i = 0; i < 20; i++) StandIn.Engine.Tick(0.02f);
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(NetErrorBoard)));
        Assert.Equal(entered, SaveManager.Instance.LoadGoldenTimesEnterTime(EN_MODETYPE.E_Golden1));
        Click(UnityEngine.Object.FindObjectOfType<NetErrorBoard>().transform, "PanelBg/netError/shopSure");
        Assert.Null(UnityEngine.Object.FindObjectOfType<NetErrorBoard>());
        Assert.Equal(1f, Time.timeScale);
    }
}
