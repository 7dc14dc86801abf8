using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The PVE team mode: the lobby, partners in battle, the result board and the debug overlay.
public class PveTests : GameTest
{
    public PveTests()
    {
        UnityEngine.Random.InitState(11);
        WeaponDataManager.instance.weaponDataInitLocal();
        ItemManager.instance.initItems();
        PlayerDataManager.GetInstance().initDefaultData();
        SaveManager.Instance.SaveRole(301);
        SaveManager.Instance.LoadModeData();
        CurrencyManager.Instance.Init();
        GunDataManager.Instance.Compatible();
        PlayerDataManager.GetInstance().Init();
        PveManager.Instance.m_CurCheckpoint = PveManager.Checkpoint.city;
        PveManager.Instance.m_CurDifficulty = PveManager.Difficulty.simple;
    }

    public override void Dispose()
    {
        FunctionSwitch.m_isDebug = false;
        base.Dispose();
    }

    // The menu roots the mode select needs, as host/Scenes.cs builds them (MainUi left out: its gift buttons read the
    // activity times the title sets up).
    static Transform Menu()
    {
        GameObject code = StandIn.Engine.Placeholder("Code", typeof(MainSceneControl));
        code.GetComponent<MainSceneControl>().PVE_Prefab = "PVECanvas";
        GameObject main = StandIn.Engine.Placeholder("MainCanvas", typeof(AnimationPosition), typeof(MainFunc));
        main.transform.Find("SelectMode").gameObject.AddComponent<SelectModeUI>();
        StandIn.Engine.Tick(0.1f);
        return main.transform.Find("SelectMode");
    }

    [Fact]
    public void LobbyOpensFromModeSelectOpensChestsCombinesAndMatchesIntoTheBattle()
    {
        SaveManager.Instance.SetModeLevel(EN_MODETYPE.E_Adventure, 25, 2);
        GameServer.GameState state = GameServer.Server.State;
        PlayerPrefs.SetInt("UID", state.AddPlayer(state.NextUid++, "me").uid);
        SaveManager.Instance.SavePlayerNetName("me");
        SaveManager.Instance.SavePveProgress((int)PveManager.Checkpoint.city, PveManager.Difficulty.simple, 6);
        string loaded = null;
        StandIn.Engine.SceneTable = name => loaded = name;
        Transform select = Menu();
        Click(select, "Mode/PveButton");
        Run(1f);
        Transform pve = MainFunc.m_PVECanvas.transform;
        Assert.True(pve.gameObject.activeInHierarchy);

        // easy passed: ordinary is preselected and unlocked, difficult stays locked
        Assert.Equal(PveManager.Difficulty.ordinary, PveManager.Instance.m_CurDifficulty);
        Assert.False(pve.Find("Panel/Difficulty/container/ordinaryButton/lock").gameObject.activeSelf);
        Assert.True(pve.Find("Panel/Difficulty/container/difficultButton/lock").gameObject.activeSelf);
        Assert.Equal("5", pve.Find("Panel/Enter/Num").GetComponent<Text>().text);

        // back on easy the first boss chest opens once: 100 parts (boss_1_first of mode 11)
        Click(pve, "Panel/Difficulty/container/easyButton");
        Assert.Equal("11", PveManager.Instance.GetModeId());
        Transform chest = pve.Find("Panel/Map/Progress/stage2");
        Assert.True(chest.GetComponent<Button>().enabled);
        Click(pve, "Panel/Map/Progress/stage2");
        Assert.Equal(100, (int)SaveManager.Instance.GetPVEDebris(8101));
        Assert.False(chest.GetComponent<Button>().enabled);
        Assert.True(pve.Find("AwardBorder").gameObject.activeSelf);

        // all 30 parts owned: the combine button gives the weapon and takes the parts
        Assert.True(pve.Find("Panel/Map/weapons/synthetic").gameObject.activeSelf);
        Assert.Equal(0, GunDataManager.Instance.GetSameGun(1106));
        Click(pve, "Panel/Map/weapons/synthetic");
        Assert.NotEqual(0, GunDataManager.Instance.GetSameGun(1106));
        Assert.Equal(70, (int)SaveManager.Instance.GetPVEDebris(8101));
        Assert.True(pve.Find("Panel/Map/weapons/have").gameObject.activeSelf);
        Assert.False(pve.Find("Panel/Map/weapons/synthetic").gameObject.activeSelf);

        // matchmaking waits 5 to 14 seconds, then spends a challenge and loads the battle
        Click(pve, "Panel/Enter");
        Assert.True(pve.Find("Matching").gameObject.activeSelf);
        Run(3f);
        Assert.Null(loaded);
        Run(13f);
        Assert.Equal("loading", loaded);
        Assert.Equal(4, PveManager.Instance.GetCurNumberChallenges());
        Assert.Equal(EN_MODETYPE.E_Pve, GlobalLevelData.Instance.CurModeType);
        Assert.Single(PveManager.Instance.PlayerTeam);
        Assert.Equal(800f, (float)PveManager.Instance.PlayerTeam[0].m_blood);
        Assert.Empty(StandIn.Engine.Errors);
    }

