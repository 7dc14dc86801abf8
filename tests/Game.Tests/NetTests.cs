using System;
using System.Collections.Generic;
using System.Threading;
using Network;
using SimpleJSON;
using UnityEngine;
using Xunit;

// Networking through the game's own code against the game-server stand-in (stubs/GameServer).
public class NetTests : GameTest
{
    // The game as it is at the menu: the title started (TitleMain.Awake ran initGameData) and, with the server up,
    // its activity chain has been answered.
    static void StartTitle(bool serverUp = true)
    {
        GameDefine.TURN_ACT = null;
        GameTest.StartTitle();
        if (serverUp)
        {
            Until(() => GameDefine.TURN_ACT != null);
        }
    }

    [Fact]
    public void TitleActivityChainSetsFlagsAndActivityData()
    {
        GameServer.Server.State.Collect.state = 1;
        GameServer.Server.State.Turntable.state = 1;
        StartTitle();
        Assert.True(GlobalData.m_collectionActivityIsOpen);
        Assert.True(GlobalData.m_turnActivityIsOpen);
        Assert.Equal(7001, CollectionManager.Instance.CollectActivityInfo.collect_goods_id);
        Assert.Equal(8, TurnActManager.Instance.TurnActivityInfo.jockpots.Count);
        DateTime begin = HttpUtility.StrToDateTime(GameServer.Server.State.Turntable.start_time_stamp.ToString());
        Assert.Equal(begin.ToString("yyyy/MM/dd"), GameDefine.TURN_ACT.m_beginTime);
    }

    [Fact]
    public void UploadStatisticsAndRmbOrderSyncReachTheServer()
    {
        StartTitle();
        int statistics = GameServer.Server.State.Statistics.Count;
        bool uploaded = false;
        NetUtil.Instance.UploadStatistics(() => uploaded = true);
        Until(() => uploaded);
        Assert.Equal(statistics + 1, GameServer.Server.State.Statistics.Count);

        uint kind = (uint)BuyManager.EN_KindType.e_DiamondEnergy;
        SaveManager.Instance.SaveUnUploadOrder(kind, 2);
        bool synced = false;
        NetUtil.Instance.UploadRMBPay(() => synced = true, DataReportManager.EN_ITEMSOURCE.ITEM_HONORSHOP);
        Until(() => synced);
        pvp.RMBSynPackgeReq order = (pvp.RMBSynPackgeReq)GameServer.Server.State.Orders[GameServer.Server.State.Orders.Count - 1];
        Assert.Equal(kind, order.packge_info.packge_ID);
        Assert.Equal(3u, GameServer.Server.State.BuyNums[kind]);
        Assert.Null(SaveManager.Instance.GetUnUploadOrder());
    }

    [Fact]
    public void PlayerStateRetriesWhileNotRegistered()
    {
        StartTitle();
        int uid = GameServer.Server.State.NextUid++;
        PlayerPrefs.SetInt("UID", uid);
        pvp.GetPlayerStateRes res = null;
        NetUtil.Instance.GetPlayerState((cmd, content) => res = PackCodec.Deserialize<pvp.GetPlayerStateRes>(content));
        // The first replies say 6 (not registered); once the server knows the player a retry gets it.
        for (int i = 0; i < 30; i++)
        {
            StandIn.Engine.Tick(0.02f);
            Thread.Sleep(2);
        }
        Assert.Null(res);
        GameServer.Server.State.AddPlayer(uid, "retry").honor = 12;
        Until(() => res != null);
        Assert.Equal(0, res.status);
        Assert.Equal(12f, res.player.honor);
    }

    [Fact]
    public void PvpLeaderboardReadsBackAnUploadedScore()
    {
        StartTitle();
        GameServer.GameState state = GameServer.Server.State;
        pvp.UserInfo me = state.AddPlayer(state.NextUid++, "rank_me");
        state.AddPlayer(state.NextUid++, "rank_other").score = 5;
        // the registered player, as the arena saved it (the rank service takes the name it is sent)
        PlayerPrefs.SetInt("UID", me.uid);
        SaveManager.Instance.SavePlayerNetName("rank_me");
        pvp.EnterLevelRes enter = null;
        pvp.EnterLevelReq req = new pvp.EnterLevelReq { player = new pvp.UserInfo { uid = me.uid } };
        HttpUtility.Instance.HttpRequest(6, false, false, 100018u, req, (c, b) => enter = PackCodec.Deserialize<pvp.EnterLevelRes>(b));
        Until(() => enter != null);
        pvp.LevelSettlementRes settled = null;
        pvp.LevelSettlementReq win = new pvp.LevelSettlementReq { battle_id = enter.battle_id, battle_result = 1 };
        HttpUtility.Instance.HttpRequest(EN_SERVER_TYPE.ST_MainSvr, false, false, p3_SERVICE_CMD.P3_CMD_BATTLE_SETTLEMENT, win, (c, b) => settled = PackCodec.Deserialize<pvp.LevelSettlementRes>(b));
        Until(() => settled != null);

        JSONNode node = null;
        bool answered = false;
        PVP_RankManager.Instance.CallRanks(n => { node = n; answered = true; }, false);
        Until(() => answered);
        Assert.True(PVP_RankManager.Instance.IsHttpSucess(node));
        JSONArray ranks = JSON.Parse(node["ranks"].Value) as JSONArray;
        int found = -1;
        for (int i = 0; i < ranks.Count; i++)
        {
            if (ranks[i]["name"].Value == "rank_me") found = i;
        }
        Assert.True(found >= 0);
        Assert.Equal(GameServer.GameState.WIN_SCORE, ranks[found]["score"].AsInt);
        Assert.Equal(found, ranks[found]["rank"].AsInt);
    }

    [Fact]
    public void ServerDownTakesTheCodesErrorPathsOnce()
    {
        System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int deadPort = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + deadPort);
        StartTitle(false);
        int calls = 0;
        byte[] content = new byte[1];
        NetUtil.Instance.GetActivityState((cmd, c) => { calls++; content = c; }, 1, 3, false);
        // No tries left: the trial's server-date check cannot be made and the net error board opens.
        SaveManager.Instance.GoldenTimesDict[EN_MODETYPE.E_Golden1] = 0;
        DateTime entered = SaveManager.Instance.LoadGoldenTimesEnterTime(EN_MODETYPE.E_Golden1);
        GoldenStatic.EnterGoledn(EN_MODETYPE.E_Golden1);
        Until(() => calls > 0 && UnityEngine.Object.FindObjectOfType<NetErrorBoard>() != null);
        for (int i = 0; i < 20; i++) StandIn.Engine.Tick(0.02f);

        Assert.Equal(1, calls);
        Assert.Null(content);
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(NetErrorBoard)));
        Assert.Equal(entered, SaveManager.Instance.LoadGoldenTimesEnterTime(EN_MODETYPE.E_Golden1));
        Assert.Null(GameDefine.TURN_ACT);
        Assert.False(GlobalData.m_collectionActivityIsOpen);
        Assert.Empty(StandIn.Engine.Errors);
        Click(UnityEngine.Object.FindObjectOfType<NetErrorBoard>().transform, "PanelBg/netError/shopSure");
        StandIn.Engine.Tick(0.02f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<NetErrorBoard>());
        Assert.Equal(1f, Time.timeScale);
    }
}
