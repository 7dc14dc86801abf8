using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Battle: a level from the map to its result, damage rules, area damage, effects, the HUD, the result boards,
// the PVE challenge count, the enemy trees, covers.
public class BattleTests : GameTest
{
    public BattleTests()
    {
        InitData();
        GlobalLevelData.Instance.m_curScene = "MenuScene";
        StandIn.Engine.SceneTable = Host.Scenes.Build;
    }

    // From the level map's start buttons through loading into the battle.
    internal static void EnterFirstLevel()
    {
        GameObject map = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("PreLoadUI/AdventureCanvas"));
        Run(0.2f);
        map.transform.Find("AdventureInfo/battleStart").GetComponent<Button>().onClick.Invoke();
        map.transform.Find("AdventureInfo/itemBattleButton").GetComponent<Button>().onClick.Invoke();
        Run(3f);
        Assert.Equal("PlayScene_1", Application.loadedLevelName);
    }

    // Into the battle, and the player reaches his first cover (the mover that sends PLAYER_FIRST_ARRIVED is not in
    // the game's code).
    static GameObject StartFirstLevel()
    {
        EnterFirstLevel();
        vp_GlobalEvent.Send(EventName.PLAYER_FIRST_ARRIVED);
        Run(1f);
        return GameObject.Find("Player");
    }

    static void KillActiveEnemies(PlayerData player)
    {
        foreach (Transform t in new List<Transform>(EnemyBornManager.Instance.GetActiveEnemys()))
        {
            DamageInfo boom = new DamageInfo(player, DamageInfo.DamageType.PlayerExplosion, t, 10000);
            boom.Hit = new Hit(t.GetComponent<Collider>(), t.position);
            vp_TargetEvent<DamageInfo>.Send(t.gameObject, EventName.DAMAGE, boom);
        }
        Run(3f);
    }

    [Fact]
    public void FirstLevelFromTheMapSpawnsTableEnemiesInWavesAndKillingAllWins()
    {
        int gold = PlayerDataManager.GetInstance().GoldMoney;
        PlayerData player = StartFirstLevel().GetComponent<PlayerData>();
        Assert.Equal(1, (int)GlobalLevelData.Instance.levelNum);

        // wave 1: two rifle men (enemy 1001) with the table's stats, weapon and behaviour tree
        List<Transform> wave = EnemyBornManager.Instance.GetActiveEnemys();
        Assert.Equal(2, wave.Count);
        EnemyModel first = wave[0].GetComponent<EnemyModel>();
        Assert.Equal(100f, (float)first.Enemy_CurrentHp);
        Assert.Equal(1, first.enemy_type);
        Assert.Equal(1104, first.WeaponData.wpn_ID);
        Assert.NotNull(first.BehaviorTree.ExternalBehavior);

        KillActiveEnemies(player);
        EnemyModel rpg = EnemyBornManager.Instance.GetActiveEnemys()[0].GetComponent<EnemyModel>();
        Assert.Equal(6, rpg.enemy_type);
        Assert.Equal(120f, (float)rpg.Enemy_CurrentHp);

        KillActiveEnemies(player);
        Run(2f);
        Transform board = EnemyBornManager.Instance.m_sceneUI.transform.Find("Canvas/resultSucess/resultSucessImage");
        Assert.True(board.gameObject.activeSelf);
        Assert.Equal(2, (int)SaveManager.Instance.loadLevelStatusForLevel(1));
        Assert.Equal(1, (int)SaveManager.Instance.loadLevelStatusForLevel(2));
        Assert.Equal(1, SaveManager.Instance.loadLevelStarForLevel(1));
        Run(5f);
        // the level's 110 coins at the drop rate of the day (an activity may raise it)
        Assert.Equal(gold + (int)GlobalData.GetDropCount(110), PlayerDataManager.GetInstance().GoldMoney);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void PlayersDeathOffersAPaidReviveAndDecliningItLosesTheLevel()
    {
        GameObject player = StartFirstLevel();
        EnemyModel shooter = EnemyBornManager.Instance.GetActiveEnemys()[0].GetComponent<EnemyModel>();
        DamageInfo shot = new DamageInfo(shooter, DamageInfo.DamageType.EnemyBullet, shooter.transform, 100000);
        shot.Hit = new Hit(player.GetComponent<Collider>(), player.transform.position);
        vp_TargetEvent<DamageInfo>.Send(player, EventName.DAMAGE, shot);
        Assert.Equal(0, player.GetComponent<PlayerData>().Hero_CurHP);
        Run(0.2f);
        ReBornManager reborn = UnityEngine.Object.FindObjectOfType<ReBornManager>();
        Assert.NotNull(reborn);
        Assert.Equal(0f, Time.timeScale);

        // the billing stand-in answers unpaid: no revive, the countdown waits for the purchase
        reborn.ClickButton(33);
        Run(1f);
        Assert.True(reborn.m_isBuyIng);
        Assert.Equal(0, player.GetComponent<PlayerData>().Hero_CurHP);

        int fails = SaveManager.loadFailNum();
        reborn.ClickButton(0);
        Run(0.2f);
        Assert.True(reborn == null);
        Assert.True(PlayerDataManager.GetInstance().m_IsGameOver);
        Assert.Equal(fails + 1, (int)SaveManager.loadFailNum());
        Assert.Empty(StandIn.Engine.Errors);
    }

    // An enemy model built part by part: head (HitPoint), body (BodyPoint) and an arm, with table stats.
    static EnemyModel Enemy(string enemyId, Type damage)
    {
        GameObject go = new GameObject("enemy");
        go.AddComponent<Animator>();
        go.AddComponent<NavMeshAgent>();
        EnemyModel model = go.AddComponent<EnemyModel>();
        go.AddComponent(damage);
        Body("head", Layers.Enemy, Vector3.zero).AddComponent<HitPoint>().transform.SetParent(go.transform);
        Body("body", Layers.Enemy, Vector3.zero).AddComponent<BodyPoint>().transform.SetParent(go.transform);
        Body("arm", Layers.Enemy, Vector3.zero).transform.SetParent(go.transform);
        model.SetData(enemyId);
        // a battle's enemies take their trees from the cache, which lays the shared destination list they free on death
        _ = AIBehaviorTreeCache.Instance;
        model.Loaded = true;
        StandIn.Engine.Tick(0.1f);
        return model;
    }

    static float Hit(EnemyModel model, string part, DamageInfo.DamageType type, object source, float damage)
    {
        float before = model.Enemy_CurrentHp;
        DamageInfo d = new DamageInfo(source, type, null, damage);
        d.Hit = new Hit(model.transform.Find(part).GetComponent<Collider>(), Vector3.zero);
        vp_TargetEvent<DamageInfo>.Send(model.gameObject, EventName.DAMAGE, d);
        return before - model.Enemy_CurrentHp;
    }

    [Fact]
    public void EnemyDamageTakesPartDefenceDoublesOnTheHeadAndKillsOnce()
    {
        PlayerData player = new GameObject("player").AddComponent<PlayerData>();
        EnemyModel enemy = Enemy("1001", typeof(DamageHandler));
        int deaths = 0;
        vp_GlobalCallback<EnemyModel> dead = e => deaths++;
        vp_GlobalEvent<EnemyModel>.Register(EventName.ENEMYDEAD, dead);

        // defence 5 times row 1's factors (head 2, body 1, limbs 0.8); head shots double; bullets add 0..2
        Assert.InRange(Hit(enemy, "head", DamageInfo.DamageType.PlayerBullet, player, 20), 20f, 22f);
        Assert.InRange(Hit(enemy, "body", DamageInfo.DamageType.PlayerBullet, player, 20), 15f, 17f);
        Assert.InRange(Hit(enemy, "arm", DamageInfo.DamageType.PlayerBullet, player, 20), 16f, 18f);

        Hit(enemy, "body", DamageInfo.DamageType.PlayerExplosion, player, 500);
        Assert.Equal(0f, (float)enemy.Enemy_CurrentHp);
        Assert.Equal(0f, Hit(enemy, "body", DamageInfo.DamageType.PlayerExplosion, player, 500));
        Assert.Equal(1, deaths);
        vp_GlobalEvent<EnemyModel>.Unregister(EventName.ENEMYDEAD, dead);
    }

    [Fact]
    public void PlayerShieldSoaksFirstPartnersIgnoreTheirTeamAndDecalsAreCapped()
    {
        GameObject go = new GameObject("player");
        go.layer = Layers.Police;
        go.AddComponent<SphereCollider>();
        PlayerData data = go.AddComponent<PlayerData>();
        go.AddComponent<PlayerDamage>();
        StandIn.Engine.Tick(0.1f);
        EnemyModel shooter = Enemy("1001", typeof(DamageHandler));
        float limbDef = data.HeroData1.hero_cur_def_limbs * data.HeroData1.hero_total_def;
        int hp = data.Hero_CurHP;
        data.hero_CurShield = 30;
        DamageInfo boom = new DamageInfo(shooter, DamageInfo.DamageType.EnemyExplosion, null, 50 + limbDef);
        boom.Hit = new Hit(go.GetComponent<Collider>(), Vector3.zero);
        vp_TargetEvent<DamageInfo>.Send(go, EventName.DAMAGE, boom);
        Assert.Equal(0, data.hero_CurShield);
        Assert.Equal(hp - 20, data.Hero_CurHP);
        DamageInfo own = new DamageInfo(data, DamageInfo.DamageType.PlayerBullet, null, 1000);
        own.Hit = boom.Hit;
        vp_TargetEvent<DamageInfo>.Send(go, EventName.DAMAGE, own);
        Assert.Equal(hp - 20, data.Hero_CurHP);

        // a partner: its defence (table 5) off enemy damage, nothing from the player's side
        EnemyModel partner = Enemy("1001", typeof(PartnerDamage));
        Assert.Equal(0f, Hit(partner, "body", DamageInfo.DamageType.PlayerBullet, data, 30));
        Assert.Equal(25f, Hit(partner, "body", DamageInfo.DamageType.EnemyExplosion, shooter, 30));

        List<GameObject> decals = new List<GameObject>();
        for (int i = 0; i < 6; i++)
        {
            decals.Add(new GameObject("decal" + i));
            DecalManager.Instance.Add(decals[i]);
        }
        StandIn.Engine.Tick(0.1f);
        Assert.True(decals[0] == null);
        Assert.True(decals[1] != null && decals[5] != null);
        DecalManager.Instance.Clear();
    }

    [Fact]
    public void BattleHudLocksTutorialButtonsCountsDownAndRestartReloadsTheLevel()
    {
        StartFirstLevel();
        Transform joy = BattleUIManager.Instance.JoyRoot;
        // level 1 not cleared yet: fire is locked; adventure shows the gold panel and hides the PVP heal
        Assert.False(joy.Find("fireButton").GetComponent<Button>().interactable);
        Assert.NotNull(joy.GetComponentInChildren<GoldUITopManager>());
        Assert.False(joy.Find("itemManager/item_5").gameObject.activeSelf);

        // the scene UI's countdown (CountDownManager beside the joystick)
        int ends = 0;
        vp_GlobalCallback end = () => ends++;
        vp_GlobalEvent.Register(EventName.COUNTDOWNEND, end);
        vp_GlobalEvent<float, bool, string>.Send(EventName.COUNTDOWNSTR, 3f, true, "go");
        Assert.False(joy.gameObject.activeSelf);
        Run(2f);
        Assert.Equal(0, ends);
        Run(2f);
        Assert.Equal(1, ends);
        Assert.True(joy.gameObject.activeSelf);
        vp_GlobalEvent.Unregister(EventName.COUNTDOWNEND, end);

        // restart from the pause menu: the level loads again and time runs
        GameStatistics.addCrateCount(2);
        PauseGameManager.Instance().PauseGame();
        StandIn.Engine.Placeholder("pausePanel", typeof(RsetScene)).GetComponent<RsetScene>().ReSetScene();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, GameStatistics.GetCrateCount());
        Run(3f);
        Assert.Equal("PlayScene_1", Application.loadedLevelName);
        Assert.True(BattleUIManager.Instance.JoyRoot != joy);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void PauseNestsStatisticsRoundTripAndPanelsShowWhatTheyAreSent()
    {
        PauseGameManager.Instance().PauseGame();
        PauseGameManager.Instance().PauseGame();
        PauseGameManager.Instance().ResumeGame();
        Assert.Equal(0f, Time.timeScale);
        PauseGameManager.Instance().ResumeGame();
        PauseGameManager.Instance().ResumeGame();
        Assert.Equal(1f, Time.timeScale);
        PauseGameManager.Instance().PauseGame();
        Assert.Equal(0f, Time.timeScale);
        PauseGameManager.Instance().ResumeGame();

        GameStatistics.ResetData();
        GameStatistics.SetKillAllEnemy();
        GameStatistics.setMaxCommboCount(7);
        GameStatistics.addCrateCount(3);
        GameStatistics.SaveLevelData(4);
        GameStatistics.ResetData();
        Assert.False(GameStatistics.LoadLevelData(5));
        Assert.True(GameStatistics.LoadLevelData(4));
        Assert.True(GameStatistics.GetKillAllEnemy());
        Assert.Equal(7, GameStatistics.GettMaxCommboCount());
        Assert.Equal(3, GameStatistics.GetCrateCount());
        Assert.Equal("消灭所有敌人", MissionInfo.GetMissionInfo(1, 1));
        Assert.Equal("连续消灭61个敌人", MissionInfo.GetMissionInfo(1, 2));
        Assert.Equal(0f, MissionInfo.GetMissonAward(1, 3));
        GameStatistics.ResetData();

        GameObject button = StandIn.Engine.Placeholder("button", typeof(ButtonHighlight));
        vp_TargetEvent<bool>.Send(button.transform, EventName.SHOW_BUTTON_HIGHLIGHT, true);
        Assert.True(button.transform.Find("HighLight").gameObject.activeSelf);
        button.SetActive(false);
        vp_TargetEvent<bool>.Send(button.transform, EventName.SHOW_BUTTON_HIGHLIGHT, false, vp_TargetEventOptions.DontRequireReceiver);
        Assert.True(button.transform.Find("HighLight").gameObject.activeSelf);

        // the level-up pop-up compares the level shown last with the current one
        PopUiManager.GetInstance().m_exeLv = 1;
        PlayerDataManager.GetInstance().P_playerData.m_level = 2;
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_LevelUp, false);
        StandIn.Engine.Tick(0.1f);
        PlayLvUp up = UnityEngine.Object.FindObjectOfType<PlayLvUp>();
        Assert.Equal("1", up.transform.Find("lvUpBg/lvUpMatel/bmBeforeLvup").GetComponent<Text>().text);
        Assert.Equal("2", up.transform.Find("lvUpBg/lvUpMatel/bmAfterLvup").GetComponent<Text>().text);
        Assert.Equal(((int)PlayerDataManager.GetInstance().GetHeroDataByLevel(2).hero_total_HP).ToString(),
            up.transform.Find("lvUpBg/lvUpInfoBg/hpafterText").GetComponent<Text>().text);
        Assert.Equal(2, PopUiManager.GetInstance().m_exeLv);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void RoleEffectsFollowTheirEventsAndAPointKeepsOneAttachedPrefab()
    {
        GameObject player = new GameObject("player");
        PlayerData data = player.AddComponent<PlayerData>();
        data.HitPoint = new GameObject("head").AddComponent<HitPoint>();
        GameObject roleGo = new GameObject("role");
        roleGo.SetActive(false);
        EffectOnRole role = roleGo.AddComponent<EffectOnRole>();
        role.m_EffectPrefeb = new GameObject("ef_weapon");
        role.m_curEffctType = GameDefine.E_EffectType.E_ChangeWeapon;
        CurePolice cure = roleGo.AddComponent<CurePolice>();
        cure.m_curePrefeb = new GameObject("ef_cure");
        roleGo.SetActive(true);
        StandIn.Engine.Tick(0.1f);
        Transform effect = roleGo.transform.GetChild(0);
        Assert.False(effect.gameObject.activeSelf);
        vp_GlobalEvent<GameDefine.E_EffectType>.Send(EventName.ROLEEFFECT, GameDefine.E_EffectType.E_ChangeWeapon);
        Assert.True(effect.gameObject.activeSelf);
        vp_GlobalEvent<GameDefine.E_EffectType>.Send(EventName.ROLEEFFECTCLOSE, GameDefine.E_EffectType.E_ChangeWeapon);
        Assert.False(effect.gameObject.activeSelf);
        Transform cured = roleGo.transform.GetChild(1);
        vp_GlobalEvent.Send(EventName.SKILLADDHPEFFECT);
        Assert.True(cured.gameObject.activeSelf);

        CustomPoint point = new GameObject("point").AddComponent<CustomPoint>();
        GameObject a = new GameObject("a");
        GameObject first = point.Attach(a);
        Assert.Same(first, point.Attach(a));
        GameObject second = point.Attach(new GameObject("b"));
        StandIn.Engine.Tick(0.1f);
        Assert.True(first == null);
        Assert.Same(point.transform, second.transform.parent);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void EndlessBoardAddsTheRoundsKillsToTheTotalsAndEnablesItsButtons()
    {
        GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_Infinite);
        GameStatistics.ResetData();
        new GameObject("player").AddComponent<PlayerData>();
        // an endless battle's score keeper (EnemyBornManager adds it in endless mode)
        new GameObject("EnemyBornManager").AddComponent<EndlessCalculation>();
        GameStatistics.addKillEnemyCount(4);
        int kills = PlayerDataManager.GetInstance().P_gameData.m_KillNum;
        int gold = PlayerDataManager.GetInstance().GoldMoney;
        GameObject board = StandIn.Engine.Placeholder("resultSucessImage2", typeof(SucessBoardManager2));
        StandIn.Engine.Tick(0.1f);
        Assert.Equal(kills + 4, (int)PlayerDataManager.GetInstance().P_gameData.m_KillNum);
        string coin = board.transform.Find("passImg/goldImg/coin_value").GetComponent<Text>().text;
        Assert.Equal(((int)GlobalLevelData.Instance.GetEndlessCoin()).ToString(), coin);
        Run(2f);
        Assert.Equal(gold + int.Parse(coin), PlayerDataManager.GetInstance().GoldMoney);
        GameStatistics.ResetData();
        GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_Adventure);
        Assert.Empty(StandIn.Engine.Errors);
    }

    static GameObject Body(string name, int layer, Vector3 pos)
    {
        GameObject go = new GameObject(name);
        go.layer = layer;
        go.transform.position = pos;
        go.AddComponent<SphereCollider>();
        return go;
    }

    [Fact]
    public void HeadShotDoublesDamageBodyDoesNotExplosionIsKindThree()
    {
        GameObject head = Body("head", Layers.Enemy, Vector3.zero);
        head.AddComponent<HitPoint>();
        GameObject chest = Body("chest", Layers.Enemy, Vector3.zero);
        chest.AddComponent<BodyPoint>();

        DamageInfo shot = new DamageInfo(null, DamageInfo.DamageType.PlayerBullet, head.transform, 40);
        shot.Hit = new Hit(head.GetComponent<Collider>(), Vector3.zero);
        BattleUtil.AttackStu stu = new BattleUtil.AttackStu();
        BattleUtil.Instance.GetAttackStu(shot, stu);
        Assert.Equal(40f, stu.attack);
        Assert.Equal(2, stu.Iscrit);
        Assert.Equal(BattleUtil.HEAD_CRIT_DAMAGE, stu.critDamage);

        shot.Hit = new Hit(chest.GetComponent<Collider>(), Vector3.zero);
        BattleUtil.Instance.GetAttackStu(shot, stu);
        Assert.Equal(1, stu.Iscrit);
        Assert.Equal(1f, stu.critDamage);

        DamageInfo boom = new DamageInfo(null, DamageInfo.DamageType.PlayerExplosion, head.transform, 40);
        boom.Hit = shot.Hit;
        BattleUtil.Instance.GetAttackStu(boom, stu);
        Assert.Equal(3, stu.Iscrit);
    }

    [Fact]
    public void AreaDamageHitsEachRoleInRangeOnceWithTheBaseDamage()
    {
        // one enemy with two colliders near the blast, one far away, one player-layer body near
        GameObject enemy = new GameObject("enemy");
        GameObject arm = Body("arm", Layers.Enemy, new Vector3(1, 0, 0));
        GameObject leg = Body("leg", Layers.Enemy, new Vector3(0, 0, 1));
        ColliderCache.Instance.Add(arm, enemy);
        ColliderCache.Instance.Add(leg, enemy);
        GameObject far = Body("far", Layers.Enemy, new Vector3(20, 0, 0));
        Body("police", Layers.Police, Vector3.zero);

        List<float> received = new List<float>();
        vp_TargetEvent<DamageInfo>.Register(enemy, EventName.DAMAGE, d => { received.Add(d.DamageF); d.DamageF = 1; });
        vp_TargetEvent<DamageInfo>.Register(far, EventName.DAMAGE, d => received.Add(-1));

        GameObject bomb = new GameObject("bomb");
        DamageInfo damage = new DamageInfo(null, DamageInfo.DamageType.PlayerExplosion, bomb.transform, 30);
        BattleUtil.AttackMulti(damage, 3f, 1 << Layers.Enemy);

        Assert.Equal(new List<float> { 30f }, received);
        Assert.NotNull(damage.Hit);
    }

    // PlayEffectView is internal to the game: reached by name
    static GameObject PlayEffect(string id, Transform parent)
    {
        var play = Type.GetType("PlayEffectView, Assembly-CSharp").GetMethod("Play",
            new[] { typeof(string), typeof(float), typeof(Vector3), typeof(Quaternion), typeof(Transform) });
        return (GameObject)play.Invoke(null, new object[] { id, 1f, Vector3.one, Quaternion.identity, parent });
    }

    [Fact]
    public void EffectByIdFromTheSheetAndUnknownIdSpawnsNothing()
    {
        Assert.True(EnemyEffectSheet.EffectSheet.ContainsKey("warn"));
        GameObject parent = new GameObject("parent");
        Assert.Null(PlayEffect("no_such_effect", parent.transform));
        Assert.Equal(0, parent.transform.childCount);
        GameObject warn = PlayEffect("warn", parent.transform);
        Assert.NotNull(warn);
        Assert.Same(parent.transform, warn.transform.parent);
    }

    [Fact]
    public void PveChallengesRefillDailyAndRunOut()
    {
        PveManager pve = PveManager.Instance;
        SaveManager.Instance.SetPVEIssueNumTime(DateTime.Now.AddDays(-1));
        Assert.Equal(PveManager.DAILY_CHALLENGES, pve.GetCurNumberChallenges());
        for (int i = 0; i < PveManager.DAILY_CHALLENGES; i++)
        {
            Assert.True(pve.SetCurNumberChallenges());
        }
        Assert.False(pve.SetCurNumberChallenges());
        Assert.Equal(0, pve.GetCurNumberChallenges());
    }

    [Fact]
    public void EnemyTreeHasTheVariablesItsTasksUseAndTheSharedDestinationList()
    {
        GameObject go = new GameObject("hostage");
        BehaviorTree tree = go.AddComponent<BehaviorTree>();
        tree.ExternalBehavior = AIBehaviorTreeCache.Instance.Get((int)EnemyModel.E_ENEMY_TYPE.PEOPLE);
        Assert.NotNull(tree.RootTask);
        Assert.IsType<SharedVec3List>(tree.GetVariable("m_allTarget"));
        Assert.IsType<SharedDicVec3>(tree.GetVariable("m_allTargetDic"));
        tree.SetVariableValue("m_aiState", (int)AI_STATE.AI_ChaseTarget);
        Assert.Equal(2, ((SharedInt)tree.GetVariable("m_aiState")).Value);
        Assert.NotNull(GlobalVariables.Instance.GetVariable("m_allNextTarget") as SharedVec3List);
        Assert.Same(AIBehaviorTreeCache.Instance.Get(8), AIBehaviorTreeCache.Instance.Get(8));
    }

    [Fact]
    public void CoversSortByTagAndSubPointsSitBehindTheCover()
    {
        GameObject a = new GameObject("a");
        SceneCover ca = a.AddComponent<SceneCover>();
        ca.m_tag = 2;
        GameObject b = new GameObject("b");
        SceneCover cb = b.AddComponent<SceneCover>();
        cb.m_tag = 1;
        SceneCover[] covers = { ca, cb };
        Array.Sort(covers);
        Assert.Same(cb, covers[0]);

        a.transform.localScale = new Vector3(1, 1, 4);
        Vector3 center = ca.CenterSubPoint.pos;
        Assert.Equal(3f, center.z, 3);
        Assert.Equal(-1f, ca.LeftSubPoint.pos.x, 3);
        Assert.Equal(1f, ca.RightSubPoint.pos.x, 3);
        Assert.True(ca.CenterSubPoint.isAvailable);
    }

    [Fact]
    public void PassIsTheCompletionValueOfLevelRecord()
    {
        Assert.Equal(2, (int)LevelState.PASS);
    }
}
