using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Battle skills from the HUD (the grenade buttons, the big skill), the companion drone and its skill button, the
// player's actions (RoleController on his model), owned guns, and the camera's assisted aim.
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

    // From the host's start through the menu and the level map into level 1 (as BattleTests does); the battle HUD.
    static Transform EnterLevel()
    {
        StandIn.Engine.SceneTable = Host.Scenes.Build;
        BattleTests.EnterFirstLevel();
        return BattleUIManager.Instance.JoyRoot;
    }

    // The player drags the view (the joystick turns the camera root) onto this enemy.
    static void AimAt(Transform enemy)
    {
        Transform eye = Camera.main.transform;
        Vector3 to = enemy.position - eye.position;
        PointerEventData drag = new PointerEventData(null);
        drag.delta = new Vector2(Mathf.DeltaAngle(eye.eulerAngles.y, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg) / 200f * Screen.width, 0);
        BattleUIManager.Instance.JoyRoot.GetComponent<Joystick>().OnDrag(drag);
        Run(0.5f);
    }

    // Into level 1: the player walks to his cover, the first wave comes to theirs, and he aims at the first enemy.
    static Transform FirstWave()
    {
        Transform hud = EnterLevel();
        for (int i = 0; i < 200 && EnemyBornManager.Instance.GetActiveEnemys().Count < 2; i++)
        {
            StandIn.Engine.Tick(0.1f);
        }
        Run(3f);
        AimAt(EnemyBornManager.Instance.GetActiveEnemys()[0]);
        return hud;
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

    // The drone skill's effect under the player: DroneSkillEffect's copy of its drone's prefab (the host's blank
    // placeholder named after the field, m_droneNPrefab).
    static Transform Effect(Transform player)
    {
        foreach (Transform t in player)
        {
            if (t.name.StartsWith("m_drone") && t.name.EndsWith("(Clone)"))
            {
                return t;
            }
        }
        return null;
    }

    [Fact]
    public void GrenadeButtonThrowsAFireBombAtTheSightThatHurtsTheEnemyThere()
    {
        InitData();
        SaveManager.Instance.saveLevelStatus(3, 2);
        ItemManager.instance.SetItemNum(401, 1);
        Transform hud = FirstWave();
        ThrowGrenades grenade = hud.Find("itemManager/item_2").GetComponent<ThrowGrenades>();
        EnemyModel aimed = EnemyBornManager.Instance.GetActiveEnemys()[0].GetComponent<EnemyModel>();
        grenade.OnPointerClick(null);
        Assert.Equal(0, ItemManager.instance.getItemNumById(401));
        Transform bomb = Named(ResoucesLoading.FIREBOMB)[0];
        Run(1.1f);
        // it burst on the enemy in the crosshair: he took the blast and the ground's first burn (item 401: 40 to 60 each)
        Assert.True(Vector3.Distance(aimed.transform.position, bomb.position) < 1f);
        Assert.Equal(bomb.position, Named(ResoucesLoading.ENEMYFIREGROUND)[0].position);
        Assert.InRange(100 - aimed.Enemy_CurrentHp, 80, 100);

        // no grenade left: the button throws nothing more
        Run(2f);
        grenade.OnPointerClick(null);
        Assert.False(bomb.gameObject.activeSelf);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void BigSkillFansAtTheSightChainsEveryEnemyInViewAndCoolsDown()
    {
        InitData();
        Transform hud = FirstWave();
        EnemyModel aimed = EnemyBornManager.Instance.GetActiveEnemys()[0].GetComponent<EnemyModel>();
        // a wall (default layer) between the eye and the other enemy: no chain to him
        EnemyModel hidden = EnemyBornManager.Instance.GetActiveEnemys()[1].GetComponent<EnemyModel>();
        GameObject wall = new GameObject("wall");
        wall.transform.position = Vector3.Lerp(Camera.main.transform.position, hidden.BodyPoint[0].transform.position, 0.5f);
        wall.AddComponent<BoxCollider>();
        BigSkillButton skill = hud.Find("BigSkill").GetComponent<BigSkillButton>();
        int released = 0;
        vp_GlobalCallback release = () => released++;
        vp_GlobalEvent.Register(EventName.RELEASSKILL, release);
        skill.OnPointerClick(null);
        Assert.Equal(1, released);
        Assert.Single(Named("ef_chain(Clone)"));

        // half a second later the fan's bullets leave the hand toward the crosshair and hurt the enemy there
        Run(0.4f);
        Assert.Empty(Named(ResoucesLoading.SKILLBULLET));
        Run(1f);
        Assert.NotEmpty(Named(ResoucesLoading.SKILLBULLET));
        Assert.True(aimed.Enemy_CurrentHp < 100);
        // cooling down: a second press releases nothing
        skill.OnPointerClick(null);
        Assert.Equal(1, released);
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(SkillSplit)));
        // the fan stops after its 5 s, the chains a second after theirs
        Run(5.5f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(SkillSplit)));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(SplitChainsEffect)));
        vp_GlobalEvent.Unregister(EventName.RELEASSKILL, release);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void AnOwnedDroneFliesBesideThePlayerAndItsButtonRaisesTheGunsPowerForItsDuration()
    {
        // drone 101 at level 4 with perks 1 and 3 (uac_skill 21): passive 0.01 x 4 and perk 1's 0.05 on life; perk 2
        // is empty, so perk 3 is not applied
        InitData();
        SaveManager.Instance.IntializeDrone(101);
        SaveManager.Instance.SaveDroneData(101, 4);
        PlayerPrefs.SetString("DronePerk1011", "21");
        PlayerPrefs.SetString("DronePerk1013", "21");
        Transform hud = EnterLevel();
        int life = PlayerDataManager.GetInstance().m_playerData.hero_total_HP;
        PlayerData player = GameObject.Find("Player").GetComponent<PlayerData>();
        Assert.Equal((int)(life * 1.09f), player.Hero_CurHP);

        // the companion drone trails the player above and to his left, and attacks after five idle seconds
        Animator drone = UnityEngine.Object.FindObjectOfType<UACController>().GetComponent<Animator>();
        Assert.False(drone.GetBool("Attack"));
        for (int i = 0; i < 50 && !drone.GetBool("Attack"); i++)
        {
            StandIn.Engine.Tick(0.1f);
        }
        Assert.True(drone.GetBool("Attack"));
        Transform p = player.transform;
        Assert.True(Vector3.Distance(drone.transform.position, p.position - p.right + p.up * 2.5f) < 0.1f);

        // active skill 1: +0.05 a level for 5 s, 30 s cooldown; the effect shows on the player meanwhile
        Button button = hud.Find("DroneSkill").GetComponent<Button>();
        Transform shown = Effect(player.transform);
        float power = player.WeaponData.Weapon_fire_power;
        button.onClick.Invoke();
        Assert.Equal(power * 1.2f, (float)player.WeaponData.Weapon_fire_power, 3);
        Assert.True(shown.gameObject.activeSelf);
        button.onClick.Invoke();
        Assert.Equal(power * 1.2f, (float)player.WeaponData.Weapon_fire_power, 3);
        Run(5.1f);
        Assert.Equal(power, (float)player.WeaponData.Weapon_fire_power, 3);
        Assert.False(shown.gameObject.activeSelf);
        Assert.Equal(25f / 30f, button.transform.Find("item_progress").GetComponent<Image>().fillAmount, 1);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void WithoutADroneNoneComesIntoBattle()
    {
        InitData();
        EnterLevel();
        Assert.Null(UnityEngine.Object.FindObjectOfType<UACController>());
        Assert.Null(UnityEngine.Object.FindObjectOfType<DroneSkill>());
        Assert.Null(Effect(GameObject.Find("Player").transform));
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void SwapButtonSwapsThePlayersGunThenHandsTheUpperBodyBackToIdle()
    {
        InitData();
        SaveManager.Instance.saveLevelStatus(6, 2);
        Transform hud = EnterLevel();
        RoleController role = GameObject.Find("Police").GetComponent<RoleController>();
        hud.Find("wp_change/wp_change_button").GetComponent<ChangeWeapon>().OnPointerClick(null);
        Assert.Equal(1, role.m_curWeaponIndex);
        Assert.True(role.m_isSwapping);
        Animator animator = role.GetComponent<Animator>();
        Assert.Equal((int)GameDefine.RoleActionType.E_SwapWeapon, animator.GetInteger("UpState"));
        // after the recover delay the swap hears the upper idle event: the state table ends it and starts the idle
        Run(0.5f);
        Assert.False(role.m_isSwapping);
        Assert.Equal((int)GameDefine.RoleActionType.E_UpIdle, animator.GetInteger("UpState"));
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void WinningWithTheBigSkillPlaysThePlayersVictory()
    {
        InitData();
        Transform hud = EnterLevel();
        BigSkillButton skill = hud.Find("BigSkill").GetComponent<BigSkillButton>();
        Transform board = EnemyBornManager.Instance.m_sceneUI.transform.Find("Canvas/resultSucess/resultSucessImage");
        // each wave: aim at its first enemy and release the skill once it has cooled down
        for (int i = 0; i < 300 && !board.gameObject.activeSelf; i++)
        {
            List<Transform> enemies = EnemyBornManager.Instance.GetActiveEnemys();
            if (enemies.Count > 0)
            {
                AimAt(enemies[0]);
                skill.OnPointerClick(null);
            }
            Run(0.5f);
        }
        Assert.True(board.gameObject.activeSelf);
        // the victory: the player's model plays it and the view moves behind him
        Assert.Equal((int)GameDefine.RoleActionType.E_Vectory, GameObject.Find("Police").GetComponent<Animator>().GetInteger("State"));
        Assert.Equal(new Vector3(0, 1.2f, -3f), Camera.main.transform.localPosition);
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
    public void AssistedAimTurnsTowardAnEnemyNearTheCrosshairButNotToBalloonsOrEnemiesCloserThanFive()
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

        balloon.SetActive(false);
        EnemyModel enemy = EnemyAt(new Vector3(1.5f, 0, 15));
        enemy.Loaded = true;
        Run(1f);
        // straight at the enemy 1.5 to the right, 15 ahead
        Assert.Equal(Mathf.Atan2(1.5f, 15f) * Mathf.Rad2Deg, Mathf.DeltaAngle(0, root.eulerAngles.y), 1);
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

    // An enemy made from its prefab view at a place.
    static EnemyModel EnemyAt(Vector3 pos)
    {
        EnemyModel e = ResoucesLoading.Instance.GetAndSetEnemy("1001");
        e.transform.position = pos;
        return e;
    }
}