    // From the host's start: the mode select's PVE button, the lobby's enter, matching, into a battle on city/easy, run
    // past the level start's mask (play resumes three seconds after it).
    internal static void EnterBattle()
    {
        GameServer.GameState state = GameServer.Server.State;
        PlayerPrefs.SetInt("UID", state.AddPlayer(state.NextUid++, "pve_me").uid);
        SaveManager.Instance.SavePlayerNetName("pve_me");
        Click(PvpTests.ToMenu(), "SelectMode/Mode/PveButton");
        Run(1f);
        Click(MainFunc.m_PVECanvas.transform, "Panel/Enter");
        for (int i = 0; i < 300 && Application.loadedLevelName != "PlayScene_pve1"; i++)
        {
            StandIn.Engine.Tick(0.1f);
        }
        Assert.Equal("PlayScene_pve1", Application.loadedLevelName);
        Run(4f);
    }

    static void Hurt(EnemyModel role, float damage)
    {
        DamageInfo info = new DamageInfo(null, DamageInfo.DamageType.EnemyBullet, null, damage);
        info.Hit = new Hit(role.GetComponentInChildren<CapsuleCollider>(), role.transform.position);
        vp_TargetEvent<DamageInfo>.Send(role.gameObject, EventName.DAMAGE, info);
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

    [Fact]
    public void PartnersSpawnWithRoleDataTakeDamageDieAndReviveAndRunTheirTree()
    {
        EnterBattle();
        // two partners join the player's team with the mode's HP (player_hp x coe)
        Assert.Equal(2, EnemyBornManager.Instance.GetPveRobots().Count);
        Assert.Equal(3, PveManager.Instance.PlayerTeam.Count);
        EnemyModel partner = EnemyBornManager.Instance.GetPveRobots()[0];
        EnemyModel other = EnemyBornManager.Instance.GetPveRobots()[1];
        Assert.Same(partner.PveRoleData, PveManager.Instance.PlayerTeam[1]);
        Assert.Equal(EnemyModel.E_PVP_TEAM.Player, partner.PveRoleData.m_team);
        Assert.Equal(800f, (float)partner.enemy_HP);
        Assert.Equal(800f, (float)partner.PveRoleData.m_blood);

        Hurt(partner, 300);
        Assert.InRange((float)partner.Enemy_CurrentHp, 1f, 799f);
        Hurt(partner, 5000);
        Hurt(other, 5000);
        Assert.True((bool)partner.EnemyDead);
        Assert.Equal(1, (int)partner.PveRoleData.m_dead);
        Assert.Equal(EnemyModel.E_ENEMY_STATE.Invincible, partner.State);
        // back after ten seconds, full, protected for two more seconds
        float down = 0;
        for (; down < 20 && (bool)partner.EnemyDead; down += 0.1f)
        {
            StandIn.Engine.Tick(0.1f);
        }
        Assert.InRange(down, 9.9f, 10.2f);
        Assert.Equal(800f, (float)partner.Enemy_CurrentHp);
        Assert.Equal(EnemyModel.E_ENEMY_STATE.Invincible, partner.State);
        Run(2.5f);
        Assert.Equal(EnemyModel.E_ENEMY_STATE.Normal, partner.State);

        // their trees take covers, throw, fire and kill the enemies
        for (int i = 0; i < 200 && PartnerKills() == 0; i++)
        {
            StandIn.Engine.Tick(0.1f);
        }
        Assert.True(PartnerKills() > 0);
        Assert.Empty(StandIn.Engine.Errors);
    }

    static Pve_victoryBoard Board()
    {
        return (Pve_victoryBoard)UnityEngine.Object.FindObjectOfType(typeof(Pve_victoryBoard));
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
    public void DebugOverlayListsTheTeamAndFollowsAPartnersDeath()
    {
        FunctionSwitch.m_isDebug = true;
        EnterBattle();
        Run(4f);
        PveDebugPanel overlay = (PveDebugPanel)UnityEngine.Object.FindObjectOfType(typeof(PveDebugPanel));
        Transform panel = overlay.transform.Find("Panel");
        Assert.False(panel.gameObject.activeSelf);
        Click(overlay.transform, "Button");
        Assert.True(panel.gameObject.activeSelf);
        EnemyModel partner = EnemyBornManager.Instance.GetPveRobots()[1];
        Transform row = panel.GetChild(2);
        Assert.Equal("姓名：" + partner.PveRoleData.m_name, row.Find("name").GetComponent<Text>().text);
        Assert.Equal("血量：800", row.Find("blood").GetComponent<Text>().text);
        Assert.Equal("死亡：0", row.Find("dead").GetComponent<Text>().text);
        Hurt(partner, 5000);
        Assert.Equal("死亡：1", row.Find("dead").GetComponent<Text>().text);
        Assert.Equal("死亡：0", panel.GetChild(1).Find("dead").GetComponent<Text>().text);
        Assert.Empty(StandIn.Engine.Errors);
    }

    // The lobby as the menu opens it (MainSceneControl.InstantiatePVE).
    static Transform Lobby()
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("PreLoadUI/PVECanvas"));
        StandIn.Engine.Tick(0.1f);
        return go.transform;
    }

