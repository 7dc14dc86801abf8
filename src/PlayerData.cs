/*
 * Battle-side player state, built when the player object wakes. Awake takes a Clone of the
 * manager's hero stats, fills health to their maximum and picks the first occupied weapon slot;
 * Start then spawns the selected drone. Drone effects come in two kinds. The active skill changes
 * weapon power or the shield at once. Passive and perk bonuses only add to m_droneLastingBuff,
 * which RaiseBloodAndDefense later applies to health and defense. Other combat code reaches this
 * component through GETPLAYERDATA while it is enabled.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// 战斗场景里玩家身上的数据组件：本场的角色属性（HeroData1）、当前血量护盾、当前武器，
/// 以及随身无人机的加成。通过全局事件 GETPLAYERDATA 提供给其他战斗代码；
/// 作为 RoleManager.IGetRoleData 时它是玩家（E_ENEMY_TYPE.PLAYER）。
/// </summary>
public class PlayerData : MonoBehaviour, RoleManager.IGetRoleData
{
    /// <summary>本场角色属性（开战时由 PlayerDataManager 的角色属性复制，可被加成改动）</summary>
    public HeroData HeroData1;
    /// <summary>当前手持的武器</summary>
    public WeaponData WeaponData;

    public int Hero_CurHP;
    public int hero_CurShield;

    /// <summary>玩家模型根节点（敌人的瞄准目标）</summary>
    public GameObject PlayerRoot;
    /// <summary>头部命中点</summary>
    public HitPoint HitPoint;

    /// <summary>镜头相对初始朝向转过的角度</summary>
    public Vector3 m_cureentOrAngles;
    /// <summary>是否第一人称（开镜）状态</summary>
    public bool m_IsFirst;

    /// <summary>无人机被动和特性技能的加成（血量、防御的比例）</summary>
    private ObscuredFloat m_droneLastingBuff = 0;

    void Awake()
    {
        // 新的一场战斗开始
        PlayerDataManager pdm = PlayerDataManager.GetInstance();
        // Resets the manager's shared battle flags at the start of each fight.
        pdm.m_IsGameOver = false;
        pdm.m_IsPlayerShoot = false;
        if (pdm.m_playerData == null)
        {
            // If the manager has no stats yet, they are built from save data, so the Clone below
            // has a source.
            pdm.RefreshHeroData();
        }
        HeroData1 = pdm.m_playerData.Clone();
        Hero_CurHP = HeroData1.hero_total_HP;
        hero_CurShield = 0;
        // Slots are scanned in order and the first with a positive wpn_ID wins. For example, IDs
        // 0, 12, 30 select the weapon with ID 12.
        for (int i = 0; i < pdm.m_weaponData.Count; i++)
        {
            if (pdm.m_weaponData[i].wpn_ID > 0)
            {
                WeaponData = pdm.m_weaponData[i];
                break;
            }
        }
        if (WeaponData == null)
        {
            // With every slot empty an empty WeaponData is used, so later code in this class can
            // read WeaponData without a null check.
            WeaponData = new WeaponData();
        }
        if (PlayerRoot == null)
        {
            // Falls back to this object when no root was assigned.
            PlayerRoot = gameObject;
        }
        if (HitPoint == null)
        {
            HitPoint = GetComponentInChildren<HitPoint>();
        }
    }

    /// <summary>
    /// 带着当前无人机(uac 表 uac_prefab 的模型)进战斗: 无人机跟在身边, 战斗界面加上它的技能按钮
    /// </summary>
    void Start()
    {
        int droneID = SaveManager.Instance.CurDrone();
        // A drone ID of 0 means none is selected; the drone must also be owned.
        if (droneID != 0 && SaveManager.Instance.HaveDrone(droneID))
        {
            string droneName = uac.Instance().getById(droneID.ToString(), "uac_prefab");
            GameObject drone = Instantiate(Resources.Load("actor/player/" + droneName), transform.position, transform.rotation) as GameObject;
            drone.AddComponent<UACController>();
            vp_GlobalEvent.Send(EventName.CREATE_DRONE_SKILL);
        }
    }

    void OnEnable()
    {
        // Registration follows the enabled state, so a disabled player is not returned to
        // GETPLAYERDATA senders.
        vp_GlobalEventReturn<PlayerData>.Register(EventName.GETPLAYERDATA, GetPlayerData);
    }

    void OnDisable()
    {
        vp_GlobalEventReturn<PlayerData>.Unregister(EventName.GETPLAYERDATA, GetPlayerData);
    }

    PlayerData GetPlayerData()
    {
        return this;
    }

    /// <summary>
    /// 主动技能开始（add）或结束时加减武器威力; 护盾无人机(201..203, DroneSkill 按百分比显示效果)改为给本场血量 × 效果的护盾,
    /// 结束时收回(受伤打破护盾时 PlayerDamage 关掉技能特效)
    /// </summary>
    public void AddDroneActiveBuff(bool add, ObscuredFloat effect)
    {
        // Any drone other than 101 turns the effect into a shield. For example, 1000 health with
        // effect 0.2 gives a shield of 200, and ending the skill sets the shield to 0.
        if (SaveManager.Instance.CurDrone() != 101)
        {
            hero_CurShield = add ? (int)(HeroData1.hero_total_HP * (float)effect) : 0;
            return;
        }
        if (add)
        {
            // Adding multiplies and removing divides by the same factor, so a matched pair with an
            // unchanged effect restores the power: 100 × 1.5 = 150, then 150 / 1.5 = 100.
            WeaponData.Weapon_fire_power = (float)WeaponData.Weapon_fire_power * (1f + (float)effect);
        }
        else
        {
            WeaponData.Weapon_fire_power = (float)WeaponData.Weapon_fire_power / (1f + (float)effect);
        }
    }

    /// <summary>
    /// 当前无人机的被动技能：uac 表 uac_skill_passive 指向 uac_skill 的一行，
    /// 加成 = uac_skill_passive_step × 无人机等级
    /// </summary>
    public void AddDronePassiveBuff()
    {
        int droneID = SaveManager.Instance.CurDrone();
        if (droneID == 0)
        {
            return;
        }
        string skillID = uac.Instance().getById(droneID.ToString(), "uac_skill_passive");
        // Adds to whatever bonus is already collected. For example, a step of 0.02 at drone level
        // 5 adds 0.1.
        m_droneLastingBuff += uac_skill.Instance().getFloatById(skillID, "uac_skill_passive_step") * SaveManager.Instance.LoadDroneData(droneID);
    }

    /// <summary>
    /// 一个特性技能：加成 = uac_skill 表 uac_skill_perk_step
    /// </summary>
    public void AddDronePerkBuff(ObscuredString perkID)
    {
        // Perks accumulate into the same total as the passive, with no level scaling.
        m_droneLastingBuff += uac_skill.Instance().getFloatById(perkID, "uac_skill_perk_step");
    }

    /// <summary>
    /// 按被动和特性加成提高本场的血量和防御
    /// </summary>
    public void RaiseBloodAndDefense()
    {
        // Example: a total bonus of 0.1 turns 1000 health into 1100 and 200 defense into 220, and
        // current health is refilled to the new maximum. Each call multiplies the values already
        // held in HeroData1.
        float rate = 1f + (float)m_droneLastingBuff;
        HeroData1.hero_total_HP = (int)(HeroData1.hero_total_HP * rate);
        HeroData1.hero_total_def = (int)(HeroData1.hero_total_def * rate);
        HeroData1.hero_cur_HP = HeroData1.hero_total_HP;
        Hero_CurHP = HeroData1.hero_total_HP;
    }

    public Transform GetAttackTrans(int head)
    {
        // head 1 aims at the head hit point when one exists. Otherwise the target is the model
        // root, or this transform if the root is gone.
        if (head == 1 && HitPoint)
        {
            return HitPoint.transform;
        }
        return PlayerRoot ? PlayerRoot.transform : transform;
    }

    public EnemyModel.E_ENEMY_TYPE GetEnemyType()
    {
        return EnemyModel.E_ENEMY_TYPE.PLAYER;
    }

    public string GetId()
    {
        return "player";
    }
}
