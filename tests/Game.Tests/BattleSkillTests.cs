using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Battle skills (fan, lightning chain, fire bomb, the drone's button and effect), the companion drone, owned guns,
// and the camera's assisted aim. Nothing in the game's code sends the skill-start message (MSG_CREAFESKILLEFFECT)
// or CREATE_DRONE_SKILL, throws a FireBomb or makes the companion drone: the tests start them as that caller would.
public class BattleSkillTests : GameTest
{
    // Exactly seconds / 0.1 frames (GameTest.Run's float sum takes one frame more for some lengths, e.g. 3s).
    new static void Run(float seconds)
    {
        for (float t = 0; t < seconds - 0.001f; t += 0.1f)
        {
            StandIn.Engine.Tick(0.1f);
        }
    }

    // From the level map's start buttons into level 1 (as BattleTests does).
    static GameObject StartFirstLevel()
    {
        InitData();
        GlobalLevelData.Instance.m_curScene = "MenuScene";
        StandIn.Engine.SceneTable = Host.Scenes.Build;
        BattleTests.EnterFirstLevel();
        return GameObject.Find("Player");
    }

    // The first-person camera at the origin looking down +z (it answers GETSIGHTPOINT).
    static Camera Eye()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<FPSCameraController>();
        return cam.AddComponent<Camera>();
    }

    static void SendSkill(GameObject skill, SkillInfo info)
    {
        vp_TargetEvent<GameDefine.MessageType, object>.Send(skill, GameDefine.MESSAGE_TARGET, GameDefine.MessageType.MSG_CREAFESKILLEFFECT, info);
    }

    static List<Transform> Named(string name)
    {
        List<Transform> found = new List<Transform>();
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
        {
            if (t.name == name)
            {
                found.Add(t);
            }
        }
        return found;
    }

    [Fact]
    public void FanSkillWaitsHalfASecondThenFiresSixWideVolleysAtTheSightUntilItEnds()
    {
        Eye();
        GameObject hand = new GameObject("hand");
        hand.transform.position = new Vector3(0, 0, 2);
        GameObject skill = new GameObject("split");
        skill.AddComponent<SkillSplit>();
        SendSkill(skill, new SkillInfo { m_ReleaseTransform = hand.transform });
        Run(0.4f);
        Assert.Empty(Named(ResoucesLoading.SKILLBULLET));
        Run(0.4f);
        List<Transform> volley = Named(ResoucesLoading.SKILLBULLET);
        Assert.Equal(6, volley.Count);
        // from the hand, toward the sight straight ahead: yaw -15 to +10 in steps of 5
        List<float> yaws = volley.ConvertAll(b => Mathf.Round(Mathf.DeltaAngle(0, b.eulerAngles.y)));
        yaws.Sort();
        Assert.Equal(new List<float> { -15, -10, -5, 0, 5, 10 }, yaws);
        Assert.All(volley, b => Assert.Equal(hand.transform.position, b.position));

        Run(4f);
        Assert.True(skill != null);
        Run(1f);
        Assert.True(skill == null);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void CameraRootTurnsTowardAnEnemyNearTheCrosshair()
    {
        InitData();
        GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_Adventure);
        StandIn.Engine.Placeholder("UICamera", typeof(Camera));
        GameObject player = StandIn.Engine.Placeholder("Player", typeof(PlayerData));
        Transform root = player.transform.Find("CameraRoot");
        GameObject cam = root.Find("Main Camera").gameObject;
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<FPSCameraController>();
        root.gameObject.AddComponent<CameraRootController>();
        EnemyModel enemy = ResoucesLoading.Instance.GetAndSetEnemy("1001");
        enemy.transform.position = new Vector3(1.5f, 0, 15);
        enemy.Loaded = true;
        PlayerDataManager.GetInstance().IsAssistAim = true;
        Run(1f);
        float yaw = Mathf.DeltaAngle(0, root.eulerAngles.y);
        // straight at the enemy 1.5 to the right, 15 ahead
        Assert.Equal(Mathf.Atan2(1.5f, 15f) * Mathf.Rad2Deg, yaw, 1);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void DroneButtonRaisesTheGunsPowerForItsDurationShowsTheEffectAndCoolsDown()
    {
        // drone 101 at level 4 with one perk (uac_skill 21): passive 0.01 x 4 and perk 0.05 on life
        SaveManager.Instance.IntializeDrone(101);
        SaveManager.Instance.SaveDroneData(101, 4);
        PlayerPrefs.SetString("DronePerk1011", "21");
        PlayerData player = StartFirstLevel().GetComponent<PlayerData>();
        GameObject effect = new GameObject("droneEffect");
        DroneSkillEffect show = effect.AddComponent<DroneSkillEffect>();
        show.m_drone1Prefeb = new GameObject("ef_drone1");
        int life = PlayerDataManager.GetInstance().m_playerData.hero_total_HP;
        vp_GlobalEvent.Send(EventName.CREATE_DRONE_SKILL);
        Run(0.2f);
        Assert.Equal((int)(life * 1.09f), player.Hero_CurHP);
        Transform button = BattleUIManager.Instance.JoyRoot.Find("DroneSkill");
        Transform shown = effect.transform.GetChild(0);
        Assert.False(shown.gameObject.activeSelf);

        // active skill 1: +0.05 a level for 5 s, 30 s cooldown
        float power = player.WeaponData.Weapon_fire_power;
        button.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(power * 1.2f, (float)player.WeaponData.Weapon_fire_power, 3);
        Assert.True(shown.gameObject.activeSelf);
        button.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(power * 1.2f, (float)player.WeaponData.Weapon_fire_power, 3);
        Run(5.1f);
        Assert.Equal(power, (float)player.WeaponData.Weapon_fire_power, 3);
        Assert.False(shown.gameObject.activeSelf);
        Assert.Equal(25f / 30f, button.Find("item_progress").GetComponent<Image>().fillAmount, 1);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void CompanionDroneTrailsThePlayerAndAttacksAfterFiveIdleSeconds()
    {
        GameObject player = new GameObject("Player");
        player.AddComponent<PlayerData>();
        player.transform.position = new Vector3(10, 0, 0);
        GameObject drone = StandIn.Engine.Placeholder("uac_101", typeof(Animator), typeof(UACController));
        GameObject fire = drone.transform.Find("zhongxin/Bone001/ef_m009_uav_fire").gameObject;
        Run(0.2f);
        Assert.False(fire.activeSelf);
        Run(4.6f);
        Assert.False(drone.GetComponent<Animator>().GetBool("Attack"));
        Run(0.3f);
        Assert.True(drone.GetComponent<Animator>().GetBool("Attack"));
        Assert.True(fire.activeSelf);
        // above and to the left of the player
        Assert.True(Vector3.Distance(drone.transform.position, new Vector3(9, 2.5f, 0)) < 0.1f);
        Run(5f);
        Assert.False(drone.GetComponent<Animator>().GetBool("Attack"));
        Assert.False(fire.activeSelf);
        Assert.Empty(StandIn.Engine.Errors);
    }

    // An enemy made from its prefab view at a place (its body point is the chain's end).
    static EnemyModel EnemyAt(Vector3 pos)
    {
        EnemyModel e = ResoucesLoading.Instance.GetAndSetEnemy("1001");
        e.transform.position = pos;
        return e;
    }

    [Fact]
    public void LightningChainsEveryTargetInSightAndEndsASecondAfterTheSkill()
    {
        EnemyModel a = EnemyAt(new Vector3(-3, 0, 10));
        EnemyModel b = EnemyAt(new Vector3(3, 0, 10));
        GameObject skill = new GameObject("chains");
        skill.AddComponent<SplitChainsEffect>();
        SkillInfo info = new SkillInfo { m_skill_duration = 2, mres_prefab_name = "ef_chain" };
        info.m_TargetTraList.Add(a.transform);
        info.m_TargetTraList.Add(b.transform);
        SendSkill(skill, info);
        List<Transform> chains = Named("ef_chain(Clone)");
        Assert.Equal(2, chains.Count);
        Assert.Equal(b.BodyPoint[0].transform.position, info.m_tarPosition);
        Run(2.8f);
        Assert.True(skill != null);
        Run(0.4f);
        Assert.True(skill == null);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void FireBombArcsToItsTargetExplodesAndBurnsTheGroundInTicks()
    {
        GameObject hand = new GameObject("hand");
        GameObject bomb = new GameObject("fireBomb");
        new GameObject("bullet").transform.SetParent(bomb.transform);
        FireBomb fire = bomb.AddComponent<FireBomb>();
        ItemUseData data = new ItemUseData { Shot_time = 1f, Shot_gap = 0.25f };
        fire.initFireBomb(hand, DamageInfo.DamageType.PlayerExplosion, data, 1f);
        Assert.Same(hand.transform, bomb.transform.parent);
        int booms = 0;
        vp_GlobalCallback boom = () => booms++;
        vp_GlobalEvent.Register(EventName.GRENADERBOOM, boom);
        Vector3 target = new Vector3(0, 0, 12);
        fire.ThrowFireBomb(target);
        Assert.Null(bomb.transform.parent);
        Run(0.5f);
        Assert.Equal(2f, bomb.transform.GetChild(0).localPosition.y, 0);
        Run(0.7f);
        Assert.Equal(target, bomb.transform.position);
        Assert.Equal(1, booms);
        Transform ground = Named(ResoucesLoading.ENEMYFIREGROUND)[0];
        Assert.Equal(target, ground.position);
        Assert.False(bomb.transform.GetChild(0).gameObject.activeSelf);
        int ticks = 0;
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Register(ground.gameObject, EventName.EXPLOSION_CREATE, (t, d) => ticks++);
        Run(1.2f);
        Assert.InRange(ticks, 3, 4);
        Assert.True(bomb == null);
        vp_GlobalEvent.Unregister(EventName.GRENADERBOOM, boom);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void AnOwnedGunEquippedGoesIntoBattleWithItsTableFireAmmoAndReload()
    {
        InitData();
        GunData gun = GunDataManager.Instance.AddGun(1103, 2);
        Assert.Equal(1, gun.WeaponType);
        GunDataManager.Instance.UseGun(1103);
        Assert.Equal((int)gun.UniqueID, (int)PlayerDataManager.GetInstance().P_weaponData[0].m_UniqueID);
        // the next start reads the saved guns
        GunDataManager.Instance.InitData();
        Assert.Equal((int)gun.UniqueID, (int)GunDataManager.Instance.GetGunDataByWeaponID(1103).UniqueID);

        PlayerData player = new GameObject("Player").AddComponent<PlayerData>();
        Assert.Equal(1103, player.WeaponData.wpn_ID);
        Assert.Equal(10f, (float)player.WeaponData.Weapon_fire_rate, 3);
        Assert.Equal(30, (int)player.WeaponData.Weapon_magazine_size);
        Assert.Equal(2f, (float)player.WeaponData.Weapon_reload_speed, 3);
        Assert.True(player.WeaponData.Weapon_fire_power >= 45f);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void ABrokenFanStopsAtOnceAndAChainSkipsAnEnemyBehindAWall()
    {
        Eye();
        GameObject skill = new GameObject("split");
        skill.AddComponent<SkillSplit>();
        SendSkill(skill, new SkillInfo());
        Run(0.8f);
        int fired = Named(ResoucesLoading.SKILLBULLET).Count;
        Assert.True(fired > 0);
        vp_TargetEvent<GameDefine.MessageType, object>.Send(skill, GameDefine.MESSAGE_TARGET, GameDefine.MessageType.MSG_BREAKSKILL, null);
        Run(1f);
        Assert.True(skill == null);
        Assert.Equal(fired, Named(ResoucesLoading.SKILLBULLET).Count);

        // a wall (default layer) between the skill and the second enemy
        EnemyModel open = EnemyAt(new Vector3(-3, 0, 10));
        EnemyModel hidden = EnemyAt(new Vector3(3, 0, 10));
        GameObject wall = new GameObject("wall");
        wall.transform.position = new Vector3(1.5f, 0, 5);
        wall.AddComponent<BoxCollider>();
        GameObject chains = new GameObject("chains");
        chains.AddComponent<SplitChainsEffect>();
        SkillInfo info = new SkillInfo { m_skill_duration = 1, mres_prefab_name = "ef_chain" };
        info.m_TargetTraList.Add(open.transform);
        info.m_TargetTraList.Add(hidden.transform);
        SendSkill(chains, info);
        Assert.Single(Named("ef_chain(Clone)"));
        Assert.Equal(open.BodyPoint[0].transform.position, info.m_tarPosition);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void AssistedAimSkipsBalloonsAndEnemiesCloserThanFive()
    {
        InitData();
        GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_Adventure);
        GameObject player = StandIn.Engine.Placeholder("Player", typeof(PlayerData));
        Transform root = player.transform.Find("CameraRoot");
        GameObject cam = root.Find("Main Camera").gameObject;
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<FPSCameraController>();
        root.gameObject.AddComponent<CameraRootController>();
        PlayerDataManager.GetInstance().IsAssistAim = true;
        EnemyModel near = EnemyAt(new Vector3(1, 0, 4));
        near.Loaded = true;
        Run(0.5f);
        Assert.Equal(0f, root.eulerAngles.y);
        near.gameObject.SetActive(false);
        GameObject balloon = new GameObject("balloon");
        balloon.layer = Layers.Enemy;
        balloon.transform.position = new Vector3(1.5f, 0, 15);
        balloon.AddComponent<BoxCollider>();
        balloon.AddComponent<Balloon>();
        ColliderCache.Instance.Add(balloon, balloon);
        Run(0.5f);
        Assert.Equal(0f, root.eulerAngles.y);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void OldSavesGetAGunPerSlotAndSlotsWithTheSameWeaponShareIt()
    {
        InitData();
        int guns = GunDataManager.Instance.GetTotalGun();
        PlayerDataManager pdm = PlayerDataManager.GetInstance();
        // an old save: weapon ids with star digits (1103002 is weapon 1103), no unique ids
        pdm.P_weaponData[0].m_UniqueID = 0;
        pdm.P_weaponData[0].m_weaponID = 1103002;
        pdm.P_weaponData[0].m_weaponStar = 2;
        pdm.P_weaponData[1].m_UniqueID = 0;
        pdm.P_weaponData[1].m_weaponID = 1103;
        pdm.P_weaponData[2].m_UniqueID = 0;
        pdm.P_weaponData[2].m_weaponID = 0;
        GunDataManager.Instance.Compatible();
        Assert.Equal(guns + 1, GunDataManager.Instance.GetTotalGun());
        Assert.Equal(1103, (int)pdm.P_weaponData[0].m_weaponID);
        Assert.NotEqual(0, (int)pdm.P_weaponData[0].m_UniqueID);
        Assert.Equal((int)pdm.P_weaponData[0].m_UniqueID, (int)pdm.P_weaponData[1].m_UniqueID);
        Assert.Equal(0, (int)pdm.P_weaponData[2].m_UniqueID);

        // an unknown id deletes nothing; a known one is gone from the saves too
        GunDataManager.Instance.DelGun(-5);
        Assert.Equal(guns + 1, GunDataManager.Instance.GetTotalGun());
        GunDataManager.Instance.DelGun((int)pdm.P_weaponData[0].m_UniqueID);
        GunDataManager.Instance.InitData();
        Assert.Equal(guns, GunDataManager.Instance.GetTotalGun());
    }

    [Fact]
    public void WithoutADroneNoEffectIsMadeAndAPerkGapHidesTheLaterPerks()
    {
        GameObject player = new GameObject("Player");
        player.AddComponent<PlayerData>();
        GameObject effect = new GameObject("droneEffect");
        effect.AddComponent<DroneSkillEffect>();
        Run(0.1f);
        Assert.Equal(0, effect.transform.childCount);
        UnityEngine.Object.Destroy(effect);

        // drone 201 at level 2: passive 0.015 x 2; perk 1 empty, so perk 2 (0.05) is not applied
        SaveManager.Instance.IntializeDrone(201);
        SaveManager.Instance.SaveDroneData(201, 2);
        PlayerPrefs.SetString("DronePerk2012", "21");
        PlayerData data = player.GetComponent<PlayerData>();
        int life = data.HeroData1.hero_total_HP;
        UnityEngine.Object.Instantiate(Resources.Load("battleui/DroneSkill"));
        Run(0.1f);
        Assert.Equal((int)(life * 1.03f), data.Hero_CurHP);
        Assert.Empty(StandIn.Engine.Errors);
    }
}
