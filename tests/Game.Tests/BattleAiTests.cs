using System;
using System.Collections.Generic;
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

    // Into adventure level n from the menu's level map (the levels before it passed): the player walks to his first cover
    // and the level's own waves spawn its enemies.
    static PlayerData EnterLevel(int n)
    {
        InitData();
        // the title's start reads the energy save (none: full) that entering spends
        EnergyMgr.Instance.Init();
        for (int i = 1; i < n; i++)
        {
            SaveManager.Instance.saveLevelStatus(i, 2);
        }
        SaveManager.Instance.saveLevelStatus(n, 1);
        GlobalLevelData.Instance.m_curScene = "MenuScene";
        StandIn.Engine.SceneTable = Host.Scenes.Build;
        Transform map = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("PreLoadUI/AdventureCanvas"))).transform;
        Run(0.2f);
        Click(map, "AdventureInfo/battleStart");
        Click(map, "AdventureInfo/itemBattleButton");
        Assert.True(RunUntil(() => Application.loadedLevelName == "PlayScene_1" && EnemyBornManager.Instance != null, 5f));
        Assert.Equal(n, (int)GlobalLevelData.Instance.levelNum);
        return GameObject.Find("Player").GetComponent<PlayerData>();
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

    // A hit of the player's on this enemy, as his gun's bullet sends it (aimed at one enemy of the wave).
    static void Shoot(EnemyModel m, float damage)
    {
        DamageInfo shot = new DamageInfo(GameObject.Find("Player").GetComponent<PlayerData>(), DamageInfo.DamageType.PlayerExplosion, m.transform, damage);
        shot.Hit = new Hit(m.GetComponent<Collider>(), m.transform.position);
        vp_TargetEvent<DamageInfo>.Send(m.gameObject, EventName.DAMAGE, shot);
    }

    [Fact]
    public void BossSniperOfLevelFiveEntersOnceAfterHeIsPlacedAndFightsWithoutSkills()
    {
        EnterLevel(5);
        int entrances = 0;
        vp_GlobalEvent<bool>.Register(EventName.CROUCH, c => entrances++);
        Assert.True(RunUntil(() => Placed("1001") != null, 10f));
        // pooled with the level, his tree waits until he is placed
        Assert.Equal(0, entrances);
        Shoot(Placed("1001"), 10000);
        Shoot(Placed("1001"), 10000);
        Assert.True(RunUntil(() => Placed("2001") != null, 5f));
        EnemyModel boss = Placed("2001");
        // at his cover he aims and shoots his sniper rifle (magazine 5)
        Assert.True(RunUntil(() => Int(boss, "m_currentBulletCount") < 5, 15f));
        Assert.Equal(1, entrances);
        Assert.Empty(((SharedFloatDic)boss.BehaviorTree.GetVariable("m_skillCdTime")).Value);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void RocketManOfTheFirstLevelWarnsThenHisRocketHitsThePlayer()
    {
        EnterLevel(1);
        List<string> seen = new List<string>();
        vp_GlobalEvent.Register(EventName.RPGALERT, () => seen.Add("alert"));
        Assert.True(RunUntil(() => Placed("1001") != null, 15f));
        Shoot(Placed("1001"), 10000);
        Shoot(Placed("1001"), 10000);
        Assert.True(RunUntil(() => Placed("1002") != null, 5f));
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
        Assert.True(RunUntil(() => Placed("1001") != null, 10f));
        // one of wave 1 down brings wave 2's medic; the other is hurt
        Shoot(Placed("1001"), 10000);
        Assert.True(RunUntil(() => Placed("1003") != null, 5f));
        EnemyModel hurt = Placed("1001");
        Shoot(hurt, 60);
        float hp = hurt.Enemy_CurrentHp;
        Assert.True(RunUntil(() => hurt.Enemy_CurrentHp > hp, 5f));
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void DroneOfLevelNineFliesItsPatrolAndHealsTheHurt()
    {
        EnterLevel(9);
        Assert.True(RunUntil(() => Placed("1001") != null, 10f));
        Shoot(Placed("1001"), 10000);
        Shoot(Placed("1001"), 10000);
        Assert.True(RunUntil(() => Placed("5001") != null, 5f));
        EnemyModel drone = Placed("5001");
        Shoot(drone, 60);
        float hp = drone.Enemy_CurrentHp;
        // its medical kit (item 403) heals the hurt in range, itself too
        Assert.True(RunUntil(() => drone.Enemy_CurrentHp > hp, 4f));
        // first leg: to the last of its patrol points (behind blindage_3, row attack_pos 1|2|3)
        Assert.Equal(5f, Target(drone).x, 3);
        Vector3 start = drone.transform.position;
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
        Shoot(Placed("6001"), 10000);
        Shoot(Placed("6001"), 10000);
        Assert.True(RunUntil(() => Placed("2002") != null, 5f));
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
        // item_power 3: three seconds on the clock
        Run(2.5f);
        Assert.DoesNotContain(hostage, dead);
        Assert.True(RunUntil(() => dead.Contains(hostage), 1f));
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void BattleScenesRunningTeammateRunsOverTheCoversAndIdlesAtTheLast()
    {
        EnterLevel(1);
        var acts = new List<GameDefine.RoleActionType>();
        vp_GlobalEvent<GameDefine.RoleActionType, int>.Register(EventName.ACTIONBYID, (a, id) => { if (id == 2) acts.Add(a); });
        GameObject role = GameObject.Find("Role");
        Assert.True(RunUntil(() => acts.Count > 0 && acts[acts.Count - 1] == GameDefine.RoleActionType.E_Idle, 15f));
        Assert.True(Vector3.Distance(role.transform.position, role.GetComponent<PathManager>().GetlastPoint()) < 0.5f);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void PveRunsBossEntersOnceAndPaysOneBossPart()
    {
        UnityEngine.Random.InitState(11);
        InitData();
        CurrencyManager.Instance.Init();
        PveManager.Instance.m_CurCheckpoint = PveManager.Checkpoint.city;
        PveManager.Instance.m_CurDifficulty = PveManager.Difficulty.simple;
        StandIn.Engine.SceneTable = Host.Scenes.Build;
        GameObject lobby = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("PreLoadUI/PVECanvas"));
        Run(0.1f);
        Click(lobby.transform, "Panel/Enter");
        Assert.True(RunUntil(() => Application.loadedLevelName == "PlayScene_pve1", 30f));
        // the player's team shoots down each wave until the run's boss (pve_level_all_1 level 3) is in
        Assert.True(RunUntil(() =>
        {
            foreach (Transform t in new List<Transform>(EnemyBornManager.Instance.GetActiveEnemys()))
            {
                if (t.GetComponent<EnemyModel>().enemy_ID != "2001") Shoot(t.GetComponent<EnemyModel>(), 10000);
            }
            return Placed("2001") != null;
        }, 40f));
        Run(5f);
        Assert.Equal(1, PveManager.Instance.PveWaveIndex);
        Shoot(Placed("2001"), 100000);
        Assert.True(RunUntil(() => SaveManager.Instance.GetPVEDebris(8101) > 0, 5f));
        // boss_1_drop of mode 11
        Assert.Equal(1, (int)SaveManager.Instance.GetPVEDebris(8101));
        Assert.Equal(2, PveManager.Instance.PveWaveIndex);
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
