using System;
using BehaviorDesigner.Runtime;
using UnityEngine;
using Xunit;

// Enemy and role behaviour trees (AIBehaviorTreeCache) ticking on the stand-in engine; aiming, actions, weapons, pickups, skills, drone.
public class BattleAiTests : GameTest
{
    // The battle scene's roots the trees read: the player, the enemies' covers (blindage_N), the player's covers, the born manager.
    static GameObject World(int level = 1)
    {
        // adventure level 1 (level.csv 1_1)
        GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_Adventure);
        GlobalLevelData.Instance.levelNum = level;
        StandIn.Engine.Placeholder("UICamera", typeof(Camera));
        GameObject player = StandIn.Engine.Placeholder("Player", typeof(Animator), typeof(PlayerData), typeof(CoversManager));
        // standing at his first cover (cover_1)
        player.transform.position = new Vector3(-4, 0, -19);
        player.layer = Layers.Police;
        player.AddComponent<SphereCollider>();
        GameObject cam = player.transform.Find("CameraRoot/Main Camera").gameObject;
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<FPSCameraController>();
        GameObject blindage = StandIn.Engine.Placeholder("blindage");
        for (int i = 1; i <= 3; i++)
        {
            blindage.transform.Find("blindage_" + i).position = new Vector3((i - 2) * 5f, 0, 10);
        }
        GameObject barrier = StandIn.Engine.Placeholder("barrier");
        for (int i = 1; i <= 3; i++)
        {
            GameObject cover = barrier.transform.Find("cover_" + i).gameObject;
            cover.transform.position = new Vector3((i - 2) * 4f, 0, -20);
            cover.AddComponent<SceneCover>().m_tag = i;
        }
        StandIn.Engine.Placeholder("EnemyBornManager", typeof(EnemyBornManager));
        StandIn.Engine.Tick(0.1f);
        // the level start lays the player's cover stops (level.csv player_move_point)
        CoversManager.Instance.AddSceneCovers();
        return player;
    }

    // As EnemyBornManager spawns a level row: model with data and tree (GetAndSetEnemy), its row and cover stops.
    static EnemyModel Spawn(string enemyId, string row, Vector3 pos, params string[] attackPos)
    {
        EnemyModel m = ResoucesLoading.Instance.GetAndSetEnemy(enemyId);
        m.ID = "enemy" + row;
        m.Level_ID = row;
        m.attack_pos = attackPos;
        m.transform.position = pos;
        return m;
    }

    // As EnemyBornManager.ActiveEnemy and LoadOneEnemy: born, then its tree started.
    static void Born(EnemyModel m)
    {
        m.Loaded = true;
        m.EnemyDead = false;
        m.BehaviorTree.EnableBehavior();
    }

    // EnemyBornManager's own list of the living (filled as it spawns a row).
    static void Enlist(EnemyModel m)
    {
        var all = (System.Collections.Generic.Dictionary<string, EnemyModel>)typeof(EnemyBornManager)
            .GetField("m_allenemys", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(EnemyBornManager.Instance);
        all.Add(m.ID, m);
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

    [Fact]
    public void SoldiersClaimDifferentCoverSlotsWalkThereThenFireAndReload()
    {
        World();
        EnemyModel a = Spawn("1001", "11", new Vector3(0, 0, 30), "1", "2");
        a.WeaponData.Weapon_fire_rate = 10;
        a.WeaponData.Weapon_magazine_size = 3;
        a.WeaponData.Weapon_reload_speed = 1;
        EnemyModel b = Spawn("1001", "12", new Vector3(2, 0, 30), "1", "2");
        Born(a);
        Born(b);
        Run(0.2f);
        // a slot behind the first cover (blindage_1 at z 10), each its own
        Assert.Equal(8.5f, Target(a).z, 3);
        Assert.NotEqual(Target(a), Target(b));
        Assert.Equal((int)AI_STATE.IDLE, Int(a, "m_aiState"));

        Assert.True(RunUntil(() => Int(a, "m_aiState") == (int)AI_STATE.AI_AttactPlayer, 15f));
        Assert.True(a.IsArrived);
        Assert.True(RunUntil(() => Int(a, "m_currentBulletCount") == 0, 3f));
        Assert.True(RunUntil(() => Int(a, "m_currentBulletCount") == 3, 3f));
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void PveRobotRunsBetweenItsTeamsCoversThrowsGrenadesAndFires()
    {
        World();
        EnemyModel foe = Spawn("1001", "12", new Vector3(0, 0, 10), "1");
        Enlist(foe);
        Born(foe);
        EnemyModel r = Spawn("4001", "11", new Vector3(0, 0, -30));
        r.WeaponData.Weapon_fire_rate = 10;
        Born(r);
        Run(0.2f);
        int cover = Int(r, "m_currentCoverIndex");
        Assert.InRange(cover, 0, 2);
        int grenades = Int(r, "m_grenadeCount");
        Assert.True(RunUntil(() => Int(r, "m_aiState") == (int)AI_STATE.AI_AttactPlayer, 15f));
        Assert.Equal(grenades - 1, Int(r, "m_grenadeCount"));
        Assert.Equal(grenades - 1, (int)r.PveRoleData.m_grenadeCount);
        Assert.True(RunUntil(() => Int(r, "m_currentCoverIndex") != cover, 40f));
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void RoleRunsAlongItsWaypointsStopsToFireWhenThePlayerShootsAndIdlesAtTheEnd()
    {
        World();
        GameObject go = new GameObject("role");
        go.AddComponent<NavMeshAgent>().speed = 10;
        go.AddComponent<RoleBehave>();
        PathManager path = go.AddComponent<PathManager>();
        BehaviorTree tree = go.AddComponent<BehaviorTree>();
        tree.ExternalBehavior = AIBehaviorTreeCache.Instance.Get((int)EnemyModel.E_ENEMY_TYPE.PLAYER);
        tree.EnableBehavior();
        var acts = new System.Collections.Generic.List<GameDefine.RoleActionType>();
        vp_GlobalEvent<GameDefine.RoleActionType, int>.Register(EventName.ACTIONBYID, (a, id) => { if (id == 1) acts.Add(a); });
        Run(1f);
        Assert.Contains(GameDefine.RoleActionType.E_Run, acts);
        Assert.Equal(path.GetMovePoint(1), ((SharedVector3)tree.GetVariable("m_nextTarget")).Value);

        PlayerDataManager.GetInstance().m_IsPlayerShoot = true;
        Run(0.2f);
        Assert.Equal(GameDefine.RoleActionType.E_Fire, acts[acts.Count - 1]);
        Assert.False(go.GetComponent<NavMeshAgent>().enabled);
        PlayerDataManager.GetInstance().m_IsPlayerShoot = false;

        Assert.True(RunUntil(() => acts[acts.Count - 1] == GameDefine.RoleActionType.E_Idle, 20f));
        Assert.True(Vector3.Distance(go.transform.position, path.GetlastPoint()) < 0.5f);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void DronePatrolsTheCoversAndHealsAHurtEnemy()
    {
        World();
        EnemyModel soldier = Spawn("1001", "11", new Vector3(0, 0, 8), "1");
        soldier.Enemy_CurrentHp = 10;
        EnemyModel drone = Spawn("5001", "12", new Vector3(0, 5, 30), "1", "2", "3");
        Born(drone);
        Run(0.2f);
        // first leg: to the last point (behind blindage_3), then on to the first
        Assert.Equal(5f, Target(drone).x, 3);
        Assert.True(RunUntil(() => drone.IsArrived, 7f));
        Run(0.2f);
        Assert.Equal(-5f, Target(drone).x, 3);
        Assert.True(soldier.Enemy_CurrentHp > 10);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void ZombiesSurroundThePlayersCoverAndFollowWhenHeMoves()
    {
        World();
        CoversManager covers = CoversManager.Instance;
        EnemyModel z = Spawn("6001", "11", new Vector3(0, 0, 0));
        Born(z);
        Run(0.2f);
        var slots = ((SharedVec3List)z.BehaviorTree.GetVariable("m_allBlindageTarget")).Value;
        // nine slots a cover, the zombie takes one of the player's current cover (0)
        Assert.Equal(9 * covers.GetPosListCount(), slots.Count);
        Assert.Equal(0, slots.IndexOf(Target(z)) / 9);
        int hits = 0;
        vp_GlobalEvent<EnemyModel, int>.Register(EventName.SHOW_ZOMBIE_ATTACK, (e, hand) => hits++);
        Assert.True(RunUntil(() => hits > 0, 10f));
        covers.curIndex = 1;
        Run(0.2f);
        Assert.Equal(1, Int(z, "m_nextTargetIndex"));
        Assert.Equal(1, slots.IndexOf(Target(z)) / 9);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void BossEntersStartsItsSkillCooldownsAndCastsTheStormWhenReady()
    {
        World();
        EnemyModel boss = Spawn("2002", "11", new Vector3(0, 0, 15), "1");
        Born(boss);
        Run(0.2f);
        var cds = ((SharedFloatDic)boss.BehaviorTree.GetVariable("m_skillCdTime")).Value;
        Assert.Equal(new[] { "3", "1" }, cds.Keys);
        Assert.Equal(Time.time + 5f, cds["3"], 0);
        Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<StormSkill>() != null, 6f));
        Assert.True(cds["3"] > Time.time + 4f);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void KidnapperWatchesHisHostageAndKillsHimWhenTheCountdownEnds()
    {
        World();
        EnemyModel kidnapper = Spawn("7001", "11", new Vector3(0, 0, 12), "1");
        Born(kidnapper);
        Run(0.5f);
        // no hostage in his row yet: he waits
        Assert.Null(UnityEngine.Object.FindObjectOfType<CountDownView>());
        EnemyModel hostage = Spawn("3001", "11", new Vector3(2, 0, 12));
        hostage.ID = "people11";
        Enlist(hostage);
        Born(hostage);
        Run(1f);
        Assert.Same(hostage.gameObject, ((SharedGameObject)kidnapper.BehaviorTree.GetVariable("SurrenderGo")).Value);
        Assert.Equal((int)AI_STATE.AI_ChaseTarget, Int(hostage, "m_aiState"));
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<CountDownView>());
        var dead = new System.Collections.Generic.List<EnemyModel>();
        vp_GlobalEvent<EnemyModel>.Register(EventName.ENEMYDEAD, e => dead.Add(e));
        // item_power 3: three seconds on the clock
        Run(2f);
        Assert.Empty(dead);
        Run(1.5f);
        Assert.Contains(hostage, dead);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void CameraSensitivityIsSavedAndTheNextCameraStartsWithIt()
    {
        GameObject player = World();
        Transform root = player.transform.Find("CameraRoot");
        CameraRootController ctl = root.gameObject.AddComponent<CameraRootController>();
        ctl.CameraMoveSpeed = 80;
        Assert.Equal(80, (int)PlayerDataManager.GetInstance().P_playerinfo.m_TouchSen);

        // the next start reads the saved settings; its camera starts with the saved sensitivity
        PlayerDataManager.GetInstance().LoadPlayerData();
        CameraRootController next = new GameObject("CameraRoot2").AddComponent<CameraRootController>();
        Assert.Equal(80f, next.CameraMoveSpeed);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void FeatureShotZoomsOnTheTargetThenRestoresTheViewAndRemovesItself()
    {
        World();
        Camera cam = Camera.main;
        cam.fieldOfView = 45;
        CameraFeatureCtl feature = cam.gameObject.AddComponent<CameraFeatureCtl>();
        Vector3 target = cam.transform.position + new Vector3(10, -3, 10);
        vp_GlobalEvent<Vector3>.Send(EventName.CAMERA_FEATURE_BEGIN, target);
        Run(5f);
        Assert.Equal(20f, cam.fieldOfView, 1);
        Assert.True(Vector3.Angle(cam.transform.forward, target + Vector3.up * 3 - cam.transform.position) < 0.2f);
        vp_GlobalEvent.Send(EventName.CAMERA_FEATURE_END);
        Run(0.2f);
        Assert.Equal(45f, cam.fieldOfView);
        Assert.True(feature == null);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void PickupBetweenTwoCoversIsCreditedToTheBattlesDrops()
    {
        GameObject player = World(2);
        // the level's start (EnemyBornManager) has asked for a pickup (renew 10|20 s)
        Assert.True(RunUntil(() => SingletonCS<SceneItemManager>.Instance.CurrentItem != null, 25f));
        SceneItem item = SingletonCS<SceneItemManager>.Instance.CurrentItem;
        int before = DropItemDataManger.Instance.GetItems().Count;
        player.transform.position = item.transform.position;
        Run(0.3f);
        Assert.True(item == null);
        Assert.Equal(before + 1, DropItemDataManger.Instance.GetItems().Count);
        Assert.Empty(StandIn.Engine.Errors);
    }
}