    [Fact]
    public void LobbyRefusesWithNoChallengesLeftAndOnlyPreviewsUnreachedChestsAndMissingParts()
    {
        SaveManager.Instance.SavePVENum(PveManager.Checkpoint.city, 0);
        SaveManager.Instance.SetPVEIssueNumTime(DateTime.Now);
        string loaded = null;
        StandIn.Engine.SceneTable = name => loaded = name;
        Transform pve = Lobby();
        Assert.Equal("0", pve.Find("Panel/Enter/Num").GetComponent<Text>().text);
        Assert.True(pve.Find("Panel/Enter/lock").gameObject.activeSelf);

        // a chest not reached yet shows its reward and grants nothing
        Click(pve, "Panel/Map/Progress/stage2");
        Assert.True(pve.Find("AwardBorder").gameObject.activeSelf);
        Assert.Equal(0, (int)SaveManager.Instance.GetPVEDebris(8101));
        Assert.False(PveManager.Instance.IsProgressReward(2));

        // 0/30 parts: no combine, even through a stale button
        Assert.Equal("0/30", pve.Find("Panel/Map/weapons/DebrisNum").GetComponent<Text>().text);
        Assert.False(pve.Find("Panel/Map/weapons/synthetic").gameObject.activeSelf);
        Click(pve, "Panel/Map/weapons/synthetic");
        Assert.Equal(0, GunDataManager.Instance.GetSameGun(1106));

        // the matching wait ends without a battle; cancel closes it
        Click(pve, "Panel/Enter");
        Run(15f);
        Assert.Null(loaded);
        Assert.True(pve.Find("Matching").gameObject.activeSelf);
        Assert.Equal(0, PveManager.Instance.GetCurNumberChallenges());
        Click(pve, "Matching/CancelMatch");
        Assert.False(pve.Find("Matching").gameObject.activeSelf);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void HardestUnlockedDifficultyIsPreselectedAndItsModeRowSetsTheBattle()
    {
        SaveManager.Instance.SavePveProgress((int)PveManager.Checkpoint.city, PveManager.Difficulty.simple, 6);
        SaveManager.Instance.SavePveProgress((int)PveManager.Checkpoint.city, PveManager.Difficulty.ordinary, 6);
        Transform pve = Lobby();
        Assert.Equal(PveManager.Difficulty.difficult, PveManager.Instance.m_CurDifficulty);
        Assert.True(pve.Find("Panel/Difficulty/container/difficultButton/selectedBg").gameObject.activeSelf);
        Assert.False(pve.Find("Panel/Difficulty/container/difficultButton/lock").gameObject.activeSelf);
        PveManager.Instance.InitializeData();
        Assert.Equal("13", PveManager.Instance.GetModeId());
        Assert.Equal(2400f, PveManager.Instance.PvePlayerHp);
        Assert.Equal(1.4f, PveManager.Instance.PveCoe, 3);
        GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_Pve);
        Assert.Equal("PlayScene_pve1", GlobalLevelData.Instance.m_nextScene);
    }

