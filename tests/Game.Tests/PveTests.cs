using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The PVE team mode from the menu: the lobby, partners in battle with the debug overlay, the won run.
public class PveTests : GameTest
{
    public PveTests()
    {
        UnityEngine.Random.InitState(11);
        WeaponDataManager.instance.weaponDataInitLocal();
        ItemManager.instance.initItems();
        PlayerDataManager.GetInstance().initDefaultData();
        SaveManager.Instance.SaveRole(PlayerDataManager.DEFAULT_ROLE);
        SaveManager.Instance.LoadModeData();
        PlayerDataManager.GetInstance().Init();
    }

    public override void Dispose()
    {
        FunctionSwitch.m_isDebug = false;
        base.Dispose();
    }

    // From the host's start, a registered player: the mode select's PVE button opens the lobby.
    static Transform Lobby()
    {
        GameServer.GameState state = GameServer.Server.State;
        PlayerPrefs.SetInt("UID", state.AddPlayer(state.NextUid++, "pve_me").uid);
        SaveManager.Instance.SavePlayerNetName("pve_me");
        Click(PvpTests.ToMenu(), "SelectMode/Mode/PveButton");
        Run(1f);
        return MainFunc.m_PVECanvas.transform;
    }

    // Runs frames until the battle scene is loaded.
    static void UntilBattle()
    {
        for (int i = 0; i < 300 && Application.loadedLevelName != "PlayScene_pve1"; i++)
        {
            StandIn.Engine.Tick(0.1f);
        }
        Assert.Equal("PlayScene_pve1", Application.loadedLevelName);
    }

    [Fact]
    public void LobbyPreselectsTheHardestUnlockedDifficultyOpensChestsCombinesAndMatchesIntoItsBattle()
    {
        SaveManager.Instance.SavePveProgress((int)PveManager.Checkpoint.city, PveManager.Difficulty.simple, 6);
        SaveManager.Instance.SavePveProgress((int)PveManager.Checkpoint.city, PveManager.Difficulty.ordinary, 6);
        Transform pve = Lobby();
        Assert.True(pve.gameObject.activeInHierarchy);

        // easy and ordinary passed: difficult is preselected and unlocked
        Assert.Equal(PveManager.Difficulty.difficult, PveManager.Instance.m_CurDifficulty);
        Assert.True(pve.Find("Panel/Difficulty/container/difficultButton/selectedBg").gameObject.activeSelf);
        Assert.False(pve.Find("Panel/Difficulty/container/difficultButton/lock").gameObject.activeSelf);
        Assert.Equal(PveManager.DAILY_CHALLENGES.ToString(), pve.Find("Panel/Enter/Num").GetComponent<Text>().text);

        // back on easy the first boss chest opens once: 100 parts (boss_1_first of mode 11)
        Click(pve, "Panel/Difficulty/container/easyButton");
        Assert.Equal("11", PveManager.Instance.GetModeId());
        Transform chest = pve.Find("Panel/Map/Progress/stage2");
        Assert.True(chest.GetComponent<Button>().enabled);
        Click(pve, "Panel/Map/Progress/stage2");
        Assert.Equal(100, (int)SaveManager.Instance.GetPVEDebris(8101));
        Assert.False(chest.GetComponent<Button>().enabled);
        Assert.True(pve.Find("AwardBorder").gameObject.activeSelf);
        Click(pve, "AwardBorder/CloseButton");
        Assert.False(pve.Find("AwardBorder").gameObject.activeSelf);
        // the rules panel opens and closes by its buttons
        Click(pve, "Panel/Map/InstruButton");
        Assert.True(pve.Find("RuleInfoPanel").gameObject.activeSelf);
        Click(pve, "RuleInfoPanel/CloseButton");
        Assert.False(pve.Find("RuleInfoPanel").gameObject.activeSelf);

        // all 30 parts owned: the combine button gives the weapon and takes the parts
        Assert.True(pve.Find("Panel/Map/weapons/synthetic").gameObject.activeSelf);
        Assert.Equal(0, GunDataManager.Instance.GetSameGun((int)GameDefine.GunID.G_Dragon));
        Click(pve, "Panel/Map/weapons/synthetic");
        Assert.NotEqual(0, GunDataManager.Instance.GetSameGun((int)GameDefine.GunID.G_Dragon));
        Assert.Equal(70, (int)SaveManager.Instance.GetPVEDebris(8101));
        Assert.True(pve.Find("Panel/Map/weapons/have").gameObject.activeSelf);
        Assert.False(pve.Find("Panel/Map/weapons/synthetic").gameObject.activeSelf);

        // difficult again: matching waits 5 to 14 seconds, then spends a challenge and loads the battle of mode 13
        // (player_hp 2400, the partners' coe 1.4)
        Click(pve, "Panel/Difficulty/container/difficultButton");
        Click(pve, "Panel/Enter");
        Assert.True(pve.Find("Matching").gameObject.activeSelf);
        Run(3f);
        Assert.Equal("MenuScene", Application.loadedLevelName);
        UntilBattle();
        Assert.Equal(4, PveManager.Instance.GetCurNumberChallenges());
        Assert.Equal(EN_MODETYPE.E_Pve, GlobalLevelData.Instance.CurModeType);
        Run(4f);
        Assert.Equal(2400, GameObject.Find("Player").GetComponent<PlayerData>().HeroData1.hero_total_HP);
        foreach (EnemyModel partner in EnemyBornManager.Instance.GetPveRobots())
        {
            Assert.Equal(2400f * 1.4f, (float)partner.enemy_HP, 1);
        }
        Assert.Empty(StandIn.Engine.Errors);
    }

