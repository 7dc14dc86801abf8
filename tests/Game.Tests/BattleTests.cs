using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Battle: a level from the menu to its result (walk, gun, waves, last bullet, revive, fail board, energy), the damage
// rules of the shots by part, pause nesting, statistics, the level-up pop-up, the PVE challenge count.
public class BattleTests : GameTest
{
    public BattleTests()
    {
        InitData();
        StandIn.Engine.SceneTable = Host.Scenes.Build;
    }

    // The host's start: the title, its start button, loading, the menu (the level states given are saved first).
    internal static void ToMenu(int cleared)
    {
        SavedLevels(cleared);
        TitleMain.m_isInit = true;
        TitleMain.isOnClickLogin = false;
        EndProcess();
        StandIn.Engine.SceneTable = Host.Scenes.Build;
        Application.LoadLevel("TitleScene");
        Run(0.1f);
        TapStart();
    }

    // From the menu: story mode, the level on the map, start, then start with the chosen items.
    internal static void EnterLevel(int level)
    {
        Click(GameObject.Find("MainCanvas").transform, "SelectMode/Mode/SceneButton");
        FromMap(level);
    }

    // The level on the map (open from the menu, or back from a level), start, then start with the chosen items.
    static void FromMap(int level)
    {
        Run(1f);    // the guide shields taps while the map comes in
        Transform map = MainFunc.m_adventureMenu.transform;
        Click(map, "Map/map2/level/level_" + ((level - 1) % 5 + 1));   // the map opens on the level's chapter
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

    // The player drags the view onto the first enemy in turn while he holds the fire button (when fire, once it shows),
    // until done.
    internal static void FightUntil(Func<bool> done, bool fire = true)
    {
        Transform joy = BattleUIManager.Instance.JoyRoot;
        Joystick stick = joy.GetComponent<Joystick>();
        FireButtonPress button = joy.Find("fireButton").GetComponent<FireButtonPress>();
        for (int i = 0; i < 600 && !done(); i++)
        {
            if (fire && button.isActiveAndEnabled)
            {
                Press(button, true);
                fire = false;
            }
            List<Transform> enemies = EnemyBornManager.Instance.GetActiveEnemys();
            if (enemies.Count > 0 && stick.isActiveAndEnabled)
            {
                Transform eye = Camera.main.transform;
                Vector3 to = enemies[0].position - eye.position;
                Drag(stick, new Vector2(Mathf.DeltaAngle(eye.eulerAngles.y, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg) / 200f * Screen.width, 0));
            }
            Run(0.5f);
        }
        if (button.isActiveAndEnabled) Press(button, false);   // (a hidden button's finger is gone with it)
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
        Assert.Equal((int)EnemyModel.E_ENEMY_TYPE.NORMAL, first.enemy_type);
        Assert.Equal((int)GameDefine.GunID.G_AK47, first.WeaponData.wpn_ID);
        Assert.NotNull(first.BehaviorTree.ExternalBehavior);
        Assert.Equal("30", BattleUIManager.Instance.JoyRoot.Find("wp_change/wp_change_button").GetComponentInChildren<Text>().text);

        // wave 2 is the rocket man (enemy 1002); he stands over 10 m away, so his death waits for the last bullet
        int deaths = 0;
        vp_GlobalCallback<EnemyModel> dead = e => deaths += e.enemy_type == (int)EnemyModel.E_ENEMY_TYPE.RPG ? 1 : 0;
        vp_GlobalEvent<EnemyModel>.Register(EventName.ENEMYDEAD, dead);
        FightUntilWon();
        vp_GlobalEvent<EnemyModel>.Unregister(EventName.ENEMYDEAD, dead);
        Run(5f);
        Assert.Equal(1, deaths);
        Assert.Equal(2, (int)SaveManager.Instance.loadLevelStatusForLevel(1));
        Assert.Equal(1, (int)SaveManager.Instance.loadLevelStatusForLevel(2));

        Click(SceneUI("resultSucess/resultSucessImage"), "exitButtonFirst");
        Until(() => Application.loadedLevelName == "MenuScene");
        // the level's 110 coins and the 40 its enemies dropped, at the drop rate of the day (an activity may raise it)
        Assert.Equal(gold + (int)GlobalData.GetDropCount(150), Player.GoldMoney);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void DirectionButtonsWalkThePlayerFromCoverToCoverAndHePicksUpWhatLiesOnHisWay()
    {
        // a seasoned player's save: hero level 10 (1500 HP)
        Player.P_playerData.m_level = 10;
        SaveManager.Instance.SavePlayerData(Player.P_playerData);
        SaveManager.Instance.SaveFirstGame(1);
        ToMenu(5);
        EnterLevel(6);
        GameObject player = GameObject.Find("Player");
        // level 6 lays a pickup between two neighbouring covers 10 to 20 s after the start; he shoots one of the two
        // rifle men and waits, so that the level goes on
        FightUntil(() => SingletonCS<SceneItemManager>.Instance.CurrentItem != null || EnemyBornManager.Instance.GetActiveEnemys().Count == 1);
        RunUntil(() => SingletonCS<SceneItemManager>.Instance.CurrentItem != null, 20f);
        Assert.Equal(CoversManager.Instance.getItemByIndex(0).targetPosition, player.transform.position);
        RightDirectionButtonPress right = BattleUIManager.Instance.JoyRoot.Find("rightDirection").GetComponent<RightDirectionButtonPress>();
        for (int cover = 1; cover <= 2; cover++)
        {
            Tap(right);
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
        int cures = ItemManager.instance.getItemNumById((int)GameDefine.itemIDs.E_Cure);
        int revived = -1;
        vp_GlobalCallback revive = () => revived = player.GetComponent<PlayerData>().Hero_CurHP;
        vp_GlobalEvent.Register(EventName.RESURGENCE, revive);
        PaySdk.Paid = true;
        Click(reborn.transform, "PanelBg/ImageBg/ButtonFirstReborn");
        Run(0.5f);
        PaySdk.Paid = false;
        vp_GlobalEvent.Unregister(EventName.RESURGENCE, revive);
        Assert.True(reborn == null);
        Assert.Equal(600, revived);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(cures + 2, ItemManager.instance.getItemNumById((int)GameDefine.itemIDs.E_Cure));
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

        // 3 energy left: restarting is refused, leaving is not, and the map it leaves to refuses level 2 too
        Click(board, "restartButton");
        Run(0.5f);
        Assert.True(Shown("体力不足"));
        Assert.Equal(3, EnergyMgr.Instance.getCurrentEnergy());
        Click(GameObject.Find("DialogBoard(Clone)").transform, "CurUi/PanelBg/shopSuccess/shopSure");
        Click(board, "exitButton");
        Until(() => Application.loadedLevelName == "MenuScene");
        Assert.Equal(1f, Time.timeScale);
        FromMap(2);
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

    // The menu's endless button opens the endless screen; its start leads into wave after wave, the kills scored, until
    // the player falls and ends; the endless board shows the score, keeps it as the best and leaves to the endless screen.
    [Fact]
    public void EndlessFromTheMenuScoresTheKillsUntilThePlayerFallsAndItsBoardShowsTheScoreAndLeaves()
    {
        PlayerPrefs.SetInt("UID", GameServer.Server.State.AddPlayer(GameServer.Server.State.NextUid++, "tester").uid);
        PlayerPrefs.SetString("NetName", "tester");
        ToMenu(20);
        Click(GameObject.Find("MainCanvas").transform, "SelectMode/Mode/InfiniteButton");
        Run(0.5f);
        Click(MainFunc.m_rankCanvas.transform, "StartGame");
        Until(() => Application.loadedLevelName == "PlayScene_Base");
        Assert.Equal(EN_MODETYPE.E_Infinite, GlobalLevelData.Instance.CurModeType);
        Run(3f);

        ReBornManager reborn = null;
        FightUntil(() => (reborn = UnityEngine.Object.FindObjectOfType<ReBornManager>()) != null);
        Assert.True((int)GlobalLevelData.Instance.GetScrollLevelCount() > 0);
        Click(reborn.transform, "PanelBg/ImageBg/ButtonEnd");
        Run(2f);
        Transform board = SceneUI("resultSucess/resultSucessImage2");
        Assert.True(board.gameObject.activeSelf);
        int score = EndlessCalculation.Instance.TotalScore;
        Assert.True(score > 0);
        Assert.Equal(score.ToString(), board.Find("endCounts/allCount").GetComponent<Text>().text);
        Assert.Equal(score, SaveManager.Instance.GetMaxScrollLevelScore("maxInfinite"));

        Click(board, "ok");
        Until(() => Application.loadedLevelName == "MenuScene");
        Run(0.5f);
        Assert.True(MainFunc.m_rankCanvas.activeSelf);
        Assert.Empty(StandIn.Engine.Errors);
    }

    // The player drags the view (the joystick turns the camera root) until the crosshair is on this point, while the
    // stick shows (a shot meanwhile may end the round).
    internal static void AimAt(Vector3 point)
    {
        Joystick stick = BattleUIManager.Instance.JoyRoot.GetComponent<Joystick>();
        for (int i = 0; i < 30 && stick.isActiveAndEnabled; i++)
        {
            Vector3 at = Camera.main.transform.forward, to = (point - Camera.main.transform.position).normalized;
            float yaw = Mathf.DeltaAngle(Mathf.Atan2(at.x, at.z) * Mathf.Rad2Deg, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg);
            float pitch = (float)(Math.Asin(to.y) - Math.Asin(at.y)) * Mathf.Rad2Deg;
            if (Mathf.Abs(yaw) < 0.1f && Mathf.Abs(pitch) < 0.1f) return;
            Drag(stick, new Vector2(yaw / 200f * Screen.width, pitch / 100f * Screen.height));
        }
    }

    // The player keeps the crosshair on this part and presses the fire button until the gun's next shot hurts its enemy,
    // then lets go: what the enemy lost.
    static float ShootAt(EnemyModel enemy, Transform part)
    {
        float hp = enemy.Enemy_CurrentHp;
        FireButtonPress fire = BattleUIManager.Instance.JoyRoot.Find("fireButton").GetComponent<FireButtonPress>();
        AimAt(part.position);
        Press(fire, true);
        for (int i = 0; i < 50 && enemy.Enemy_CurrentHp == hp; i++)
        {
            AimAt(part.position);
            StandIn.Engine.Tick(0.02f);
        }
        Press(fire, false);
        return hp - enemy.Enemy_CurrentHp;
    }

    [Fact]
    public void ShotsHurtPastTheDefenceOfThePartTheyHitAndDoubleOnTheHead()
    {
        // a returning player's save: hero level 10 (1500 HP), alive while the rifle men's bullets are counted
        Player.P_playerData.m_level = 10;
        SaveManager.Instance.SavePlayerData(Player.P_playerData);
        SaveManager.Instance.SaveFirstGame(1);
        EnterFirstLevel();
        GameObject player = GameObject.Find("Player");
        PlayerData data = player.GetComponent<PlayerData>();
        List<DamageInfo> taken = new List<DamageInfo>();
        vp_TargetEvent<DamageInfo>.Register(player, EventName.DAMAGE, taken.Add);
        RunUntil(() => EnemyBornManager.Instance.GetActiveEnemys().Count == 2, 20f);
        Run(3f);

        // the player's gun (power 45): on one rifle man's body past its defence (5), on the other's head past its (10), doubled;
        // a bullet adds 0 to 2
        float power = data.WeaponData.Weapon_fire_power;
        EnemyModel first = EnemyBornManager.Instance.GetActiveEnemys()[0].GetComponent<EnemyModel>();
        EnemyModel second = EnemyBornManager.Instance.GetActiveEnemys()[1].GetComponent<EnemyModel>();
        Assert.InRange(ShootAt(first, first.BodyPoint[0].transform), power - first.Enemy_def_body, power - first.Enemy_def_body + 2);
        // the shot left a bullet hole on the part, hidden there by the enemy's hit effect
        Transform hole = first.BodyPoint[0].transform.Find(ResoucesLoading.BULLET_HOLE);
        Assert.False(hole.GetComponent<MeshRenderer>().enabled);
        Assert.InRange(ShootAt(second, second.HitPoint.transform), (power - second.Enemy_def_head) * 2, (power - second.Enemy_def_head) * 2 + 2);

        // the rifle men's bullets on the player: on his head past its defence, doubled, elsewhere past his limbs' (hero
        // defence times the part's factor)
        RunUntil(() => taken.Exists(d => d.Hit.hit.GetComponent<HitPoint>()) && taken.Exists(d => !d.Hit.hit.GetComponent<HitPoint>()), 30f);
        HeroData hero = data.HeroData1;
        foreach (DamageInfo d in taken)
        {
            EnemyModel shooter = (EnemyModel)d.AttackSource;
            bool head = d.Hit.hit.GetComponent<HitPoint>();
            float hurt = (shooter.WpnPower + shooter.enemy_atk - (head ? hero.hero_cur_def_head : hero.hero_cur_def_limbs) * hero.hero_total_def) * (head ? 2 : 1);
            Assert.Equal(DamageInfo.DamageType.EnemyBullet, d.Type);
            Assert.InRange(d.DamageF, hurt, hurt + 2);
        }
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void AWonLevelShowsItsMissionsKeepsTheBattlesCountsAndTheLevelUpPopUpComparesTheLevelsUntilItsButtonClosesIt()
    {
        // an earlier run's save: one experience short of level 2 (hero_up: 100); level 1 pays 55
        Player.P_playerData.m_curExp = 99;
        SaveManager.Instance.SavePlayerData(Player.P_playerData);
        SaveManager.Instance.SaveFirstGame(1);
        EnterFirstLevel();
        FightUntilWon();
        PlayLvUp up = null;
        RunUntil(() => (up = UnityEngine.Object.FindObjectOfType<PlayLvUp>()) != null, 5f);
        Run(0.1f);
        // level 1's missions: all enemies killed (met: the level's one star), 61 in a row, 80% head shots
        Transform board = SceneUI("resultSucess/resultSucessImage");
        Assert.Equal("消灭所有敌人", board.Find("awardInfo_1/award_1/award_text_1").GetComponent<Text>().text);
        Assert.Equal("连续消灭61个敌人", board.Find("awardInfo_2/award_2/award_text_2").GetComponent<Text>().text);
        Assert.Equal(1, PlayerPrefs.GetInt("Mode0LevelStars0"));
        Assert.StartsWith("1,3,", PlayerPrefs.GetString("GameStatistics1"));   // all killed, three kills

        // the pop-up holds the game while it compares level 1 (shown last) with level 2
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("1", up.transform.Find("lvUpBg/lvUpMatel/bmBeforeLvup").GetComponent<Text>().text);
        Assert.Equal("2", up.transform.Find("lvUpBg/lvUpMatel/bmAfterLvup").GetComponent<Text>().text);
        Assert.Equal(Player.GetHeroDataByLevel(2).hero_total_HP.ToString(), up.transform.Find("lvUpBg/lvUpInfoBg/hpafterText").GetComponent<Text>().text);
        Click(up.transform, "lvUpBg/closeButton");
        Assert.True(up == null);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(2, Player.GetPlayerLevel());
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void PveChallengesSpentOnAnEarlierDayAreFullAgainInTheLobby()
    {
        // an earlier run's save: the day's challenges all spent, yesterday; a registered player
        SaveManager.Instance.SavePVENum(PveManager.Checkpoint.city, 0);
        SaveManager.Instance.SetPVEIssueNumTime(DateTime.Now.AddDays(-1));
        PlayerPrefs.SetInt("UID", GameServer.Server.State.AddPlayer(GameServer.Server.State.NextUid++, "pve_me").uid);
        SaveManager.Instance.SavePlayerNetName("pve_me");
        Click(PvpTests.ToMenu(), "SelectMode/Mode/PveButton");
        Run(1f);
        Transform enter = MainFunc.m_PVECanvas.transform.Find("Panel/Enter");
        Assert.Equal(PveManager.DAILY_CHALLENGES.ToString(), enter.Find("Num").GetComponent<Text>().text);
        Assert.False(enter.Find("lock").gameObject.activeSelf);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void LevelThreesSecondWaveShowsTheHiddenBigSkillInTheGuideUntilItIsReleased()
    {
        BattleAiTests.EnterLevel(3);
        Transform skill = BattleUIManager.Instance.JoyRoot.Find("BigSkill");
        Assert.False(skill.gameObject.activeSelf);
        FightUntil(() => Time.timeScale == 0);
        Assert.True(skill.gameObject.activeSelf);
        Assert.Equal("guideSystem", skill.parent.name);
        Assert.True(Shown("体验下全屏轰炸吧！"));
        Tap(skill.GetComponent<BigSkillButton>());
        Assert.Same(BattleUIManager.Instance.JoyRoot, skill.parent);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void LevelFifteensBossBelowHalfHpPausesOnceForTheGunOfferAndTheWinBoardsTwoOffersHoldThePauseTillBothClose()
    {
        BattleAiTests.EnterLevel(15);
        FightUntil(() => Time.timeScale == 0);
        EnemyModel boss = EnemyBornManager.Instance.GetActiveEnemys()[0].GetComponent<EnemyModel>();
        Assert.True(boss.IsBoss());
        Assert.InRange((float)boss.Enemy_CurrentHp, 1f, 0.5f * boss.enemy_HP);
        Assert.True(Shown("BOSS太强，体验下M4A1吧！"));
        Click(GameObject.Find("TipCanvas(Clone)").transform, "TipButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioMusicManager.isPause);
        Run(1f);
        Assert.Equal(1f, Time.timeScale);

        // won: the board's pay-out pushes its offer and the boss's VIP offer, each pausing; the game goes on only when
        // both are closed
        FightUntilWon();
        RunUntil(() => UnityEngine.Object.FindObjectsOfType(typeof(PresentModel)).Length == 2, 6f);
        Assert.Equal(0f, Time.timeScale);
        Click(UnityEngine.Object.FindObjectOfType<PresentModel>().transform, "CurUi/GiftBoard/CloseButton");
        Run(0.1f);
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(PresentModel)));
        Assert.Equal(0f, Time.timeScale);
        Click(UnityEngine.Object.FindObjectOfType<PresentModel>().transform, "CurUi/GiftBoard/CloseButton");
        Run(0.1f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(PresentModel)));
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void SpecialBulletsRunOutIntoTheGoldClipBoardWhoseBuyLoadsTheWeaponsSpecialClip()
    {
        // an owned gun with a special clip (an earlier run's save), equipped from the weapon screen's rifles: 1113
        // (special_bullet 601: 30 bullets for 100 gold)
        SaveManager.Instance.SaveGunData(new GunData { UniqueID = 50, WeaponID = 1113, WeaponStar = 5, Status = 1 });
        SaveManager.Instance.SaveGunDataIndex(50);
        ToMenu(1);
        Click(GameObject.Find("MainCanvas").transform, "PanelBtm/Imagefuc2");
        Run(1f);
        Transform weapons = MainFunc.m_weponMenu.transform;
        foreach (Transform row in weapons.Find("gunList/grid"))
        {
            if (row.gameObject.activeSelf && row.Find("name").GetComponent<Text>().text == "黑龙") Click(row, "");
        }
        Click(weapons, "weaponInfoPanel/equip");
        Click(GameObject.Find("BackButton").transform, "");
        EnterLevel(2);
        Assert.Equal(1113, GameObject.Find("Player").GetComponent<PlayerData>().WeaponData.wpn_ID);
        Transform joy = BattleUIManager.Instance.JoyRoot;
        ChangeWeapon clip = joy.Find("wp_change/wp_change_button").GetComponent<ChangeWeapon>();
        int gold = Player.GoldMoney;
        Click(joy, "ReloadSpecialBullet");
        FightUntil(() => Time.timeScale == 0);
        Transform board = GameObject.Find("BulletclipBuyBoard(Clone)").transform;
        Assert.Equal("100", board.Find("CurUi/priceText").GetComponent<Text>().text);
        Click(board, "CurUi/buyButton");
        Assert.Equal(gold - 100, Player.GoldMoney);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(30, clip.GetBulletNum((int)DamageInfo.BulletType.E_Dragon));
        FightUntil(() => clip.GetBulletNum((int)DamageInfo.BulletType.E_Dragon) < 30);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void FromLevelTwelvesMiddleCoverTheShotsHitTheFirstWaveNotTheSecondWavesPooledModel()
    {
        BattleAiTests.EnterLevel(12);
        GameObject player = GameObject.Find("Player");
        RunUntil(() => EnemyBornManager.Instance.GetActiveEnemys().Count == 2, 20f);
        // the middle cover looks at the second rifle man over the spot where wave 2's rocket man waits in the pool
        Tap(BattleUIManager.Instance.JoyRoot.Find("rightDirection").GetComponent<RightDirectionButtonPress>());
        Run(1.5f);
        Assert.Equal(CoversManager.Instance.getItemByIndex(1).targetPosition, player.transform.position);
        FightUntilWon();
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void CatDogRoundScoresEachBalloonShotEndsOnItsBoardThatSpendsATryUploadsTheScoreAndLeaves()
    {
        ToMenu(10);
        Transform pop = GameObject.Find("MainCanvas").transform.Find("PopGift");
        Click(pop, "ActivityManageButton");
        Click(pop, "ActivityManage/scrollRect/GridaLayout/CatDogBigFightItme");
        Until(() => UnityEngine.Object.FindObjectOfType<CatDogUI>() != null);
        Transform catDog = UnityEngine.Object.FindObjectOfType<CatDogUI>().transform;
        Assert.Equal("今日剩余挑战次数：3", catDog.Find("panel/start/count").GetComponent<Text>().text);
        Click(catDog, "panel/start");
        Until(() => Application.loadedLevelName == "PlayScene_Base");

        // at his cover he holds fire and turns onto each balloon in turn: each scores 10, the last ends the round
        List<int> scores = new List<int>();
        vp_GlobalCallback<int> scored = n => scores.Add(n);
        vp_GlobalEvent<int>.Register(EventName.CREATE_CATDOG_SCORE, scored);
        Transform joy = BattleUIManager.Instance.JoyRoot;
        Press(joy.Find("fireButton").GetComponent<FireButtonPress>(), true);
        RunUntil(() => UnityEngine.Object.FindObjectOfType<Balloon>() != null, 20f);
        for (int i = 0; i < 100 && UnityEngine.Object.FindObjectOfType<Balloon>() != null; i++)
        {
            AimAt(UnityEngine.Object.FindObjectOfType<Balloon>().transform.position);
            Run(0.5f);
        }
        vp_GlobalEvent<int>.Unregister(EventName.CREATE_CATDOG_SCORE, scored);
        Assert.Equal(new[] { 10, 10, 10 }, scores);
        RunUntil(() => UnityEngine.Object.FindObjectOfType<SucessBoardManager4>() != null, 5f);
        Transform board = UnityEngine.Object.FindObjectOfType<SucessBoardManager4>().transform.Find("GoldenSuccessImage");
        Run(0.5f);
        Assert.Equal("当前得分：30", board.Find("ScorePanel/CurrentScore").GetComponent<Text>().text);
        Assert.Equal("历史最高分：30", board.Find("ScorePanel/HighestScore").GetComponent<Text>().text);
        Assert.Equal(2, (int)SaveManager.Instance.LoadGoldenTimes(EN_MODETYPE.E_Golden5));

        // the upload asks for his phone number first, then sends the score
        Click(board, "UploadScoreButton");
        PhoneBoard phone = UnityEngine.Object.FindObjectOfType<PhoneBoard>();
        phone.transform.Find("PanelBg/Main/InputField/Text").GetComponent<Text>().text = "13800000000";
        Click(phone.transform, "PanelBg/Main/commitButton");
        Until(() => UnityEngine.Object.FindObjectOfType<PhoneBoard>() == null);
        Assert.True(Shown("提交成功！"));
        Assert.Contains(GameServer.Server.State.Phones, r => r is pvp.CSUploadPointsReq && ((pvp.CSUploadPointsReq)r).phone_num == "13800000000" && ((pvp.CSUploadPointsReq)r).Points == 30);

        // the exit goes back to the menu
        Click(board, "exit");
        Until(() => Application.loadedLevelName == "MenuScene");
        Assert.Empty(StandIn.Engine.Errors);
    }
}
