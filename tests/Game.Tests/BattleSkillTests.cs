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
    // A returning player's save, read by the title (hero level 10, 1500 HP: the first wave's fire can't kill him while
    // a test waits).
    static Transform EnterLevel()
    {
        PlayerDataManager.GetInstance().P_playerData.m_level = 10;
        SaveManager.Instance.SavePlayerData(PlayerDataManager.GetInstance().P_playerData);
        SaveManager.Instance.SaveFirstGame(1);
        StandIn.Engine.SceneTable = Host.Scenes.Build;
        BattleTests.EnterFirstLevel();
        return BattleUIManager.Instance.JoyRoot;
    }

    // The player drags the view (the joystick turns the camera root) onto this enemy.
    static void AimAt(Transform enemy)
    {
        Drag(BattleUIManager.Instance.JoyRoot.GetComponent<Joystick>(), new Vector2(Yaw(Camera.main.transform, enemy) / 200f * Screen.width, 0));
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
        ItemManager.instance.SetItemNum((int)GameDefine.itemIDs.E_Grenades, 1);
        Transform hud = FirstWave();
        ThrowGrenades grenade = hud.Find("itemManager/item_2").GetComponent<ThrowGrenades>();
        EnemyModel aimed = EnemyBornManager.Instance.GetActiveEnemys()[0].GetComponent<EnemyModel>();
        Tap(grenade);
        Assert.Equal(0, ItemManager.instance.getItemNumById((int)GameDefine.itemIDs.E_Grenades));
        Transform bomb = Named(ResoucesLoading.FIREBOMB)[0];
        Run(1.1f);
        // it burst on the enemy in the crosshair: he took the blast and the ground's first burn (item 401: 40 to 60 each)
        Assert.True(Vector3.Distance(aimed.transform.position, bomb.position) < 1f);
        Assert.Equal(bomb.position, Named(ResoucesLoading.ENEMYFIREGROUND)[0].position);
        Assert.InRange(100 - aimed.Enemy_CurrentHp, 80, 100);

        // no grenade left: the button throws nothing more
        Run(2f);
        Tap(grenade);
        Assert.False(bomb.gameObject.activeSelf);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void BigSkillFansAtTheSightChainsEveryEnemyInViewAndCoolsDown()
    {
        InitData();
        Transform hud = FirstWave();
        EnemyModel aimed = EnemyBornManager.Instance.GetActiveEnemys()[0].GetComponent<EnemyModel>();
        BigSkillButton skill = hud.Find("BigSkill").GetComponent<BigSkillButton>();
        int released = 0;
        vp_GlobalCallback release = () => released++;
        vp_GlobalEvent.Register(EventName.RELEASSKILL, release);
        Tap(skill);
        Assert.Equal(1, released);
        // a chain to each enemy in the open (nothing in the level stands between them and the player)
        Assert.Equal(2, Named("ef_chain(Clone)").Count);

        // half a second later the fan's bullets leave the hand toward the crosshair and hurt the enemy there
        Run(0.4f);
        Assert.Empty(Named(ResoucesLoading.SKILLBULLET));
        Run(1f);
        Assert.NotEmpty(Named(ResoucesLoading.SKILLBULLET));
        Assert.True(aimed.Enemy_CurrentHp < 100);
        // cooling down: a second press releases nothing
        Tap(skill);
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
        SaveManager.Instance.IntializeDrone((int)GameDefine.DRONE.D_1);
        SaveManager.Instance.SaveDroneData((int)GameDefine.DRONE.D_1, 4);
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
        Tap(button);
        Assert.Equal(power * 1.2f, (float)player.WeaponData.Weapon_fire_power, 3);
        Assert.True(shown.gameObject.activeSelf);
        Tap(button);
        Assert.Equal(power * 1.2f, (float)player.WeaponData.Weapon_fire_power, 3);
        Run(5.1f);
        Assert.Equal(power, (float)player.WeaponData.Weapon_fire_power, 3);
        Assert.False(shown.gameObject.activeSelf);
        Assert.Equal(25f / 30f, button.transform.Find("item_progress").GetComponent<Image>().fillAmount, 1);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void AShieldDronesButtonShieldsThePlayerUntilHitsBreakIt()
    {
        // drone 201 at level 5: its skill (uac_skill 2, 0.04 a level) gives a shield of 20% of his life
        InitData();
        SaveManager.Instance.IntializeDrone((int)GameDefine.DRONE.D_2);
        SaveManager.Instance.SaveDroneData((int)GameDefine.DRONE.D_2, 5);
        Transform hud = FirstWave();
        PlayerData player = GameObject.Find("Player").GetComponent<PlayerData>();
        float power = player.WeaponData.Weapon_fire_power;
        Click(hud, "DroneSkill");
        int life = player.Hero_CurHP;
        Assert.Equal((int)(player.HeroData1.hero_total_HP * 0.2f), player.hero_CurShield);
        Assert.Equal(power, (float)player.WeaponData.Weapon_fire_power);
        // the first wave's bullets take the shield first; his life stays until the skill's 8 s end
        for (int i = 0; i < 80 && player.hero_CurShield == (int)(player.HeroData1.hero_total_HP * 0.2f); i++)
        {
            StandIn.Engine.Tick(0.1f);
        }
        Assert.InRange(player.hero_CurShield, 1, (int)(player.HeroData1.hero_total_HP * 0.2f) - 1);
        Assert.Equal(life, player.Hero_CurHP);
        Assert.True(Effect(player.transform).gameObject.activeSelf);
        Run(8f);
        Assert.Equal(0, player.hero_CurShield);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void CureBagButtonHealsTheHurtPlayerAndShowsTheCureOnHim()
    {
        // level 8 cleared unlocks the cure bag (item 403: 20 to 30 life), the guide has shown it too; on to level 9
        InitData();
        PlayerPrefs.SetInt("ButtonUnblock_item_3", 1);
        ItemManager.instance.SetItemNum((int)GameDefine.itemIDs.E_Cure, 1);
        BattleAiTests.EnterLevel(9);
        Transform hud = BattleUIManager.Instance.JoyRoot;
        PlayerData player = GameObject.Find("Player").GetComponent<PlayerData>();
        for (int i = 0; i < 300 && player.Hero_CurHP > player.HeroData1.hero_total_HP - 30; i++)
        {
            StandIn.Engine.Tick(0.1f);
        }
        // (his life as the cure shows on him: the frame of the tap may bring a shot after it)
        int life = player.Hero_CurHP, cured = 0;
        vp_GlobalCallback shown = () => cured = player.Hero_CurHP;
        vp_GlobalEvent.Register(EventName.SKILLADDHPEFFECT, shown);
        Tap(hud.Find("itemManager/item_3").GetComponent<AddHpButton>());
        vp_GlobalEvent.Unregister(EventName.SKILLADDHPEFFECT, shown);
        Assert.InRange(cured, life + 20, life + 30);
        Assert.Equal(player.Hero_CurHP + "/" + player.HeroData1.hero_total_HP, hud.Find("bloodBar/hpText").GetComponent<Text>().text);
        Assert.Equal(0, ItemManager.instance.getItemNumById((int)GameDefine.itemIDs.E_Cure));
        Assert.True(player.transform.Find("m_curePrefeb(Clone)").gameObject.activeSelf);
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
        List<Transform> effects = new List<Transform>();
        foreach (Transform t in GameObject.Find("Player").transform)
        {
            if (t.name == "m_EffectPrefeb(Clone)") effects.Add(t);
        }
        Assert.Equal(4, effects.Count);
        Tap(hud.Find("wp_change/wp_change_button").GetComponent<ChangeWeapon>());
        Assert.Equal(1, role.m_curWeaponIndex);
        // the swap's effect (one of the player's four role effects: cure, revive, swap, victory) shows on him
        Assert.Single(effects.FindAll(t => t.gameObject.activeSelf));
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
        // each wave: aim at its first enemy and release the skill (while the HUD shows it) once it has cooled down
        for (int i = 0; i < 300 && !board.gameObject.activeSelf; i++)
        {
            List<Transform> enemies = EnemyBornManager.Instance.GetActiveEnemys();
            if (enemies.Count > 0)
            {
                AimAt(enemies[0]);
                if (skill.isActiveAndEnabled) Tap(skill);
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
    public void AnOldSavesGunsBecomeOwnedAtTheStartAndTheEquippedOneFightsWithItsTableAmmoAndReload()
    {
        // an old save: weapon ids with star digits (1107002 is weapon 1107), no owned guns; the second slot holds the
        // same weapon, the third none
        InitData();
        PlayerPrefs.SetInt("WeaponData_m_weaponID0", 1107002);
        PlayerPrefs.SetInt("WeaponData_m_weaponStar0", 2);
        PlayerPrefs.SetInt("WeaponData_m_weaponID1", 1107);
        PlayerPrefs.SetInt("WeaponData_m_weaponID2", 0);
        Transform hud = EnterLevel();
        PlayerDataManager pdm = PlayerDataManager.GetInstance();
        Assert.Equal(1, GunDataManager.Instance.GetTotalGun());
        Assert.Equal((int)GunDataManager.Instance.GetGunDataByWeaponID(1107).UniqueID, (int)pdm.P_weaponData[1].m_UniqueID);
        Assert.Equal(0, (int)pdm.P_weaponData[2].m_UniqueID);

        // in battle the player holds it (1107: power 50, 10 shots a second, 30 a clip, 2 s to reload)
        PlayerData player = GameObject.Find("Player").GetComponent<PlayerData>();
        Assert.Equal(1107, player.WeaponData.wpn_ID);
        Assert.Equal(50f, (float)player.WeaponData.Weapon_fire_power, 3);
        Text ammo = hud.Find("wp_change/wp_change_button").GetComponentInChildren<Text>();
        Assert.Equal("30", ammo.text);
        FireButtonPress fire = hud.Find("fireButton").GetComponent<FireButtonPress>();
        Press(fire, true);
        float emptied = Frames(() => ammo.text == "0");
        float reloaded = Frames(() => ammo.text == "30");
        // 30 shots at up to 10 a second (a shot waits for the first frame 0.1 s after the last), then the reload
        Assert.InRange(emptied, 2.9f, 3.6f);
        Assert.InRange(reloaded, 2f, 2.2f);
        Press(fire, false);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void AssistedAimTurnsTheViewOntoAnEnemyNearTheCrosshairOnceTheDragEnds()
    {
        // the setting saved on
        InitData();
        SaveManager.Instance.SaveAssistAim(true);
        FirstWave();
        // the player drags the view a few degrees to the side of the first enemy (away from the other) and lets go
        Transform enemy = EnemyBornManager.Instance.GetActiveEnemys()[0];
        Transform other = EnemyBornManager.Instance.GetActiveEnemys()[1];
        Transform eye = Camera.main.transform;
        Joystick stick = BattleUIManager.Instance.JoyRoot.GetComponent<Joystick>();
        float side = Yaw(eye, other) > Yaw(eye, enemy) ? 3f : -3f;
        Vector2 delta = new Vector2((Yaw(eye, enemy) - side) / 200f * Screen.width, 0);
        Drag(stick, delta);
        Run(0.5f);
        Assert.InRange(Mathf.Abs(Yaw(eye, enemy)), 1.5f, 6f);
        Drag(stick, delta, true);
        Run(1f);
        Assert.InRange(Mathf.Abs(Yaw(eye, enemy)), 0f, 0.5f);
        Assert.Empty(StandIn.Engine.Errors);
    }

    // Runs 50 frames a second until done() holds (at most 10 s); the seconds it took.
    static float Frames(System.Func<bool> done)
    {
        float t = 0;
        for (; t < 10 && !done(); t += 0.02f)
        {
            StandIn.Engine.Tick(0.02f);
        }
        return t;
    }

    // How far the view turns from the enemy, in degrees.
    static float Yaw(Transform eye, Transform enemy)
    {
        Vector3 to = enemy.position - eye.position;
        return Mathf.DeltaAngle(eye.eulerAngles.y, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg);
    }
}