    // From the host's start: the mode select's PVE button, the lobby's enter, matching, into a battle on city at the
    // preselected difficulty, run past the level start's mask (play resumes three seconds after it).
    internal static void EnterBattle()
    {
        Click(Lobby(), "Panel/Enter");
        UntilBattle();
        Run(4f);
    }

    static int PartnerKills()
    {
        int kills = 0;
        foreach (EnemyModel partner in EnemyBornManager.Instance.GetPveRobots())
        {
            kills += partner.PveRoleData.m_kill;
        }
        return kills;
    }

    static void RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += 0.1f)
        {
            StandIn.Engine.Tick(0.1f);
        }
        Assert.True(done(), string.Join("\n", StandIn.Engine.Errors));
    }

    [Fact]
    public void PartnersJoinWithTheModesHpKillTheEnemiesAndTheDebugOverlayFollowsThem()
    {
        // easy passed: the run is on ordinary (mode 12), where the team is not brought down at once
        SaveManager.Instance.SavePveProgress((int)PveManager.Checkpoint.city, PveManager.Difficulty.simple, 6);
        FunctionSwitch.m_isDebug = true;
        EnterBattle();
        // two partners join the player's team with the mode's HP (player_hp 1600 x coe 1.2)
        List<EnemyModel> partners = EnemyBornManager.Instance.GetPveRobots();
        Assert.Equal(2, partners.Count);
        Assert.Equal(3, PveManager.Instance.PlayerTeam.Count);
        Assert.Same(partners[0].PveRoleData, PveManager.Instance.PlayerTeam[1]);
        Assert.Equal(EnemyModel.E_PVP_TEAM.Player, partners[0].PveRoleData.m_team);
        Assert.Equal(1920f, (float)partners[0].enemy_HP, 1);

        // the debug overlay's button shows a row for each of the team
        PveDebugPanel overlay = UnityEngine.Object.FindObjectOfType<PveDebugPanel>();
        Transform panel = overlay.transform.Find("Panel");
        Assert.False(panel.gameObject.activeSelf);
        Click(overlay.transform, "Button");
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal("姓名：" + partners[1].PveRoleData.m_name, panel.GetChild(2).Find("name").GetComponent<Text>().text);
        Assert.Equal("血量：1920", panel.GetChild(2).Find("blood").GetComponent<Text>().text);

        // the player holds his fire: their trees take covers, throw, fire and kill the enemies, and the killer's row counts it
        RunUntil(() => PartnerKills() > 0, 60f);
        EnemyModel killer = partners.Find(p => p.PveRoleData.m_kill > 0);
        Transform row = panel.GetChild(PveManager.Instance.PlayerTeam.IndexOf(killer.PveRoleData));
        Assert.Equal("击杀：" + (int)killer.PveRoleData.m_kill, row.Find("kill").GetComponent<Text>().text);
        Assert.Empty(StandIn.Engine.Errors);
    }

    static Pve_victoryBoard Board()
    {
        return UnityEngine.Object.FindObjectOfType<Pve_victoryBoard>();
    }

    [Fact]
    public void AWonRunShowsItsBoardWithThePlayerPaysTheBossPartOnceSavesAndQuitsToTheMenu()
    {
        EnterBattle();
        // the team fights through the three levels; the boss (2001) closes the last one. His entrance and the player's
        // own fall stop the player's fire (GIVEUPFIRE): he presses the button again
        for (int i = 0; i < 30 && Board() == null; i++)
        {
            float end = Time.time + 10;
            BattleTests.FightUntil(() => Board() != null || Time.time >= end);
        }
        Run(0.5f);
        Pve_victoryBoard board = Board();
        Assert.True(board.transform.Find("EndBoard/Success").gameObject.activeSelf);
        Assert.False(board.transform.Find("EndBoard/Fail").gameObject.activeSelf);
        // each partner put his launcher away at the levels' changes, and still holds it to take up again
        foreach (EnemyModel partner in EnemyBornManager.Instance.GetPveRobots())
        {
            Assert.True(partner.RpgGun != null);
        }
        // one boss, beaten: his entrance and his death; boss_1_drop of mode 11
        Assert.Equal(2, PveManager.Instance.PveWaveIndex);
        Assert.Equal(1, (int)SaveManager.Instance.GetPVEDebris(8101));
        Assert.Equal(2, PveManager.Instance.GetProgress());
        Run(2.5f);
        Assert.True(board.transform.Find("VictoryBoard").gameObject.activeSelf);
        Assert.False(board.transform.Find("EndBoard").gameObject.activeSelf);
        Assert.Equal("pve_me", board.transform.Find("VictoryBoard/playerGrid/playerItme0/Name").GetComponent<Text>().text);
        Assert.Equal(1, (int)SaveManager.Instance.GetPVEDebris(8101));

        Click(board.transform, "VictoryBoard/QuitButton");
        Assert.Equal("MenuScene", GlobalLevelData.Instance.m_nextScene);
        Run(0.2f);
        Assert.Equal("loading", Application.loadedLevelName);
        Assert.Empty(StandIn.Engine.Errors);
        // kept over a restart
        StandIn.Engine.Reset();
        Assert.Equal(1, (int)SaveManager.Instance.GetPVEDebris(8101));
        Assert.Equal(2, PveManager.Instance.GetProgress());
    }

    [Fact]
    public void LobbyRefusesWithNoChallengesLeftAndOnlyPreviewsUnreachedChestsAndMissingParts()
    {
        SaveManager.Instance.SavePVENum(PveManager.Checkpoint.city, 0);
        SaveManager.Instance.SetPVEIssueNumTime(DateTime.Now);
        Transform pve = Lobby();
        Assert.Equal("0", pve.Find("Panel/Enter/Num").GetComponent<Text>().text);
        Assert.True(pve.Find("Panel/Enter/lock").gameObject.activeSelf);

        // a chest not reached yet shows its reward and grants nothing
        Click(pve, "Panel/Map/Progress/stage2");
        Assert.True(pve.Find("AwardBorder").gameObject.activeSelf);
        Assert.Equal(0, (int)SaveManager.Instance.GetPVEDebris(8101));
        Assert.False(PveManager.Instance.IsProgressReward(2));

        // 0/30 parts: no combine
        Assert.Equal("0/30", pve.Find("Panel/Map/weapons/DebrisNum").GetComponent<Text>().text);
        Assert.False(pve.Find("Panel/Map/weapons/synthetic").gameObject.activeSelf);

        // the matching wait ends without a battle; cancel closes it
        Click(pve, "Panel/Enter");
        Run(15f);
        Assert.Equal("MenuScene", Application.loadedLevelName);
        Assert.True(pve.Find("Matching").gameObject.activeSelf);
        Assert.Equal(0, PveManager.Instance.GetCurNumberChallenges());
        Click(pve, "Matching/CancelMatch");
        Assert.False(pve.Find("Matching").gameObject.activeSelf);
        Assert.Empty(StandIn.Engine.Errors);
    }
}
