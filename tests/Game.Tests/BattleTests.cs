using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Battle: a level from the menu to its result (walk, gun, waves, last bullet, revive, fail board, energy), damage
// rules, area damage, effects, the HUD, the result boards, the PVE challenge count, the enemy trees, covers.
public class BattleTests : GameTest
{
    public BattleTests()
    {
        InitData();
        GlobalLevelData.Instance.m_curScene = "MenuScene";
        StandIn.Engine.SceneTable = Host.Scenes.Build;
    }

    // The host's start: the title, its start button, loading, the menu (the level states given are saved first).
    internal static void ToMenu(int cleared)
    {
        TitleMain.m_isInit = true;
        TitleMain.isOnClickLogin = false;
        EndProcess();
        Application.LoadLevel("TitleScene");
        Run(6.5f);
        for (int i = 0; i <= cleared; i++)
        {
            SaveManager.Instance.ModeGroup[1].LevelStates[i] = i < cleared ? 2 : 1;
        }
        TitleMain.Instance.transform.Find("TitleCanvas/MainPanel/startGame").GetComponent<EnterGame>().OnPointerClick(null);
        Until(() => Application.loadedLevelName == "MenuScene");
        Run(0.5f);
    }

    // From the menu: story mode, the level on the map, start, then start with the chosen items.
    internal static void EnterLevel(int level)
    {
        Click(GameObject.Find("MainCanvas").transform, "SelectMode/Mode/SceneButton");
        Run(0.5f);
        Transform map = MainFunc.m_adventureMenu.transform;
        Click(map, "Map/map2/level/level_" + level);
        Click(map, "AdventureInfo/battleStart");
        Click(map, "AdventureInfo/itemBattleButton");
        Run(3f);
    }

    // From the host's start through the menu and the level map into level 1.
    internal static void EnterFirstLevel()
    {
        ToMenu(0);
        EnterLevel(1);
        Assert.Equal("PlayScene_1", Application.loadedLevelName);
    }

