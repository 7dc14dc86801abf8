using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Enemy drops (EnemyDrop on the enemy views, table drop): a killed enemy's gold flies to the battle's gold counter; the win board
// pays it with the rest.
public class BattleDropTests : GameTest
{
    public BattleDropTests()
    {
        InitData();
        StandIn.Engine.SceneTable = Host.Scenes.Build;
    }

    [Fact]
    public void EachKillMovesTheGoldTallyByItsDropAndTheWinBoardShowsItBesideTheLevelsGold()
    {
        BattleTests.EnterFirstLevel();
        int gold = Player.GoldMoney;
        int mithril = ItemManager.instance.getItemNumById((int)GameDefine.itemIDs.E_WightStarItem);
        // the tally after each coin reaches the counter
        List<int> tallies = new List<int>();
        vp_GlobalCallback<int> coin = n => tallies.Add(BattleUIManager.Instance.GetGoldNum());
        vp_GlobalEvent<int>.Register(EventName.GOLDEFFECTADD, coin);
        // a dropped item is told on the HUD as its enemy dies (the last one's, while the last bullet hides the HUD)
        int told = 0;
        vp_GlobalCallback<EnemyModel> dead = e => told += System.Array.FindAll(BattleUIManager.Instance.JoyRoot.GetComponentsInChildren<Text>(true), t => t.text == "获得 秘银*1").Length;
        vp_GlobalEvent<EnemyModel>.Register(EventName.ENEMYDEAD, dead);
        BattleTests.FightUntilWon();
        Run(5f);
        vp_GlobalEvent<int>.Unregister(EventName.GOLDEFFECTADD, coin);
        vp_GlobalEvent<EnemyModel>.Unregister(EventName.ENEMYDEAD, dead);

        // two rifle men drop 10 each, the rocket man 20 and a mithril (8001)
        Assert.Equal(new[] { 10, 20, 40 }, tallies);
        Assert.Equal(1, told);
        Assert.Equal("40", BattleUIManager.Instance.JoyRoot.GetComponentInChildren<GoldUITopManager>(true).transform.Find("Gold/num").GetComponent<Text>().text);
        Transform board = EnemyBornManager.Instance.m_sceneUI.transform.Find("Canvas/resultSucess/resultSucessImage");
        Assert.Equal(GlobalData.GetDropCount(150).ToString(), board.Find("passImg/goldImg/coin_value").GetComponent<Text>().text);
        Click(board, "exitButtonFirst");
        Until(() => Application.loadedLevelName == "MenuScene");
        // at the day's drop rate the board pays the level's 110 coins with the battle gold, as it shows them, and the mithril
        Assert.Equal(gold + (int)GlobalData.GetDropCount(150), Player.GoldMoney);
        Assert.Equal(mithril + (int)GlobalData.GetDropCount(1), ItemManager.instance.getItemNumById((int)GameDefine.itemIDs.E_WightStarItem));
        Assert.Empty(StandIn.Engine.Errors);
    }
}