    [Fact]
    public void PartnersIgnoreFriendlyFireAndHitsWhileDownAndAWaveEndRevivesThemAtOnce()
    {
        EnterBattle();
        EnemyModel partner = EnemyBornManager.Instance.GetPveRobots()[0];
        float hp = partner.Enemy_CurrentHp;
        DamageInfo own = new DamageInfo(null, DamageInfo.DamageType.PlayerBullet, null, 5000);
        own.Hit = new Hit(partner.GetComponentInChildren<CapsuleCollider>(), partner.transform.position);
        vp_TargetEvent<DamageInfo>.Send(partner.gameObject, EventName.DAMAGE, own);
        Assert.Equal(hp, (float)partner.Enemy_CurrentHp);

        Hurt(partner, 5000);
        Hurt(partner, 5000);
        Assert.Equal(1, (int)partner.PveRoleData.m_dead);

        // the boss entrance / wave end call: back on the next frame, not after ten seconds
        vp_TargetEvent.Send(partner.transform, EventName.PVE_SCENE_RUN_REBORN);
        StandIn.Engine.Tick(0.1f);
        Assert.False((bool)partner.EnemyDead);
        Assert.Empty(StandIn.Engine.Errors);
    }

    // An enemy's shot (the level's rifle men would need minutes to bring the whole team down at once: the partners and
    // the player are back ten seconds after they fall).
    static void Shoot(EnemyModel shooter, GameObject role, Collider body, float damage)
    {
        DamageInfo shot = new DamageInfo(shooter, DamageInfo.DamageType.EnemyBullet, shooter.transform, damage);
        shot.Hit = new Hit(body, role.transform.position);
        vp_TargetEvent<DamageInfo>.Send(role, EventName.DAMAGE, shot);
    }

    [Fact]
    public void ThePlayersFallCountsForTheTeamHeIsBackAfterHisCountdownAndAFallenTeamEndsTheRunWithItsBoard()
    {
        SaveManager.Instance.SavePveProgress((int)PveManager.Checkpoint.city, PveManager.Difficulty.simple, 4);
        EnterBattle();
        GameObject player = GameObject.Find("Player");
        Transform countDown = EnemyBornManager.Instance.m_sceneUI.transform.Find("Canvas/CountDown");
        Transform joy = BattleUIManager.Instance.JoyRoot;
        EnemyModel shooter = null;
        foreach (EnemyModel e in UnityEngine.Object.FindObjectsOfType(typeof(EnemyModel)))
        {
            if (e.enemy_type != (int)EnemyModel.E_ENEMY_TYPE.PVE_ROBOT) shooter = e;
        }

        // down: his revive countdown shows (no joystick meanwhile) and he is back, full, ten seconds later
        Shoot(shooter, player, player.GetComponent<Collider>(), 100000);
        Assert.Equal(0, player.GetComponent<PlayerData>().Hero_CurHP);
        Run(0.5f);
        Assert.Equal("10", countDown.Find("DigitaFonts").GetComponent<Text>().text);
        Assert.False(joy.gameObject.activeSelf);
        float down = 0.5f;
        for (; down < 15 && player.GetComponent<PlayerData>().Hero_CurHP == 0; down += 0.1f)
        {
            StandIn.Engine.Tick(0.1f);
        }
        Assert.InRange(down, 9.9f, 10.2f);
        Assert.InRange(player.GetComponent<PlayerData>().Hero_CurHP, 700, 800);
        Assert.True(joy.gameObject.activeSelf);
        Assert.Null(Board());

        // both partners down, then the player: the run is lost
        foreach (EnemyModel partner in EnemyBornManager.Instance.GetPveRobots())
        {
            Shoot(shooter, partner.gameObject, partner.GetComponentInChildren<CapsuleCollider>(), 100000);
        }
        Shoot(shooter, player, player.GetComponent<Collider>(), 100000);
        Run(0.5f);
        Pve_victoryBoard board = Board();
        Assert.True(board.transform.Find("EndBoard/Fail").gameObject.activeSelf);
        Assert.False(countDown.Find("DigitaFonts").gameObject.activeSelf);
        Run(2.5f);
        Transform me = board.transform.Find("VictoryBoard/playerGrid/playerItme0");
        Assert.Equal("pve_me", me.Find("Name").GetComponent<Text>().text);
        Assert.Equal("2", me.Find("Dead").GetComponent<Text>().text);
        // no boss beaten: no part, and the best progress stays
        Assert.Equal(0, (int)SaveManager.Instance.GetPVEDebris(8101));
        Assert.Equal(4, PveManager.Instance.GetProgress());
        Assert.Empty(StandIn.Engine.Errors);
    }
}