    // Runs 0.1 s frames until done() holds, for at most this many seconds of game time.
    static void RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += 0.1f)
        {
            StandIn.Engine.Tick(0.1f);
        }
        Assert.True(done(), string.Join("\n", StandIn.Engine.Errors));
    }

    static Transform SceneUI(string path)
    {
        return EnemyBornManager.Instance.m_sceneUI.transform.Find("Canvas/" + path);
    }

    // The player drags the view onto each enemy in turn while he holds the fire button, until the level is won.
    internal static void FightUntilWon()
    {
        FightUntil(() => SceneUI("resultSucess/resultSucessImage").gameObject.activeSelf);
    }

    // The player drags the view onto the first enemy in turn while he holds the fire button (when fire), until done.
    internal static void FightUntil(Func<bool> done, bool fire = true)
    {
        Transform joy = BattleUIManager.Instance.JoyRoot;
        IDragHandler stick = joy.GetComponent<Joystick>();
        if (fire) ((IPointerDownHandler)joy.Find("fireButton").GetComponent<FireButtonPress>()).OnPointerDown(new PointerEventData(null));
        for (int i = 0; i < 600 && !done(); i++)
        {
            List<Transform> enemies = EnemyBornManager.Instance.GetActiveEnemys();
            if (enemies.Count > 0)
            {
                Transform eye = Camera.main.transform;
                Vector3 to = enemies[0].position - eye.position;
                PointerEventData drag = new PointerEventData(null);
                drag.delta = new Vector2(Mathf.DeltaAngle(eye.eulerAngles.y, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg) / 200f * Screen.width, 0);
                stick.OnDrag(drag);
            }
            Run(0.5f);
        }
        ((IPointerUpHandler)joy.Find("fireButton").GetComponent<FireButtonPress>()).OnPointerUp(new PointerEventData(null));
        Assert.True(done(), string.Join("\n", StandIn.Engine.Errors));
    }

    [Fact]
    public void FirstLevelWalksToCoverHoldingFireKillsBothWavesAndTheWinBoardReturnsToTheMenu()
    {
        EnterFirstLevel();
        int gold = Player.GoldMoney;
        Assert.Equal(25, EnergyMgr.Instance.getCurrentEnergy());
        Assert.Equal(1, (int)GlobalLevelData.Instance.levelNum);

        // after the intro the player walks to his first cover; his arrival starts wave 1: two rifle men (enemy 1001)
        GameObject player = GameObject.Find("Player");
        RunUntil(() => EnemyBornManager.Instance.GetActiveEnemys().Count == 2, 20f);
        Assert.Equal(CoversManager.Instance.getItemByIndex(0).targetPosition, player.transform.position);
        EnemyModel first = EnemyBornManager.Instance.GetActiveEnemys()[0].GetComponent<EnemyModel>();
        Assert.Equal(100f, (float)first.Enemy_CurrentHp);
        Assert.Equal(1, first.enemy_type);
        Assert.Equal(1104, first.WeaponData.wpn_ID);
        Assert.NotNull(first.BehaviorTree.ExternalBehavior);
        Assert.Equal("30", BattleUIManager.Instance.JoyRoot.Find("wp_change/wp_change_button").GetComponentInChildren<Text>().text);

        // wave 2 is the rocket man (enemy 1002); he stands over 10 m away, so his death waits for the last bullet
        int deaths = 0;
        vp_GlobalCallback<EnemyModel> dead = e => deaths += e.enemy_type == 6 ? 1 : 0;
        vp_GlobalEvent<EnemyModel>.Register(EventName.ENEMYDEAD, dead);
        FightUntilWon();
        vp_GlobalEvent<EnemyModel>.Unregister(EventName.ENEMYDEAD, dead);
        Run(5f);
        Assert.Equal(1, deaths);
        Assert.Equal(2, (int)SaveManager.Instance.loadLevelStatusForLevel(1));
        Assert.Equal(1, (int)SaveManager.Instance.loadLevelStatusForLevel(2));

        Click(SceneUI("resultSucess/resultSucessImage"), "exitButtonFirst");
        Until(() => Application.loadedLevelName == "MenuScene");
        // the level's 110 coins at the drop rate of the day (an activity may raise it)
        Assert.Equal(gold + (int)GlobalData.GetDropCount(110), Player.GoldMoney);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void DirectionButtonsWalkThePlayerFromCoverToCoverAndHePicksUpWhatLiesOnHisWay()
    {
        ToMenu(5);
        // a seasoned player: hero level 10 (1500 HP)
        Player.P_playerData.m_level = 10;
        Player.RefreshHeroData();
        EnterLevel(6);
        GameObject player = GameObject.Find("Player");
        // level 6 lays a pickup between two neighbouring covers 10 to 20 s after the start; he shoots one of the two
        // rifle men and waits, so that the level goes on
        FightUntil(() => SingletonCS<SceneItemManager>.Instance.CurrentItem != null || EnemyBornManager.Instance.GetActiveEnemys().Count == 1);
        RunUntil(() => SingletonCS<SceneItemManager>.Instance.CurrentItem != null, 20f);
        Assert.Equal(CoversManager.Instance.getItemByIndex(0).targetPosition, player.transform.position);
        IPointerClickHandler right = BattleUIManager.Instance.JoyRoot.Find("rightDirection").GetComponent<RightDirectionButtonPress>();
        for (int cover = 1; cover <= 2; cover++)
        {
            right.OnPointerClick(new PointerEventData(null));
            Run(1.5f);
            Assert.Equal(CoversManager.Instance.getItemByIndex(cover).targetPosition, player.transform.position);
        }
        Assert.Null(SingletonCS<SceneItemManager>.Instance.CurrentItem);
        Assert.Single(DropItemDataManger.Instance.GetItems());
        Assert.Empty(StandIn.Engine.Errors);
    }

    // Into level 2 with this much energy; the enemies shoot the player until the revive offer shows.
    static GameObject LoseSecondLevel(int energy)
    {
        PlayerPrefs.SetInt("Energy", energy);
        PlayerPrefs.SetString("EnergyTime", DateTime.Now.Ticks.ToString());
        ToMenu(1);
        EnterLevel(2);
        Assert.Equal("PlayScene_1", Application.loadedLevelName);
        Assert.Equal(energy - 5, EnergyMgr.Instance.getCurrentEnergy());
        GameObject player = GameObject.Find("Player");
        Text hp = BattleUIManager.Instance.JoyRoot.Find("bloodBar/hpText").GetComponent<Text>();
        RunUntil(() => player.GetComponent<PlayerData>().Hero_CurHP < 600, 100f);
        Assert.Equal(player.GetComponent<PlayerData>().Hero_CurHP + "/600", hp.text);
        RunUntil(() => UnityEngine.Object.FindObjectOfType<ReBornManager>() != null, 600f);
        Assert.Equal("0/600", hp.text);
        Assert.Equal(0f, Time.timeScale);
        return player;
    }

    [Fact]
    public void LostLevelOffersAReviveThatOnlyAPaidAnswerGrantsAndDecliningTheNextShowsTheFailBoard()
    {
        GameObject player = LoseSecondLevel(8);
        ReBornManager reborn = UnityEngine.Object.FindObjectOfType<ReBornManager>();
        // the billing stand-in answers unpaid: no revive, the countdown goes on and the buy button works again
        Click(reborn.transform, "PanelBg/ImageBg/ButtonFirstReborn");
        Run(1f);
        Assert.False(reborn.m_isBuyIng);
        Assert.True(reborn.transform.Find("PanelBg/ImageBg/ButtonFirstReborn").GetComponent<Button>().enabled);
        Assert.Equal(0, player.GetComponent<PlayerData>().Hero_CurHP);

        // paid, the first (0.1 yuan) revive: back at full HP with two cure bags more; the next offer is the 2 yuan one
        int cures = ItemManager.instance.getItemNumById(403);
        PaySdk.Paid = true;
        Click(reborn.transform, "PanelBg/ImageBg/ButtonFirstReborn");
        Run(0.5f);
        PaySdk.Paid = false;
        Assert.True(reborn == null);
        Assert.Equal(600, player.GetComponent<PlayerData>().Hero_CurHP);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(cures + 2, ItemManager.instance.getItemNumById(403));
        RunUntil(() => (reborn = UnityEngine.Object.FindObjectOfType<ReBornManager>()) != null, 600f);
        Assert.False(reborn.transform.Find("PanelBg/ImageBg/ButtonFirstReborn").gameObject.activeSelf);
        Assert.True(reborn.transform.Find("PanelBg/ImageBg/ButtonReborn").gameObject.activeSelf);

        int fails = SaveManager.loadFailNum();
        Click(reborn.transform, "PanelBg/ImageBg/ButtonEnd");
        Run(0.2f);
        Assert.True(reborn == null);
        Transform board = SceneUI("resultFail/resultFailImage");
        Assert.True(board.gameObject.activeSelf);
        Assert.Equal("-5", board.Find("Energy/Text").GetComponent<Text>().text);
        Assert.Equal(fails + 1, (int)SaveManager.loadFailNum());

        // 3 energy left: restarting is refused, leaving is not, and the map refuses level 2 too
        Click(board, "restartButton");
        Run(0.5f);
        Assert.True(Shown("体力不足"));
        Assert.Equal(3, EnergyMgr.Instance.getCurrentEnergy());
        Click(board, "exitButton");
        Until(() => Application.loadedLevelName == "MenuScene");
        Assert.Equal(1f, Time.timeScale);
        EnterLevel(2);
        Assert.Equal("MenuScene", Application.loadedLevelName);
        Assert.Equal(3, EnergyMgr.Instance.getCurrentEnergy());
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void WhenTheReviveCountdownEndsTheFailBoardRestartsTheLevelForItsEnergy()
    {
        LoseSecondLevel(30);
        Transform joy = BattleUIManager.Instance.JoyRoot;
        Run(10f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<ReBornManager>());
        Transform board = SceneUI("resultFail/resultFailImage");
        Assert.True(board.gameObject.activeSelf);
        Click(board, "restartButton");
        Assert.Equal(20, EnergyMgr.Instance.getCurrentEnergy());
        Assert.Equal(1f, Time.timeScale);
        Run(3f);
        Assert.Equal("PlayScene_1", Application.loadedLevelName);
        Assert.Equal(2, (int)GlobalLevelData.Instance.levelNum);
        Assert.True(BattleUIManager.Instance.JoyRoot != joy);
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
