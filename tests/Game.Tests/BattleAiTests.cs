using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// Enemy and role behaviour trees (AIBehaviorTreeCache) in the levels and the PVE run that spawn them, entered from the
// host's start and fought with the player's gun; the battle camera's sensitivity.
public class BattleAiTests : GameTest
{
    public BattleAiTests()
    {
        InitData();
        StandIn.Engine.SceneTable = Host.Scenes.Build;
    }

    static int Int(EnemyModel m, string name) { return ((SharedInt)m.BehaviorTree.GetVariable(name)).Value; }

    static Vector3 Target(EnemyModel m) { return ((SharedVector3)m.BehaviorTree.GetVariable("m_nextTarget")).Value; }

    static bool RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds; t += 0.1f)
        {
            if (done()) return true;
            StandIn.Engine.Tick(0.1f);
        }
        return done();
    }

    // From the host's start (the levels before it passed) through the menu's level map into adventure level n: the player
    // walks to his first cover and the level's own waves spawn its enemies. A seasoned player's save (hero level 10:
    // 1500 HP), so that the trees have the time to run their phases.
    internal static void EnterLevel(int n)
    {
        Player.P_playerData.m_level = 10;
        SaveManager.Instance.SavePlayerData(Player.P_playerData);
        SaveManager.Instance.SaveFirstGame(1);
        BattleTests.ToMenu(n - 1);
        BattleTests.EnterLevel(n);
        Assert.Equal("PlayScene_1", Application.loadedLevelName);
        Assert.Equal(n, (int)GlobalLevelData.Instance.levelNum);
    }

    // The placed enemy of that table id (null while it is not in battle).
    static EnemyModel Placed(string enemyId)
    {
        foreach (Transform t in EnemyBornManager.Instance.GetActiveEnemys())
        {
            EnemyModel m = t.GetComponent<EnemyModel>();
            if (m.enemy_ID == enemyId) return m;
        }
        return null;
    }

    // The player shoots one enemy of wave 1 down and lets go of the fire button: wave 2 comes (level_all enemy_number 2).
    static void ShootOneOfWaveOne()
    {
        BattleTests.FightUntil(() => EnemyBornManager.Instance.GetActiveEnemys().Count == 1);
    }

    // The player turns the view onto this enemy's body and taps the fire button: one shot of his gun.
    static void ShootOnce(EnemyModel enemy)
    {
        BattleTests.AimAt(enemy.BodyPoint[0].transform.position);
        FireButtonPress fire = BattleUIManager.Instance.JoyRoot.Find("fireButton").GetComponent<FireButtonPress>();
        Press(fire, true);
        StandIn.Engine.Tick(0.1f);
        Press(fire, false);
    }

    [Fact]
    public void SoldiersOfTheFirstLevelWalkToTheirCoverSlotsThenAimFireAndReload()
    {
        EnterLevel(1);
        Assert.True(RunUntil(() => EnemyBornManager.Instance.GetActiveEnemys().Count == 2, 15f));
        StandIn.Engine.Tick(0.1f);   // placed, their models are turned on: their trees run from the next frame
        EnemyModel a = EnemyBornManager.Instance.GetActiveEnemys()[0].GetComponent<EnemyModel>();
        EnemyModel b = EnemyBornManager.Instance.GetActiveEnemys()[1].GetComponent<EnemyModel>();
        // a slot behind each one's first cover (level_all attack_pos 1|2 and 2|3: blindage_N at z 10, facing the player), each its own
        Assert.Equal(11.5f, Target(a).z, 3);
        Assert.NotEqual(Target(a), Target(b));
        Assert.Equal((int)AI_STATE.IDLE, Int(a, "m_aiState"));

        Assert.True(RunUntil(() => Int(a, "m_aiState") == (int)AI_STATE.AI_AttactPlayer, 15f));
        Assert.True(a.IsArrived);
        // the AK47's magazine (30) runs empty over his shooting phases, then he reloads it
        Assert.True(RunUntil(() => Int(a, "m_aiState") == (int)AI_STATE.AI_Reload, 40f));
        Assert.True(RunUntil(() => Int(a, "m_currentBulletCount") == 30, 5f));
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void BossSniperOfLevelFiveEntersOnceAfterHeIsPlacedFightsWithoutSkillsAndFalls()
    {
        EnterLevel(5);
        int entrances = 0;
        vp_GlobalEvent<bool>.Register(EventName.CROUCH, c => entrances++);
        Assert.True(RunUntil(() => Placed("1001") != null, 10f));
        // pooled with the level, his tree waits until he is placed
        Assert.Equal(0, entrances);
        BattleTests.FightUntil(() => Placed("2001") != null);
        StandIn.Engine.Tick(0.1f);   // placed, his model is turned on: his tree runs from the next frame
        EnemyModel boss = Placed("2001");
        // at his cover he aims and shoots his sniper rifle (magazine 5)
        Assert.True(RunUntil(() => Int(boss, "m_currentBulletCount") < 5, 15f));
        Assert.Equal(1, entrances);
        Assert.Empty(((SharedFloatDic)boss.BehaviorTree.GetVariable("m_skillCdTime")).Value);
        BattleTests.FightUntil(() => (bool)boss.EnemyDead);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void RocketManOfTheFirstLevelWarnsThenHisRocketHitsThePlayer()
    {
        EnterLevel(1);
        List<string> seen = new List<string>();
        vp_GlobalEvent.Register(EventName.RPGALERT, () => seen.Add("alert"));
        BattleTests.FightUntil(() => Placed("1002") != null);
        EnemyModel rocketMan = Placed("1002");
        vp_GlobalEvent<GameObject>.Register(EventName.ENEMYHITPLAYER, g => { if (g == rocketMan.gameObject) seen.Add("rocket"); });
        Assert.True(RunUntil(() => seen.Contains("rocket"), 15f));
        Assert.Equal("alert", seen[0]);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void MedicOfLevelSevenHealsAHurtComrade()
    {
        EnterLevel(7);
        ShootOneOfWaveOne();
        Assert.True(RunUntil(() => Placed("1003") != null, 5f));
        // the other rifle man takes a shot
        EnemyModel hurt = Placed("1001");
        ShootOnce(hurt);
        float hp = hurt.Enemy_CurrentHp;
        Assert.InRange(hp, 1f, 99f);
        Assert.True(RunUntil(() => hurt.Enemy_CurrentHp > hp, 5f));
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void DroneOfLevelNineFliesItsPatrolAndHealsTheHurt()
    {
        EnterLevel(9);
        ShootOneOfWaveOne();
        Assert.True(RunUntil(() => Placed("5001") != null, 5f));
        StandIn.Engine.Tick(0.1f);   // placed, its model is turned on: its tree runs from the next frame
        EnemyModel drone = Placed("5001");
        // first leg: to the last of its patrol points (behind blindage_3, row attack_pos 1|2|3)
        Assert.Equal(5f, Target(drone).x, 3);
        Vector3 start = drone.transform.position;
        // its medical kit (item 403) heals the hurt in range
        EnemyModel hurt = Placed("1001");
        ShootOnce(hurt);
        float hp = hurt.Enemy_CurrentHp;
        Assert.InRange(hp, 1f, 99f);
        Assert.True(RunUntil(() => hurt.Enemy_CurrentHp > hp, 4f));
        Assert.True(RunUntil(() => Vector3.Distance(drone.transform.position, start) > 2f, 5f));
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void ZombiesOfLevelTenStrikeByThePlayersCoverThenTheZombieBossEntersAndCastsHisSkills()
    {
        EnterLevel(10);
        int warnings = 0;
        vp_GlobalEvent.Register(EventName.ZOMBIEHAND, () => warnings++);
        // at their slots by the player's cover they warn, then strike, every two seconds
        Assert.True(RunUntil(() => warnings > 2, 15f));
        BattleTests.FightUntil(() => Placed("2002") != null);
        EnemyModel boss = Placed("2002");
        Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<StormSkill>() != null, 20f));
        Assert.True(RunUntil(() => Int(boss, "m_aiState") == (int)AI_STATE.AI_SkillVenom, 10f));
        Assert.Equal(new[] { "3", "1" }, ((SharedFloatDic)boss.BehaviorTree.GetVariable("m_skillCdTime")).Value.Keys);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void KidnapperOfLevelThreeHoldsHisHostageAndKillsHimWhenTheCountdownEnds()
    {
        EnterLevel(3);
        List<EnemyModel> dead = new List<EnemyModel>();
        vp_GlobalEvent<EnemyModel>.Register(EventName.ENEMYDEAD, e => dead.Add(e));
        Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<CountDownView>() != null, 10f));
        EnemyModel kidnapper = Placed("7001");
        EnemyModel hostage = EnemyBornManager.Instance.GetPeople(kidnapper.Level_ID);
        Assert.Same(hostage.gameObject, ((SharedGameObject)kidnapper.BehaviorTree.GetVariable("SurrenderGo")).Value);
        // item_power 3: three seconds on the clock from the first countdown his tree shows
        float left = 3f;
        foreach (CountDownView view in UnityEngine.Object.FindObjectsOfType(typeof(CountDownView))) left = Mathf.Min(left, view.m_time);
        Run(left - 0.3f);
        Assert.DoesNotContain(hostage, dead);
        Assert.True(RunUntil(() => dead.Contains(hostage), 0.6f));
        // one countdown, so he dies once
        Run(1f);
        Assert.Single(dead.FindAll(e => e == hostage));
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void BattleScenesRunningTeammateShootsWhileThePlayerFiresThenRunsOverTheCoversAndIdlesAtTheLast()
    {
        EnterLevel(1);
        var acts = new List<GameDefine.RoleActionType>();
        vp_GlobalEvent<GameDefine.RoleActionType, int>.Register(EventName.ACTIONBYID, (a, id) => { if (id == 2) acts.Add(a); });
        GameObject role = GameObject.Find("Role");
        // the player holds the fire button: by the cover he runs to the teammate stops and shoots once a second
        BattleTests.FightUntil(() => acts.FindAll(a => a == GameDefine.RoleActionType.E_Fire).Count >= 3);
        // the player lets go: he shoots no more, runs on and idles at the last cover
        int shots = acts.FindAll(a => a == GameDefine.RoleActionType.E_Fire).Count;
        Assert.True(RunUntil(() => acts[acts.Count - 1] == GameDefine.RoleActionType.E_Idle, 15f));
        Assert.Equal(shots, acts.FindAll(a => a == GameDefine.RoleActionType.E_Fire).Count);
        Assert.True(Vector3.Distance(role.transform.position, role.GetComponent<PathManager>().GetlastPoint()) < 0.5f);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void PveRunsPartnersThrowGrenadesFromTheirCoversMoveBetweenThemAndFightOnAfterTheBosssEntrance()
    {
        UnityEngine.Random.InitState(11);
        int booms = 0;
        vp_GlobalCallback boom = () => booms++;
        vp_GlobalEvent.Register(EventName.GRENADERBOOM, boom);
        // easy passed: on ordinary (mode 12) the player fights beside them up to the boss
        SaveManager.Instance.SavePveProgress((int)PveManager.Checkpoint.city, PveManager.Difficulty.simple, 6);
        PveTests.EnterBattle();
        // each throws one of its grenades on reaching a cover while enemies are in
        BattleTests.FightUntil(() => booms > 0);
        vp_GlobalEvent.Unregister(EventName.GRENADERBOOM, boom);
        // then they change covers (enemyAI shot_move)
        List<EnemyModel> team = EnemyBornManager.Instance.GetPveRobots();
        int a = Int(team[0], "m_currentCoverIndex");
        int b = Int(team[1], "m_currentCoverIndex");
        BattleTests.FightUntil(() => Int(team[0], "m_currentCoverIndex") != a || Int(team[1], "m_currentCoverIndex") != b);
        // the boss's entrance (it counts a PVE wave) crouches them; when it is over they fight on: the boss takes their
        // fire (the player's held)
        BattleTests.FightUntil(() => PveManager.Instance.PveWaveIndex > 0);
        EnemyModel boss = Placed("2001");
        Assert.True(RunUntil(() => boss.Enemy_CurrentHp < boss.enemy_HP, 15f));
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void TheBattlesCameraStartsWithTheSavedSensitivity()
    {
        // an earlier run's save: the touch sensitivity set to 80
        Player.P_playerinfo.m_TouchSen = 80;
        SaveManager.Instance.SavePlayerInfo(Player.P_playerinfo);
        EnterLevel(1);
        Assert.Equal(80f, GameObject.Find("Player").transform.Find("CameraRoot").GetComponent<CameraRootController>().CameraMoveSpeed);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void LevelThreeWithTheKidnapperShotFirstGuidesTheBigSkillOnlyWhenTheSecondWaveComesAndIsWon()
    {
        // a seasoned hero (level 10), an earlier run's save
        Player.P_playerData.m_level = 10;
        SaveManager.Instance.SavePlayerData(Player.P_playerData);
        SaveManager.Instance.SaveFirstGame(1);
        BattleTests.ToMenu(2);
        // story mode, level 3 on the map, start, start with the items
        Click(GameObject.Find("MainCanvas").transform, "SelectMode/Mode/SceneButton");
        Run(1f);
        Transform map = MainFunc.m_adventureMenu.transform;
        Click(map, "Map/map2/level/level_3");
        Click(map, "AdventureInfo/battleStart");
        Click(map, "AdventureInfo/itemBattleButton");
        Assert.True(RunUntil(() => Application.loadedLevelName == "PlayScene_1", 10f));
        EnemyModel kidnapper = null;
        Assert.True(RunUntil(() => (kidnapper = Placed("7001")) != null, 5f));
        // from the start the player holds the fire button with the view on the kidnapper: he falls before his hostage is in
        Transform eye = Camera.main.transform;
        Joystick stick = BattleUIManager.Instance.JoyRoot.GetComponent<Joystick>();
        Press(BattleUIManager.Instance.JoyRoot.Find("fireButton").GetComponent<FireButtonPress>(), true);
        Assert.True(RunUntil(() =>
        {
            Vector3 to = kidnapper.transform.position - eye.position;
            Drag(stick, new Vector2(Mathf.DeltaAngle(eye.eulerAngles.y, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg) / 200f * Screen.width, 0));
            return (bool)kidnapper.EnemyDead;
        }, 10f));
        EnemyModel hostage = EnemyBornManager.Instance.GetPeople(kidnapper.Level_ID);
        // the big skill's guide holds the battle when wave 2's medic comes in, not before
        BattleTests.FightUntil(() => Time.timeScale == 0);
        Assert.NotNull(Placed("1003"));
        Tap(BattleUIManager.Instance.JoyRoot.Find("BigSkill").GetComponent<BigSkillButton>());
        BattleTests.FightUntilWon();
        Assert.False((bool)hostage.EnemyDead);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void SelfDestructingZombieOfLevelTenRunsAtThePlayerWarnsAndExplodesOnHim()
    {
        EnterLevel(10);
        // wave 2 brings the zombie boss and a self-destructing zombie (6002); the player then holds his fire
        BattleTests.FightUntil(() => Placed("6002") != null);
        EnemyModel bomb = Placed("6002");
        GameObject player = GameObject.Find("Player");
        List<string> seen = new List<string>();
        vp_GlobalEvent.Register(EventName.ZOMBIEBOME, () => seen.Add("warn"));
        vp_GlobalEvent<GameObject>.Register(EventName.ENEMYHITPLAYER, g => { if (g == bomb.gameObject) seen.Add("blast"); });
        vp_GlobalEvent<EnemyModel>.Register(EventName.ENEMYDEAD, e => { if (e == bomb) seen.Add("dead"); });
        float from = Vector3.Distance(bomb.transform.position, player.transform.position);
        // at the player's cover it warns, dies and its blast (the next frame) hurts him
        Assert.True(RunUntil(() => seen.Contains("blast"), 20f));
        Assert.Equal(new[] { "warn", "dead", "blast" }, seen);
        Assert.True(from > 10f && Vector3.Distance(bomb.transform.position, player.transform.position) < 4f);
        Assert.Empty(StandIn.Engine.Errors);
    }
}
