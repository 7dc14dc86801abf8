/*
 * Holds the runtime data of one enemy or NPC and drives its life cycle. Awake caches child
 * components, attaches a gunfire rig and a hidden RPG gun to the right hand, and freezes the
 * ragdoll. CreateEnemy then loads stats, AI tuning and weapon data from config tables by enemy ID
 * and builds the alert and weapon objects; SetData can run again to reuse the object. Death runs
 * through Dead or SelfDead into BasicDead, which stops movement, releases the ragdoll or plays a
 * vehicle explosion, and schedules guide events and Disappear on timers. Most behaviour branches
 * on the integer enemy_type, compared against E_ENEMY_TYPE, and many stats are anti-cheat obscured
 * values.
 */
using System;
using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using LogSystem;
using Tutorial;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using NS_WarInfo;
using NS_AI;

/// <summary>
/// The warMonoData region at the end holds the role queries other systems ask of an enemy: death,
/// visibility, type, aim points and instance ID.
/// </summary>
public class EnemyModel : MonoBehaviour, RoleManager.IGetRoleData
{
    /// <summary>
    /// Values are matched against the integer enemy_type read from the enemy table, so each number
    /// here must agree with that table. Members without an explicit value count up from the
    /// previous one; for example, PLAYER is 0, PEOPLE 8, KINGSHIELD 13, UAV 16 and GOLDENENEMY 24.
    /// </summary>
    public enum E_ENEMY_TYPE
    {
        PLAYER,                 //player
        NORMAL,                 //近战小兵
        CURE,                   //医疗兵
        SNIPE,                  //狙击兵
        GRENADE,                //手榴弹
        MACHI,                  //机枪手
        RPG,                    //rpg
        BUST,                   //爆破兵
        PEOPLE,                 //一般平民NPC

        /// <summary>
        /// ESCAPEENMEY is set to 9 and ESCAPCOMMON to 91 explicitly, so ESCAPCOMMON sits out of
        /// sequence. FLEEPEOPLE then restarts the implicit count at 10.
        /// </summary>
        ESCAPEENMEY = 9,		//逃跑的目标记为NPC 沉浸做专用（这个都是敌人  坏蛋）
        ESCAPCOMMON = 91,		//逃跑的目标记为NPC 沉浸做专用（这个都是常规  无威胁）
        FLEEPEOPLE = 10,        //逃跑人质
        SURRENDERPEOPLE,        //投降人质
        KIDNAP,                 //绑架人质（类似沉浸的撤离）
        KINGSHIELD,             //土王盾牌小兵
        COWBOY,                 //牛仔
        BOSSSHOOTER,            //boss狙击手
        UAV,                    //侦查机(飞机)
        CANNON,                 //冲阵炮(坦克)
        ZOMBIE_NM1,             //普通子弹 近战
        ZOMBIE_NF1,             //普通子弹 近战
        ZOMBIE_BOMB,            //普通子弹 榴弹
        ZOMBIE_SHEILD,          //军盾 近战
        ZOMBIE_BOSS1,           //远程
        ZOMBIE_THROW,           //近战 雷达
        GOLDENENEMY, //金币敌人 

        /// <summary>
        /// From TANK on, every value is explicit and runs from 25 to 31. CANNON through GOLDENENEMY
        /// fill 17 to 24 by implicit counting.
        /// </summary>
        TANK = 25, //TANK敌人
        HELICOPTER = 26, //Helicopter敌人
        FORT = 27, //要塞Tank
        FORTRESS = 28,// 要塞
        PVE_ROBOT = 29, //PVE机器人假人
        SPIDER = 30, //蜘蛛
        SPIDER_SMALL = 31,
    }

    // 火箭姬BOSS与她的分身, 接在 E_ENEMY_TYPE 之后
    public enum ENEMYTYPE { WMGINLS_RO = 32, WMGINLS_RO_P1_P4P5 = 33, WMGINLS_RO_P2_P6 = 34 }

    /// <summary>
    /// Team tag stored in PveRoleData.m_team. InitEnemyData sets None for ordinary enemies and
    /// Player for PVE robots.
    /// </summary>
    public enum E_PVP_TEAM
    {
        None = 0,
        Player,
        Enemy,
    };

    /// <summary>
    /// SetData sets this back to Normal each time the enemy is initialised or reused.
    /// </summary>
    public enum E_ENEMY_STATE
    {
        Normal = 0,          //一般
        Invincible,       //无敌
    }

    /// <summary>
    /// Filled from the enemy table column hit_probability in InitEnemyData.
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Enemy_HitRate { get; set; }

    public ObscuredString spawn_pos;
    public string[] attack_pos;
    /// <summary>
    /// Per-instance ID returned by GetId; enemy_ID below is the row key into the enemy table.
    /// </summary>
    public ObscuredString ID;             //实例ID
    public ObscuredString enemy_ID;	//怪物ID
    public ObscuredString Level_ID;	//关卡ID
    public ObscuredString enemy_model; //角色模型
    /// <summary>
    /// Raw integer from the enemy table. Every type branch in this class casts an E_ENEMY_TYPE
    /// member to int to compare with it.
    /// </summary>
    public int enemy_type;
    public string enemy_name;
    public ObscuredString enemy_LV;
    /// <summary>
    /// Maximum HP. Awake sets 100, and InitEnemyData replaces it from the table or, for PVE robots,
    /// from PveManager.
    /// </summary>
    public ObscuredFloat enemy_HP;
    /// <summary>
    /// Current HP. The setter broadcasts CHANGEENEMYHP to listeners on this object when the value
    /// changes, and also whenever the new or the old value is zero, so writing 0 over 0 still
    /// notifies; no receiver is required. Awake and InitEnemyData write the backing field directly
    /// and so send no event.
    /// </summary>
    public ObscuredFloat Enemy_CurrentHp
    {
        get
        {
            return enemy_CurrentHp;
        }
        set
        {
            if (value != enemy_CurrentHp || value == 0 || enemy_CurrentHp == 0)
            {
                vp_TargetEvent<float>.Send(gameObject, EventName.CHANGEENEMYHP, (float)value, vp_TargetEventOptions.DontRequireReceiver);
            }
            enemy_CurrentHp = value;
        }
    }
    ObscuredFloat enemy_CurrentHp;
    ObscuredFloat enemy_def;
    public ObscuredFloat Enemy_def
    {
        get
        {
            return enemy_def;
        }
        set
        {
            enemy_def = value;
        }
    }
    ObscuredFloat enemy_speed;
    public ObscuredFloat Enemy_speed
    {
        get
        {
            return enemy_speed;
        }
        set
        {
            enemy_speed = value;
        }
    }
    /// <summary>
    /// Weapon row ID loaded into WeaponData. PVE robots get a composed ID in place of the table
    /// value.
    /// </summary>
    public ObscuredString wpn_all_ID;
    public ObscuredFloat enemy_atk;
    /// <summary>
    /// Row key for the enemyAI reads in InitEnemyData and for GetAiFloatValue and GetAiStrValue.
    /// </summary>
    public ObscuredString enemyAI_ID;

    /// <summary>
    /// AI timing and probability tuning. Each field is read from the enemyAI table column of the
    /// same name, in the row enemyAI_ID.
    /// </summary>
    public ObscuredFloat aim_lowerlimit;
    public ObscuredFloat aim_upperlimit;
    public ObscuredFloat aim_reload;
    public ObscuredFloat aim_move;
    public ObscuredFloat reload_yes;
    public ObscuredFloat reload_no;
    public ObscuredFloat shot_lowerlimit;
    public ObscuredFloat shot_upperlimit;
    public ObscuredFloat shot_stay;
    public ObscuredFloat shot_move;
    public ObscuredFloat shot_fire;
    public ObscuredFloat shot_other;
    public ObscuredFloat gap_lowerlimit;
    public ObscuredFloat gap_upperlimit;

    public ObscuredFloat aim_crouch;
    public ObscuredFloat shot_crouch;
    public ObscuredFloat aim_delay_lowerlimit;
    public ObscuredFloat aim_delay_upperlimit;

    public ObscuredFloat idle_lowerlimit;
    public ObscuredFloat idle_upperlimit;
    public ObscuredFloat move_idle;
    public ObscuredFloat aim_idle;
    public ObscuredFloat hurt_dodge;

    //hit data

    public ObscuredFloat atk_distance;

    /// <summary>
    /// Head defence, computed lazily as enemy_def times the head multiplier def_head whenever the
    /// cache is zero or below; for example, enemy_def 40 and def_head 1.5 give 60. InitEnemyData
    /// zeroes the cache so a reload recomputes it, and a product that is itself zero or negative is
    /// recomputed on every read.
    /// </summary>
    public ObscuredFloat Enemy_def_head
    {
        get
        {
            if (enemy_def_head <= 0)
            {
                enemy_def_head = (ObscuredFloat)(enemy_def * def_head);
            }
            return enemy_def_head;
        }
        set
        {
            enemy_def_head = value;
        }
    }
    ObscuredFloat enemy_def_head;

    /// <summary>
    /// Same lazy scheme as the head value, using def_body.
    /// </summary>
    public ObscuredFloat Enemy_def_body
    {
        get
        {
            if (enemy_def_body <= 0)
            {
                enemy_def_body = (ObscuredFloat)(enemy_def * def_body);
            }
            return enemy_def_body;
        }
        set
        {
            enemy_def_body = value;
        }
    }
    ObscuredFloat enemy_def_body;

    /// <summary>
    /// Same lazy scheme as the head value, using def_limbs.
    /// </summary>
    public ObscuredFloat Enemy_def_limbs
    {
        get
        {
            if (enemy_def_limbs <= 0)
            {
                enemy_def_limbs = (ObscuredFloat)(enemy_def * def_limbs);
            }
            return enemy_def_limbs;
        }
        set
        {
            enemy_def_limbs = value;
        }
    }
    ObscuredFloat enemy_def_limbs;


    WeaponData m_weaponData;
    public WeaponData WeaponData
    {
        get
        {
            return m_weaponData;
        }
        set
        {
            m_weaponData = value;
        }
    }

    /// <summary>
    /// -1 means the value has not been read yet. WpnPower fills it from the weapon's fire power on
    /// first access, and InitEnemyData resets it to -1 after loading a new weapon.
    /// </summary>
    ObscuredFloat m_wpnPower = -1;

    public ObscuredFloat WpnPower
    {
        get
        {
            // With no WeaponData set, the sentinel stays -1 and is returned as is.
            if (m_wpnPower == -1)
            {
                if (m_weaponData != null)
                {
                    m_wpnPower = m_weaponData.Weapon_fire_power;
                }
            }
            return m_wpnPower;
        }

        set
        {
            m_wpnPower = value;
        }
    }

    ObscuredFloat item_power;
    public ObscuredFloat Item_power
    {
        get
        {
            return item_power;
        }
        set
        {
            item_power = value;
        }
    }

    ItemUseData m_itemData;
    public ItemUseData ItemData
    {
        get
        {
            return m_itemData;
        }
        set
        {
            m_itemData = value;
        }
    }

    /// <summary>
    /// Stop clears this flag for every type except ZOMBIE_BOMB.
    /// </summary>
    ObscuredBool m_loaded;
    public ObscuredBool Loaded
    {
        get
        {
            return m_loaded;
        }
        set
        {
            m_loaded = value;
        }
    }

    /// <summary>
    /// Makes EscapeSucess send GAMEFAIL_MODE only once per instance. Nothing in this class resets
    /// it, SetData included.
    /// </summary>
    private ObscuredBool m_IsEscaped = false;

    ObscuredString m_arrived = "-1";
    public ObscuredString Arrived
    {
        get
        {
            return m_arrived;
        }
        set
        {
            m_arrived = value;
        }
    }

    /// <summary>
    /// guideStart parses this with int.Parse, so it must hold an integer string; the default "-1"
    /// yields -1.
    /// </summary>
    ObscuredString m_killed = "-1";
    public ObscuredString Killed
    {
        get
        {
            return m_killed;
        }
        set
        {
            m_killed = value;
        }
    }

    ObscuredInt m_guideKilled = -1;
    public ObscuredInt guideKilled
    {
        get
        {
            return m_guideKilled;
        }
        set
        {
            m_guideKilled = value;
        }
    }

    /// <summary>
    /// Sent with guide events: joined with elapsed whole seconds in Update, and on its own in
    /// DelaySendDeadGuide.
    /// </summary>
    ObscuredString m_guideId = "-1";
    public ObscuredString guideId
    {
        get
        {
            return m_guideId;
        }
        set
        {
            m_guideId = value;
        }
    }

    ObscuredString m_guidfire = "-1";
    public ObscuredString GuidFire
    {
        get
        {
            return m_guidfire;
        }
        set
        {
            m_guidfire = value;
        }
    }

    ObscuredInt m_guidBlood1 = 0;
    public ObscuredInt GuidBlood1
    {
        get
        {
            return m_guidBlood1;
        }
        set
        {
            m_guidBlood1 = value;
        }
    }

    ObscuredInt m_guidBlood1_guide = 0;
    public ObscuredInt GuidBlood1Guide
    {
        get
        {
            return m_guidBlood1_guide;
        }
        set
        {
            m_guidBlood1_guide = value;
        }
    }

    /// <summary>
    /// Starts as an empty array rather than null.
    /// </summary>
    string[] m_borndelay = new string[0];
    public string[] Borndelay
    {
        get
        {
            return m_borndelay;
        }
        set
        {
            m_borndelay = value;
        }
    }
    //波次
    ObscuredInt m_wave;
    public ObscuredInt Wave
    {
        get
        {
            return m_wave;
        }
        set
        {
            m_wave = value;
        }
    }

    /// <summary>
    /// While true, Update accumulates m_allTime and reports each new whole second to the guide
    /// system.
    /// </summary>
    public ObscuredBool m_isUpdate = false;        //在update中去设置角色命令更新动画数据是否已经过发布了？
    /// <summary>
    /// Starts at -1, so the first updated frame, whose whole second is 0, already differs and sends
    /// an event.
    /// </summary>
    public ObscuredInt m_oldBornTime = -1;      //记录上一个切换到动画的值 
    public ObscuredFloat m_allTime = 0;         //一共等待的时间
    Animator m_animator;
    public Animator Animator
    {
        get
        {
            return m_animator;
        }
        set
        {
            m_animator = value;
        }
    }

    protected AudioSource m_Audio;
    public AudioSource Audio
    {
        get
        {
            return m_Audio;
        }
    }

    /// <summary>
    /// Every child rigidbody. They stay kinematic while the enemy is alive and are released on
    /// death so the body falls as a ragdoll.
    /// </summary>
    Rigidbody[] m_rigibodys;

    /// <summary>
    /// Items for PVE robots. InitEnemyData appends one entry per '|'-separated item ID each time it
    /// runs for a robot.
    /// </summary>
    public List<ItemUseData> pve_items = new List<ItemUseData>();

    Vector3 m_nextTarget;
    public Vector3 NextTarget
    {
        get
        {
            return m_nextTarget;
        }
        set
        {
            m_nextTarget = value;
        }
    }
    HitPoint m_hitPoint;
    public HitPoint HitPoint
    {
        get
        {
            return m_hitPoint;
        }
    }

    BodyPoint[] m_bodyPoint;
    public BodyPoint[] BodyPoint
    {
        get
        {
            return m_bodyPoint;
        }

        set
        {
            m_bodyPoint = value;
        }
    }

    /// <summary>
    /// Filled in Awake by the same query as m_bodyPoint. Dead pushes the rigidbodies of these
    /// points when the enemy dies.
    /// </summary>
    public BodyPoint[] m_bodys;
    Shooter m_shooter;
    public Shooter Shooter
    {
        get
        {
            return m_shooter;
        }

        set
        {
            m_shooter = value;
        }
    }

    private BehaviorTree m_behaviorTree;

    public BehaviorTree BehaviorTree
    {
        get
        {
            return m_behaviorTree;
        }

        set
        {
            m_behaviorTree = value;
        }
    }

    private NavMeshAgent m_navMeshAgent;
    public NavMeshAgent NavMeshAgent
    {
        get
        {
            return m_navMeshAgent;
        }

        set
        {
            m_navMeshAgent = value;
        }
    }

    RightHand m_rhand;
    public RightHand Rhand
    {
        get
        {
            return m_rhand;
        }
        set
        {
            m_rhand = value;
        }
    }

    Transform m_firealert;
    LaserOwer m_laserOwner;
    public LaserOwer LaserOwner
    {
        get
        {
            return m_laserOwner;
        }
    }

    MuzzleFlashOwer m_MuzzleFlashOwer;
    public MuzzleFlashOwer MuzzleFlashOwer
    {
        get
        {
            return m_MuzzleFlashOwer;
        }
    }

    RPGGun m_rpgGun;
    public RPGGun RpgGun
    {
        get
        {
            return m_rpgGun;
        }
        set
        {
            m_rpgGun = value;
        }
    }

    ShrapnelGun m_shrapnelGun;
    public ShrapnelGun ShrapnelGun
    {
        get
        {
            return m_shrapnelGun;
        }
        set
        {
            m_shrapnelGun = value;
        }
    }
    /// <summary>
    /// Carrier object for the shrapnel gun, created once by initShrapnelGun and reused on later
    /// calls.
    /// </summary>
    GameObject m_shrapnelGunPrefab;

    public GameObject m_FireBomb;

    ObscuredFloat m_delayActive;
    public ObscuredFloat DelayActive
    {
        get
        {
            return m_delayActive;
        }
        set
        {
            m_delayActive = value;
        }
    }

    E_ENEMY_STATE m_enemyState;
    public E_ENEMY_STATE State
    {
        get
        {
            return m_enemyState;
        }
        set
        {
            m_enemyState = value;
        }
    }

    /// <summary>
    /// Hit-zone multipliers from defense row "1", used by the lazy Enemy_def_* getters.
    /// </summary>
    ObscuredFloat def_head;
    ObscuredFloat def_body;
    ObscuredFloat def_limbs;

    /// <summary>
    /// Effect instance used by UAV, HELICOPTER, FORT and FORTRESS types. It is created once and
    /// reused across SetData calls; BasicDead detaches and shows it when a UAV dies.
    /// </summary>
    private GameObject m_ef_expolsion;
    public Transform m_namep;

    public PveRoleData PveRoleData
    {
        get
        {
            return m_pveRoleData;
        }
        set
        {
            m_pveRoleData = value;
        }
    }
    PveRoleData m_pveRoleData;

    ObscuredBool m_isArrived = false;
    public ObscuredBool IsArrived
    {
        get
        {
            return m_isArrived;
        }
        set
        {
            m_isArrived = value;
        }
    }

    /// <summary>
    /// Starts true. Dead and ResetState set it true, and IsDead reports it.
    /// </summary>
    ObscuredBool m_enemyDead = true;
    public ObscuredBool EnemyDead
    {
        get
        {
            return m_enemyDead;
        }
        set
        {
            m_enemyDead = value;
        }
    }

    /// <summary>
    /// Does work only while m_isUpdate is set. Frame time is summed and compared on whole seconds,
    /// so the guide event fires once per second boundary and only in a fight scene. For example,
    /// going from 0.98 to 1.01 changes the whole second from 0 to 1 and sends guideId + "|1".
    /// </summary>
    void Update()
    {
        if (m_isUpdate)
        {
            m_allTime = (ObscuredFloat)((float)m_allTime + Time.deltaTime);
            if ((int)m_allTime != (int)m_oldBornTime)
            {
                m_oldBornTime = (int)m_allTime;
                if (GuideSystem.Instance().isFightScene())
                {
                    vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "EnemyBornTime", guideId + "|" + (int)m_allTime);

                }
            }
        }
    }
    /// <summary>
    /// Runs once per instance, before CreateEnemy can be called, and sets up the components the
    /// later steps rely on.
    /// </summary>
    void Awake()
    {
        // Inactive children are included, so every collider on an Enemy, People or Partner layer
        // is mapped to this root object in ColliderCache. Hit code can then resolve a collider to
        // its enemy.
        Collider[] colliders = GetComponentsInChildren<Collider>(true);
        for (int i = 0; i < colliders.Length; i++)
        {
            int layer = colliders[i].gameObject.layer;
            if (layer == Layers.Enemy || layer == Layers.People || layer == Layers.Partner)
            {
                ColliderCache.Instance.Add(colliders[i].gameObject, gameObject);
            }
        }

        m_Audio = GetComponent<AudioSource>();
        m_hitPoint = GetComponentInChildren<HitPoint>();
        m_bodyPoint = GetComponentsInChildren<BodyPoint>();
        m_animator = GetComponentInChildren<Animator>();
        // Assumes an Animator exists in the children. It is switched off at once; Stop and
        // Disappear also turn it off.
        m_animator.enabled = false;

        m_rhand = GetComponentInChildren<RightHand>();
        // Only enemies with a RightHand get the gun rig. Without one, m_laserOwner, m_shooter and
        // m_rpgGun stay null, yet CreateAlert, SetCowBoyWeaponPos and Attack read them.
        if (m_rhand)
        {
            // The gunfire prefab is parented to the hand at a fixed local offset with a 90-degree
            // X rotation. The laser, muzzle flash and Shooter used for firing all come from this
            // instance.
            GameObject inst = Instantiate(Resources.Load("effect/ef_gunfire"), m_rhand.transform.position, m_rhand.transform.rotation) as GameObject;
            inst.transform.SetParent(m_rhand.transform);
            inst.transform.localPosition = new Vector3(0, -0.679f, 0.090f);
            inst.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
            inst.transform.localScale = Vector3.one;
            m_laserOwner = inst.GetComponentInChildren<LaserOwer>();
            m_MuzzleFlashOwer = inst.GetComponentInChildren<MuzzleFlashOwer>();
            m_shooter = inst.GetComponent<Shooter>();

            // The RPG launcher is created for every enemy with a hand but left inactive;
            // CreateWeapon shows it only for RPG and COWBOY types.
            GameObject inst_rpg = Instantiate(Resources.Load("items/RPG_Gun"), m_rhand.transform.position, m_rhand.transform.rotation) as GameObject;
            inst_rpg.transform.SetParent(m_rhand.transform);
            inst_rpg.SetActive(false);
            m_rpgGun = inst_rpg.GetComponent<RPGGun>();
        }

        m_navMeshAgent = GetComponent<NavMeshAgent>();
        m_behaviorTree = GetComponent<BehaviorTree>();
        m_bodys = GetComponentsInChildren<BodyPoint>();
        //碰撞指数
        gameObject.layer = Layers.Enemy;
        // Placeholder HP until InitEnemyData loads real values. The fields are written directly,
        // so no HP event is sent.
        enemy_HP = 100;
        enemy_CurrentHp = 100;

        // Ragdoll bodies start kinematic so physics does not move the living enemy. BasicDead
        // releases them.
        m_rigibodys = this.GetComponentsInChildren<Rigidbody>();
        for (int i = 0; i < m_rigibodys.Length; i++)
        {
            Rigidbody rigibody = m_rigibodys[i];
            rigibody.isKinematic = true;
        }

        // Paired with the Unregister in OnDestroy, so the event system keeps no handler for a
        // destroyed object.
        vp_TargetEvent<Transform>.Register(gameObject, EventName.ENEMY_HIT_EFFECT, HitEffect);


        //如果怪物胳膊碰到玩家给个弹力
        gameObject.AddComponent<DropHand>();
        gameObject.AddComponent<EnemyFactor>();
    }

    /// <summary>
    /// Requires m_rhand. The carrier object is created on the first call only; each call then
    /// re-parents it under the hand, hides it and re-initialises the ShrapnelGun.
    /// </summary>
    public void initShrapnelGun()
    {
        if (m_shrapnelGunPrefab == null)
        {
            m_shrapnelGunPrefab = new GameObject();
            m_shrapnelGunPrefab.AddComponent<ShrapnelGun>();
        }
        m_shrapnelGunPrefab.transform.SetParent(m_rhand.transform);
        m_shrapnelGunPrefab.SetActive(false);
        this.m_shrapnelGun = m_shrapnelGunPrefab.GetComponent<ShrapnelGun>();
        this.m_shrapnelGun.Init();

    }

    void OnDestroy()
    {
        vp_TargetEvent<Transform>.Unregister(gameObject, EventName.ENEMY_HIT_EFFECT, HitEffect);
    }

    /// <summary>
    /// Unity runs Start after the code that instantiated the object returns. A CreateEnemy call
    /// made straight after Instantiate therefore finds m_namep still null inside SetData, and this
    /// method creates the plate and sends ENEMY_NAME_CREATE itself. Later SetData calls on a reused
    /// enemy reactivate and re-announce the same plate.
    /// </summary>
    void Start()
    {
        GameObject ip_rolePlate = Instantiate(Resources.Load("actor/common/EnemyPlate"), transform.position, transform.rotation) as GameObject;
        m_namep = ip_rolePlate.transform;
        m_namep.SetParent(transform);
        vp_TargetEvent<EnemyModel>.Send(m_namep, EventName.ENEMY_NAME_CREATE, this, vp_TargetEventOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Reports the level as failed when this target escapes. The flag stops repeated calls from
    /// sending GAMEFAIL_MODE again.
    /// </summary>
    public void EscapeSucess()
    {
        if (!m_IsEscaped)
        {
            vp_GlobalEvent<EnemyModel>.Send(EventName.GAMEFAIL_MODE, this);
            m_IsEscaped = true;
        }
    }

    /// <summary>
    /// Order matters. SetData loads enemy_type and WeaponData, which CreateAlert and CreateWeapon
    /// branch on, and CreateAlert also reads m_laserOwner from Awake.
    /// </summary>
    public void CreateEnemy(string enemy_ID)
    {
        SetData(enemy_ID);
        CreateAlert();
        CreateWeapon();
        gameObject.AddComponent<HitHand>();
    }

    #region Effect
    /// <summary>
    /// 激活解除士兵无敌状态的特效
    /// </summary>
    /// <param name="a"></param>
    private void ActiveEffect(bool a)
    {
        // Passing false to GetComponentsInChildren returns only effect objects that are currently
        // active.
        InviccibleEffect[] all = transform.GetComponentsInChildren<InviccibleEffect>(false);
        foreach (InviccibleEffect item in all)
        {
            item.gameObject.SetActive(a);
        }
    }
    #endregion

    #region SetData
    /// <summary>
    /// 初始化角色数据
    /// 设置角色数据
    /// </summary>
    public void SetData(string enemy_ID)
    {
        // Reinitialises the enemy for a spawn or respawn. It resets the state to Normal, hides
        // invincibility effects, reloads table data, clears arrival, runs type-specific setup,
        // shows the name plate, resets the muzzle effect and sends RESURGENCE on this object. It
        // can run again on a reused object, so each step restores what death changed.
        State = E_ENEMY_STATE.Normal;
        this.enemy_ID = enemy_ID;
        ActiveEffect(false);
        InitEnemyData();
        IsArrived = false;

        //无人机设置

        if (enemy_type == (int)E_ENEMY_TYPE.UAV ||
            enemy_type == (int)E_ENEMY_TYPE.HELICOPTER ||
            enemy_type == (int)E_ENEMY_TYPE.FORT ||
            enemy_type == (int)E_ENEMY_TYPE.FORTRESS)
        {
            // The effect is created on first use only and re-parented under HitPoint on every
            // call, so this branch needs a HitPoint child.
            if (m_ef_expolsion == null)
            {
                m_ef_expolsion = Instantiate(Resources.Load("effect/ef_m009_uav_idle"), Vector3.zero, Quaternion.identity) as GameObject;
            }
            m_ef_expolsion.SetActive(false);
            m_ef_expolsion.transform.SetParent(HitPoint.transform);
            m_ef_expolsion.transform.localPosition = Vector3.zero;
            m_ef_expolsion.transform.localScale = Vector3.one;

        }
        else
        {
            // Ground types start with the nav agent off; MoveByNavAgent turns it on when movement
            // is wanted.
            if (enemy_type == (int)E_ENEMY_TYPE.COWBOY)
            {
                SetCowBoyWeaponPos();
            }
            m_navMeshAgent.enabled = false;

            //TANK的数据设置
            if (enemy_type == (int)E_ENEMY_TYPE.TANK ||
                enemy_type == (int)E_ENEMY_TYPE.FORT
                )
            {
                // Restores the white tint, undoing the black colour BasicDead applies one second
                // after a tank dies.
                SetTankDeadState(Color.white);
            }
        }


        if (m_namep)
        {
            m_namep.gameObject.SetActive(true);
            vp_TargetEvent<EnemyModel>.Send(m_namep, EventName.ENEMY_NAME_CREATE, this, vp_TargetEventOptions.DontRequireReceiver);
        }

        if (m_shooter)
        {
            m_shooter.ShowEffect(1);
        }
        vp_TargetEvent.Send(gameObject, EventName.RESURGENCE, vp_TargetEventOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Moves the gun rig (the laser owner's parent) to a fixed cowboy pose. Needs the rig built in
    /// Awake.
    /// </summary>
    private void SetCowBoyWeaponPos()
    {
        Transform wpnTrans = m_laserOwner.transform.parent;
        wpnTrans.localPosition = new Vector3(0, -1.11f, 0.81f);
        wpnTrans.localRotation = Quaternion.Euler(new Vector3(47.2f, 0, 0));
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitEnemyData()
    {
        // Fills every stat from config tables in a fixed order. The enemy row comes first because
        // it supplies enemyAI_ID for the AI rows and wpn_all_ID for the weapon. PVE robots then
        // override HP, defence and weapon before weapon and item data are built from them.
        enemy_model = (ObscuredString)enemy.Instance().getById(enemy_ID, "enemy_model");
        enemy_type = enemy.Instance().getIntById(enemy_ID, "enemy_type");
        enemy_name = enemy.Instance().getById(enemy_ID, "enemy_name");
        enemy_LV = enemy.Instance().getById(enemy_ID, "enemy_LV");
        enemy_HP = enemy.Instance().getFloatById(enemy_ID, "enemy_HP");
        enemy_def = enemy.Instance().getFloatById(enemy_ID, "enemy_def");
        // Writing the field directly keeps CHANGEENEMYHP from firing mid-load. It is set again
        // after the robot override below.
        enemy_CurrentHp = enemy_HP;
        enemy_speed = enemy.Instance().getFloatById(enemy_ID, "enemy_speed");
        enemy_atk = enemy.Instance().getFloatById(enemy_ID, "enemy_atk");
        enemyAI_ID = enemy.Instance().getById(enemy_ID, "enemyAI_ID");

        Enemy_HitRate = enemy.Instance().getFloatById(enemy_ID, "hit_probability");


        aim_lowerlimit = enemyAI.Instance().getFloatById(enemyAI_ID, "aim_lowerlimit");
        aim_upperlimit = enemyAI.Instance().getFloatById(enemyAI_ID, "aim_upperlimit");
        aim_reload = enemyAI.Instance().getFloatById(enemyAI_ID, "aim_reload");
        aim_move = enemyAI.Instance().getFloatById(enemyAI_ID, "aim_move");
        reload_yes = enemyAI.Instance().getFloatById(enemyAI_ID, "reload_yes");
        reload_no = enemyAI.Instance().getFloatById(enemyAI_ID, "reload_no");
        shot_lowerlimit = enemyAI.Instance().getFloatById(enemyAI_ID, "shot_lowerlimit");
        shot_upperlimit = enemyAI.Instance().getFloatById(enemyAI_ID, "shot_upperlimit");
        shot_stay = enemyAI.Instance().getFloatById(enemyAI_ID, "shot_stay");
        shot_move = enemyAI.Instance().getFloatById(enemyAI_ID, "shot_move");
        shot_fire = enemyAI.Instance().getFloatById(enemyAI_ID, "shot_fire");
        shot_other = enemyAI.Instance().getFloatById(enemyAI_ID, "shot_other");
        gap_lowerlimit = enemyAI.Instance().getFloatById(enemyAI_ID, "gap_lowerlimit");
        gap_upperlimit = enemyAI.Instance().getFloatById(enemyAI_ID, "gap_upperlimit");


        aim_crouch = enemyAI.Instance().getFloatById(enemyAI_ID, "aim_crouch");
        shot_crouch = enemyAI.Instance().getFloatById(enemyAI_ID, "shot_crouch");


        aim_delay_lowerlimit = enemyAI.Instance().getFloatById(enemyAI_ID, "aim_delay_lowerlimit");
        aim_delay_upperlimit = enemyAI.Instance().getFloatById(enemyAI_ID, "aim_delay_upperlimit");


        idle_lowerlimit = enemyAI.Instance().getFloatById(enemyAI_ID, "idle_lowerlimit");
        idle_upperlimit = enemyAI.Instance().getFloatById(enemyAI_ID, "idle_upperlimit");
        move_idle = enemyAI.Instance().getFloatById(enemyAI_ID, "move_idle");
        aim_idle = enemyAI.Instance().getFloatById(enemyAI_ID, "aim_idle");
        hurt_dodge = enemyAI.Instance().getFloatById(enemyAI_ID, "hurt_dodge");

        atk_distance = enemyAI.Instance().getFloatById(enemyAI_ID, "atk_distance");



        // Every enemy shares defense row "1" for zone multipliers. The cached zone values are
        // cleared so the getters recompute them from the new enemy_def.
        def_head = defense.Instance().getFloatById("1", "def_head");
        def_body = defense.Instance().getFloatById("1", "def_body");
        def_limbs = defense.Instance().getFloatById("1", "def_limbs");
        enemy_def_head = 0;
        enemy_def_body = 0;
        enemy_def_limbs = 0;


        wpn_all_ID = enemy.Instance().getById(enemy_ID, "wpn_all_ID");

        PveRoleData = new PveRoleData();
        PveRoleData.m_team = E_PVP_TEAM.None;
        if (this.enemy_type == (int)E_ENEMY_TYPE.PVE_ROBOT)
        {
            // Integer Random.Range excludes the upper bound, giving 1 to 14. Single digits get a
            // leading zero, so 7 becomes "07" while 12 stays "12".
            string skin_id = UnityEngine.Random.Range(1, 15).ToString();
            skin_id = skin_id.Length >= 2 ? skin_id : string.Format("0{0}", skin_id);

            // Robot HP and defence scale the PVE player HP and the player's total defence by
            // PveCoe; for example, 1000 HP with a coefficient of 1.2 gives 1200.
            this.enemy_HP = PveManager.Instance.PvePlayerHp * (float)PveManager.Instance.PveCoe;
            this.enemy_def = PlayerDataManager.GetInstance().m_playerData.hero_total_def * (float)PveManager.Instance.PveCoe;
            // The weapon ID is "611" followed by the two-digit skin and the mode ID; skin "07"
            // with a mode ID of 3 gives "611073".
            this.wpn_all_ID = string.Format("611{0}{1}", skin_id, PveManager.Instance.GetModeId());
            // Each '|'-separated item ID becomes an ItemUseData whose lower and upper damage are
            // both set to the mode's items_demage value, replacing the item's own range.
            foreach (var item_id in enemy.Instance().getById(enemy_ID, "item_ID").Split(new char[] { '|' }))
            {
                var item_use = new ItemUseData();
                item_use.LoadDataById(item_id);
                item_use.Item_damage_lower = pve_level_mode.Instance().getFloatById(PveManager.Instance.GetModeId(), "items_demage");
                item_use.Item_damage_upper = pve_level_mode.Instance().getFloatById(PveManager.Instance.GetModeId(), "items_demage");
                pve_items.Add(item_use);
            }

            // Pre-increment: the manager's counter advances first and the new value becomes this
            // robot's ID.
            PveRoleData.m_id = ++PveManager.Instance.PveEnemyIndex;
            PveRoleData.m_name = RankManager.Instance.ComposeName().ToString();
            PveRoleData.m_kill = 0;
            PveRoleData.m_dead = 0;
            PveRoleData.m_weaponID = this.wpn_all_ID;
            PveRoleData.m_blood = this.enemy_HP;
            PveRoleData.m_attack = this.enemy_atk;
            PveRoleData.m_defend = this.Enemy_def;
            PveRoleData.m_team = E_PVP_TEAM.Player;
            // Grenade and RPG counts are each drawn from 2 to 5, because the upper bound is
            // excluded.
            PveRoleData.m_grenadeCount = UnityEngine.Random.Range(2, 6);
            PveRoleData.m_rpgCount = UnityEngine.Random.Range(2, 6);
            PveRoleData.m_score = 0;
            PveRoleData.m_isFirst = true;

            // Adds this robot to the manager's player team list; this happens every time
            // InitEnemyData runs for a robot.
            PveManager.Instance.PlayerTeam.Add(PveRoleData);

            gameObject.AddComponent<AIWarningHandler>();
        }

        // Re-synchronises current HP with max HP, which the robot branch may have changed.
        enemy_CurrentHp = enemy_HP;

        WeaponData = new WeaponData();
        m_weaponData.LoadDataById(wpn_all_ID);
        // Reset so that WpnPower reads the fire power of the weapon just loaded rather than a
        // cached value.
        m_wpnPower = -1;

        string item_ID;
        item_ID = enemy.Instance().getById(enemy_ID, "item_ID");
        item_power = enemy.Instance().getFloatById(enemy_ID, "item_power"); ;

        m_itemData = new ItemUseData();
        m_itemData.LoadDataById(item_ID);
        // The item damage range is scaled by item_power; for example, 10 to 20 with power 1.5
        // becomes 15 to 30.
        m_itemData.Item_damage_lower *= item_power;
        m_itemData.Item_damage_upper *= item_power;

        // Sent last so listeners see a fully loaded model.
        vp_TargetEvent<EnemyModel>.Send(gameObject, EventName.SET_ENEMY_OTHER_DATA, this, vp_TargetEventOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 装载敌人的AI行为树
    /// </summary>
    public void SetEnemyBehavior()
    {
        // Looks up the shared external behaviour for this enemy_type, so enemy_type must already
        // be loaded. The tree is enabled and then disabled straight away, so it is left disabled
        // after the call.
        BehaviorTree tree = GetComponent<BehaviorTree>();
        tree.ExternalBehavior = AIBehaviorTreeCache.Instance.Get(enemy_type);
        tree.EnableBehavior();
        tree.DisableBehavior();

    }
    /// <summary>
    /// 设置武器
    /// </summary>
    void CreateWeapon()
    {
        // Does nothing without a right hand. A model name that is null, empty or "-1" means no
        // visible gun model, but the laser and Shooter are still set up.
        if (m_rhand)
        {
            if (this.WeaponData.wpn_model != null && this.WeaponData.wpn_model != "-1" && this.WeaponData.wpn_model != string.Empty)
            {
                // A missing prefab is logged rather than thrown, and the rest of the setup
                // continues.
                var o = Resources.Load("items/" + this.WeaponData.wpn_model);
                if (o == null)
                {
                    Logger.LogError("Resources Can not find items/" + this.WeaponData.wpn_model);
                }
                else
                {
                    GameObject inst = Instantiate(o) as GameObject;
                    inst.transform.parent = m_rhand.transform;
                    inst.transform.localScale = Vector3.one;
                    inst.transform.localPosition = Vector3.zero;
                    inst.transform.localRotation = Quaternion.identity;


                    // These types keep the gun model under the hand but set it inactive.
                    if (enemy_type == (int)E_ENEMY_TYPE.UAV || enemy_type == (int)E_ENEMY_TYPE.COWBOY || enemy_type == (int)E_ENEMY_TYPE.ZOMBIE_THROW
                        || enemy_type == (int)E_ENEMY_TYPE.GOLDENENEMY || enemy_type == (int)E_ENEMY_TYPE.TANK || enemy_type == (int)E_ENEMY_TYPE.HELICOPTER
                        )
                    {
                        inst.SetActive(false);
                    }

                    if (enemy_type == (int)E_ENEMY_TYPE.PVE_ROBOT)
                    {
                        inst.AddComponent<PvpGun>();
                    }
                }
            }
            CreateLaser();

            // Robots take their shooting data from a PartnerManager on the same object; all other
            // types supply this model.
            if (enemy_type == (int)E_ENEMY_TYPE.PVE_ROBOT)
            {
                m_shooter.SetWeaponData(transform.GetComponent<PartnerManager>());
            }
            else
            {
                m_shooter.SetWeaponData(this);
            }

            if (enemy_type == (int)E_ENEMY_TYPE.RPG || enemy_type == (int)E_ENEMY_TYPE.COWBOY)
            {
                m_rpgGun.gameObject.SetActive(true);
            }
        }
    }


    /// <summary>
    /// 创建激光
    /// </summary>
    void CreateLaser()
    {
        // SNIPE and RPG enemies have wpn_type forced to 2 before the laser is built, whatever the
        // weapon row says. The laser is built on m_laserOwner.
        switch (enemy_type)
        {
            case (int)E_ENEMY_TYPE.SNIPE:
            case (int)E_ENEMY_TYPE.RPG:
                WeaponData.wpn_type = 2;
                break;
            default:
                break;
        }
        WeaponData.CreateLaser(this.gameObject, m_laserOwner.transform);
        m_laserOwner.SetLaserScope();
    }


    /// <summary>
    /// 创建开火通知预制体
    /// </summary>
    void CreateAlert()
    {
        // SNIPE, BOSSSHOOTER and UAV get one alert prefab and RPG another. Both spawn at the laser
        // owner, attach to the first BodyPoint and stay hidden until PlayAlert; other types leave
        // m_firealert null.
        if (enemy_type == (int)E_ENEMY_TYPE.SNIPE || enemy_type == (int)E_ENEMY_TYPE.BOSSSHOOTER || enemy_type == (int)E_ENEMY_TYPE.UAV)///狙击
        {
            GameObject alert = ResoucesLoading.Instance.Instantiate(ResoucesLoading.DIREN_YUJING_HONG, m_laserOwner.transform.position, m_laserOwner.transform.rotation);
            alert.transform.SetParent(this.BodyPoint[0].gameObject.transform);
            alert.SetActive(false);
            m_firealert = alert.transform;
        }
        else if (enemy_type == (int)E_ENEMY_TYPE.RPG)///RPG
        {
            GameObject alert = ResoucesLoading.Instance.Instantiate(ResoucesLoading.DIREN_YUJING_HUANG, m_laserOwner.transform.position, m_laserOwner.transform.rotation);
            alert.transform.SetParent(this.BodyPoint[0].gameObject.transform);
            alert.SetActive(false);
            m_firealert = alert.transform;
        }
    }
    /// <summary>
    /// 角色开枪播放警示
    /// </summary>
    public void PlayAlert()
    {
        // For the listed heavy types, RPGALERT is broadcast and, except for COWBOY and TANK, a
        // warning sound plays. Any type that has an alert object then shows it and plays its
        // particles.
        if (enemy_type == (int)E_ENEMY_TYPE.RPG || enemy_type == (int)E_ENEMY_TYPE.UAV || enemy_type == (int)E_ENEMY_TYPE.COWBOY
            || enemy_type == (int)E_ENEMY_TYPE.TANK || enemy_type == (int)E_ENEMY_TYPE.HELICOPTER || enemy_type == (int)E_ENEMY_TYPE.FORT
            )
        {
            if (enemy_type != (int)E_ENEMY_TYPE.COWBOY && enemy_type != (int)E_ENEMY_TYPE.TANK)
            {
                AudioMusicManager.Play3DEffectByID("fight_rpg_waring", audio);
            }
            vp_GlobalEvent.Send(EventName.RPGALERT);
        }
        if (m_firealert)
        {
            m_firealert.gameObject.SetActive(true);
            m_firealert.GetComponent<ParticleSystem>().Play();
        }
    }
    #endregion

    #region AI 数据
    /// <summary>
    /// 获取AI的float数据
    /// </summary>
    /// <param name="key">数据的KEY</param>
    public float GetAiFloatValue(string key)
    {
        // PVE robots read the pve_AI table and all others the enemyAI table, both by enemyAI_ID,
        // so the result depends on enemy_type already being loaded.
        CSVReader indexer = enemy_type == (int)E_ENEMY_TYPE.PVE_ROBOT ? ConfigManager.GetCsvData("pve_AI") : ConfigManager.GetCsvData("enemyAI");
        float any = indexer.getFloatById(this.enemyAI_ID, key);
        return any;
    }
    /// <summary>
    /// 获取AI的string数据
    /// </summary>
    /// <param name="key">数据的KEY</param>
    public string GetAiStrValue(string key)
    {
        // Uses the same table choice as GetAiFloatValue but returns the raw string.
        CSVReader indexer = enemy_type == (int)E_ENEMY_TYPE.PVE_ROBOT ? ConfigManager.GetCsvData("pve_AI") : ConfigManager.GetCsvData("enemyAI");
        string any = indexer.getById(this.enemyAI_ID, key);
        return any;
    }
    /// <summary>
    /// 获取道具数据
    /// </summary>
    public int GetItemValue()
    {
        // Parses the item_ID column of this enemy's row as an integer.
        int any = enemy.Instance().getIntById(this.enemy_ID, "item_ID");
        return any;
    }
    /// <summary>
    /// 获取怪物技能的值
    /// </summary>
    /// <param name="id"></param>
    /// <param name="param"></param>
    /// <returns></returns>
    public float GetSkillFloatValue(string id, string param)
    {
        // A value of -1 from the skill table is treated as unset and returned as 0.
        float value = boss_skill.Instance().getFloatById(id, param);
        if (value == -1)
        {
            value = 0;
        }
        return value;
    }

    #endregion

    #region SelfDead

    /// <summary>
    /// UAV, HELICOPTER, FORT and FORTRESS leave the nav agent as it is and lose animation.
    /// ZOMBIE_BOMB only stops navigating, so its animation keeps running. Every other type stops
    /// both navigation and animation.
    /// </summary>
    public void Stop()
    {
        switch ((E_ENEMY_TYPE)enemy_type)
        {
            case E_ENEMY_TYPE.UAV:
            case E_ENEMY_TYPE.HELICOPTER:
            case E_ENEMY_TYPE.FORT:
            case E_ENEMY_TYPE.FORTRESS:
                m_animator.enabled = false;
                this.m_loaded = false;
                break;
            case E_ENEMY_TYPE.ZOMBIE_BOMB://自爆
                m_navMeshAgent.enabled = false;
                break;
            default:
                m_navMeshAgent.enabled = false; ;
                m_animator.enabled = false;
                this.m_loaded = false;
                break;
        }
    }

    /// <summary>
    /// Death that did not come from a kill. ENEMYDEAD is broadcast, and BasicDead runs with killed
    /// true only for ZOMBIE_BOMB, so only that type plays death sounds here.
    /// </summary>
    public void SelfDead()
    {
        vp_GlobalEvent<EnemyModel>.Send(EventName.ENEMYDEAD, this);

        bool killed = false;
        if (enemy_type == (int)E_ENEMY_TYPE.ZOMBIE_BOMB)
        {
            killed = true;
        }
        BasicDead(killed);
    }
    /// <summary>
    /// Hides the enemy through Disappear 4 seconds later, without the rest of the death handling.
    /// </summary>
    public void RemoveSelf()
    {
        TimerUtil.In(4f, new TimerUtil.Callback(Disappear));
    }
    /// <summary>
    /// Shared death path for Dead and SelfDead. Stop runs first so navigation and animation no
    /// longer drive the body while the ragdoll or explosion plays.
    /// </summary>
    public void BasicDead(bool killed = true)
    {
        Stop();
        // On a golden level a kill plays the gold hit sound instead of a death voice; tanks get no
        // voice at all.
        if (killed && GlobalLevelData.Instance.IsGolden())
        {
            AudioMusicManager.PlayEffectByID("Goldman_Hit_01", audio, 0, false, false);
        }
        if (killed && !GlobalLevelData.Instance.IsGolden() && enemy_type != (int)E_ENEMY_TYPE.TANK)
        {
            PlayDeadVoice();
        }

        // The two guide events go out on short timers: the general one at 0.1 s and the per-guide
        // one at 0.15 s.
        TimerUtil.In(0.1f, new TimerUtil.Callback(SendGuidEvent));
        TimerUtil.In(0.15f, new TimerUtil.Callback(DelaySendDeadGuide));

        // Ordinary bodies become ragdolls when their rigidbodies stop being kinematic. Tanks,
        // forts and fortresses instead spawn an explosion and keep their bodies fixed.
        if (enemy_type != (int)E_ENEMY_TYPE.TANK &&
            enemy_type != (int)E_ENEMY_TYPE.FORT &&
            enemy_type != (int)E_ENEMY_TYPE.FORTRESS)
        {
            for (int i = 0; i < m_rigibodys.Length; i++)
            {
                Rigidbody rigibody = m_rigibodys[i];
                rigibody.isKinematic = false;
            }
        }
        else
        {
            GameObject bom = ResoucesLoading.Instance.Instantiate(ResoucesLoading.RPG_BOMB);
            bom.transform.rotation = transform.rotation;
            bom.transform.localRotation = Quaternion.Euler(270, 0, 0);
            // A fortress gets a four-times-larger explosion shifted 5.45 units back along world Z
            // and sends PVP_SHOW_TREASURYDESTROY. The other vehicles are blackened one second
            // later.
            if (enemy_type == (int)E_ENEMY_TYPE.FORTRESS)
            {
                bom.transform.position = transform.position - new Vector3(0, 0, 5.45f);
                bom.transform.localScale = new Vector3(4, 4, 4);

                vp_TargetEvent.Send(this, EventName.PVP_SHOW_TREASURYDESTROY, vp_TargetEventOptions.DontRequireReceiver);
            }
            else
            {
                bom.transform.position = transform.position;
                TimerUtil.In(1, new TimerUtil.ArgCallback(SetTankDeadState), Color.black);
            }
            // The explosion object is returned to the pool after 2 seconds.
            TimerUtil.In(2, new TimerUtil.ArgCallback(Disapear), bom);
        }

        //清理行为树中残留的目的地
        SharedVec3List nextPos = GlobalVariables.Instance.GetVariable("m_allNextTarget") as SharedVec3List;

        // Removes this enemy's target from the shared behaviour-tree list m_allNextTarget, so no
        // stale destination stays listed.
        nextPos.Value.Remove(NextTarget);

        // A UAV hides its model, detaches the effect so it stays where the UAV died, and pauses
        // the DOTween tweens on this transform.
        if (enemy_type == (int)E_ENEMY_TYPE.UAV)
        {
            Animator.gameObject.SetActive(false);

            m_ef_expolsion.transform.parent = null;
            m_ef_expolsion.SetActive(true);

            transform.DOPause();
        }

        // Forts and fortresses stay in place; every other type is hidden by Disappear after 4
        // seconds.
        if (enemy_type != (int)E_ENEMY_TYPE.FORT && enemy_type != (int)E_ENEMY_TYPE.FORTRESS)
        {

            TimerUtil.In(4f, new TimerUtil.Callback(Disappear));
        }

        vp_TargetEvent<EnemyModel>.Send(this, EventName.ENEMYDEAD, this, vp_TargetEventOptions.DontRequireReceiver);

        BehaviorUtil.DeadHand(this);
    }

    /// <summary>
    /// Timer callback that returns the explosion object to the resource pool.
    /// </summary>
    private void Disapear(object bom)
    {
        GameObject obj = bom as GameObject;
        ResoucesLoading.Instance.Remove(obj.transform);
    }

    /// <summary>
    /// Tints every mesh and skinned mesh material under the enemy. The object argument must be a
    /// Color: black after death, white on respawn. Reading .material gives each renderer its own
    /// material instance.
    /// </summary>
    internal void SetTankDeadState(object color)
    {
        MeshRenderer[] mrs = gameObject.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < mrs.Length; i++)
        {
            if (mrs[i] != null)
            {
                mrs[i].material.color = (Color)color;
            }
        }
        SkinnedMeshRenderer[] mss = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < mss.Length; i++)
        {
            if (mss[i] != null)
            {
                mss[i].material.color = (Color)color;
            }
        }
    }


    /// <summary>
    /// Kill entry point. iscrit selects the ragdoll push: 3 means explosion damage, values below 3
    /// are bullet hits, and values above 3 add no force.
    /// </summary>
    public void Dead(int iscrit, DamageInfo damage)
    {
        //把他的数据删除掉存在的数据恢复正常值
        this.m_isArrived = false;
        this.EnemyDead = true;
        if (this.m_namep != null)
        {
            this.m_namep.gameObject.SetActive(false);
        }

        ActiveEffect(false);

        // A ZOMBIE_BOMB only switches its behaviour tree to state 4 and returns, skipping the
        // normal death path here.
        if (enemy_type == (int)E_ENEMY_TYPE.ZOMBIE_BOMB)
        {
            m_behaviorTree.SetVariableValue("m_aiState", 4);
            return;
        }
        BasicDead();

        // Spiders re-enable their animator just long enough to cross-fade into the death state,
        // then turn it off after 2 seconds.
        if (this.enemy_type == (int)E_ENEMY_TYPE.SPIDER || this.enemy_type == (int)E_ENEMY_TYPE.SPIDER_SMALL)
        {
            this.Animator.enabled = true;
            this.Animator.CrossFade("Base Layer.death", 0.2f);
            TimerUtil.In(2, () =>
            {
                this.Animator.enabled = false;
            });
        }

        for (int i = 0; i < m_bodys.Length; i++)
        {
            Rigidbody scrip = m_bodys[i].rigidbody;
            // Body points without a rigidbody are skipped.
            if (scrip == null) continue;

            if (iscrit == 3)///RPG爆炸伤害
            {
                // Applies an explosion force of 1000 from the attacking item's position, with
                // radius 10 and upward modifier 3.
                scrip.AddExplosionForce(1000, damage.AttackItem.transform.position, 10, 3);
            }
            else if (iscrit < 3)///子弹伤害
            {
                ///弹弹速度
                float velocity = 1f;
                float vDis = 1f;
                // The push scales with the player's current weapon type. A sniper (type 2)
                // multiplies the horizontal push by 2.5 and the lift by 1.5; types 1, 3, 4 and any
                // other type keep 1.
                PlayerData data = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredInt type = data.WeaponData.wpn_type;
                if (type == 1)///手枪
                {
                    velocity = 1.0f;
                    vDis = 1;
                }
                else if (type == 2)///狙击枪
                {
                    velocity = 2.5f;
                    vDis = 1.5f;
                }
                else if (type == 3)///自动步枪
                {
                    velocity = 1;
                    vDis = 1;
                }
                else if (type == 4)///冲锋枪
                {
                    velocity = 1;
                    vDis = 1;
                }



                ///弹射力度
                Vector3 foce = Vector3.zero;
                // The direction runs from the main camera to the hit point, so bodies fly away
                // from the view.
                Vector3 position = damage.Hit.hit_pos - Camera.main.transform.position;
                Vector3 Normalize = position.normalized;

                // Horizontal strength is 6, 8 or 5 and lift is 3, 4 or 2 for iscrit 1, 2 and any
                // other value below 3. The lift replaces the direction's y rather than adding to
                // it; for example, a sniper hit with iscrit 2 gives 20 along the direction and y =
                // 6.
                if (iscrit == 1)
                {
                    foce = Normalize * 6 * velocity;
                    foce.y = 3.0f * vDis;
                }
                else if (iscrit == 2)
                {
                    foce = Normalize * 8 * velocity;
                    foce.y = 4.0f * vDis;
                }
                else
                {
                    foce = Normalize * 5 * velocity;
                    foce.y = 2.0f * vDis;
                }
                scrip.AddForce(foce, ForceMode.Impulse);
            }
        }
        #region 玩家击杀角色行为
        PlayerKilledHand(iscrit, damage);
        #endregion


    }

    /// <summary>
    /// Hides a dead enemy without destroying it. Bodies are frozen again, the object is moved to
    /// (-255, -255, -255), the animator object is turned off, the helicopter's zhongxin child is
    /// reset and the alert returns to the pool. Null checks allow for parts already destroyed.
    /// </summary>
    public void Disappear()
    {
        for (int i = 0; i < m_rigibodys.Length; i++)
        {
            Rigidbody rigibody = m_rigibodys[i];
            if (rigibody != null)
            {
                rigibody.isKinematic = true;
            }
        }
        if (transform)
        {

            transform.position = Vector3.one * -255;
        }
        if (m_animator)
        {
            m_animator.gameObject.SetActive(false);
            m_animator.cullingMode = AnimatorCullingMode.BasedOnRenderers;
        }
        if (enemy_type == (int)E_ENEMY_TYPE.HELICOPTER)
        {
            Transform zhongxin = transform.FindChild("helicopter/zhongxin");
            zhongxin.localPosition = new Vector3(0, -0.19f, 0);
            zhongxin.localEulerAngles = new Vector3(6.83f, 0, 0);
        }

        if (m_firealert)
        {
            ResoucesLoading.Instance.Remove(m_firealert);
        }


    }
    /// <summary>
    /// Only marks the enemy dead; the rest of the state is reset by SetData.
    /// </summary>
    public void ResetState()
    {
        EnemyDead = true;
    }


    /// <summary>
    /// 玩家杀了怪物的各种反应
    /// </summary>
    void PlayerKilledHand(int iscrit, DamageInfo damage)
    {
        // Only the listed damage types count as kills; any other type returns without sending
        // events.
        switch (damage.Type)
        {
            case DamageInfo.DamageType.OilExplosion:///火焰爆炸 火舌
            case DamageInfo.DamageType.PlayerBullet:///枪 子弹
            case DamageInfo.DamageType.PartnerBullet:
            case DamageInfo.DamageType.PlayerExplosion:///手雷
            case DamageInfo.DamageType.BuffDamage:///毒药
            case DamageInfo.DamageType.PartnerExplosion:

                int isHeadShot = 0;
                // A headshot is a hit on an object that has a HitPoint component and sits on the
                // Enemy layer.
                if (damage.Hit.hit.GetComponent<HitPoint>() && damage.Hit.hit.gameObject.layer == Layers.Enemy)
                {
                    isHeadShot = 1;
                }

                // Kills by partner bullets skip the death display and drop notification but still
                // broadcast ENEMYDEAD and add to the kill count.
                if (damage.Type != DamageInfo.DamageType.PartnerBullet)
                {
                    vp_GlobalEvent<EnemyModel, int>.Send(EventName.ENEMYDEAD_SHOW, this, isHeadShot);///角色死亡的霓虹灯
                    vp_TargetEvent<int, DamageInfo>.Send(this, EventName.NOTIFY_DROP, iscrit, damage, vp_TargetEventOptions.DontRequireReceiver);
                }

                vp_GlobalEvent<EnemyModel>.Send(EventName.ENEMYDEAD, this);

                GameStatistics.addKillEnemyCount(1);

                break;
        }
    }

    /// <summary>
    /// Plays the dead voice.
    /// </summary>
    void PlayDeadVoice()
    {
        // Silent while the time scale is below 0.5. Random.Range(1, 3) returns 1 or 2, so each of
        // the two clips plays about half the time. CURE uses the female clips, and KINGSHIELD
        // always plays one fixed clip.
        if (Time.timeScale < 0.5f)
        {
            return;
        }
        int random;
        if (enemy_type == (int)E_ENEMY_TYPE.CURE)
        {
            random = UnityEngine.Random.Range(1, 3);
            if (random <= 1)
            {
                AudioMusicManager.Play3DEffectByID("player_femaledie1", m_Audio);
            }
            else
            {
                AudioMusicManager.Play3DEffectByID("player_femaledie2", m_Audio);
            }
        }
        else if (enemy_type == (int)E_ENEMY_TYPE.KINGSHIELD)
        {
            AudioMusicManager.Play3DEffectByID("BOSS_dw_die", m_Audio);
        }
        else
        {
            random = UnityEngine.Random.Range(1, 3);
            if (random <= 1)
            {
                AudioMusicManager.Play3DEffectByID("player_die1", m_Audio);
            }
            else
            {
                AudioMusicManager.Play3DEffectByID("player_die2", m_Audio);
            }
        }
    }
    ///解决问题：在boss战倒数第二波死亡 立刻跳转到最后一波，立刻结束  导致延时的死亡事件发送不到监听处
    void DelaySendDeadGuide()
    {
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "EnemyDie", guideId);
    }

    //角色死亡触发事件
    public void guideStart()//创建引导
    {
        // int.Parse throws on a non-numeric Killed value; the default "-1" sends -1.
        vp_GlobalEvent<int>.Send("GUIDE_START", int.Parse(Killed));
    }
    /// <summary>
    /// Guide event sent for any enemy death, carrying "all" instead of the guide ID.
    /// </summary>
    void SendGuidEvent()
    {
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "EnemyDie", "all");
    }

    //角色开枪开火
    public void Attack()
    {
        // Needs m_shooter, which exists only for enemies with a RightHand.
        m_shooter.Fire();
    }

    #endregion

    #region 类型判断

    /// <summary>
    /// 判断角色是否是boss
    /// </summary>
    /// <returns></returns>
    public bool IsBoss()
    {
        // Eight types count as bosses: BOSSSHOOTER, COWBOY, KINGSHIELD, ZOMBIE_BOSS1, TANK,
        // HELICOPTER, FORTRESS and SPIDER. FORT and SPIDER_SMALL do not.
        EnemyModel enemy = this;
        return enemy.enemy_type == (int)E_ENEMY_TYPE.BOSSSHOOTER ||//boss狙
                enemy.enemy_type == (int)E_ENEMY_TYPE.COWBOY ||//牛仔
                enemy.enemy_type == (int)E_ENEMY_TYPE.KINGSHIELD ||//土王
                enemy.enemy_type == (int)E_ENEMY_TYPE.ZOMBIE_BOSS1 ||
                enemy.enemy_type == (int)E_ENEMY_TYPE.TANK ||
                enemy.enemy_type == (int)E_ENEMY_TYPE.HELICOPTER ||
                enemy.enemy_type == (int)E_ENEMY_TYPE.FORTRESS ||
                enemy.enemy_type == (int)E_ENEMY_TYPE.SPIDER;//蜘蛛
    }

    /// <summary>
    /// 判断角色是否是僵尸
    /// </summary>
    /// <returns></returns>
    public bool IsZombie()
    {
        EnemyModel enemy = this;
        // True for all six ZOMBIE_ types. HitEffect also uses it to choose the zombie hit effect.
        return enemy.enemy_type == (int)E_ENEMY_TYPE.ZOMBIE_BOMB ||
                        enemy.enemy_type == (int)E_ENEMY_TYPE.ZOMBIE_BOSS1 ||
                        enemy.enemy_type == (int)E_ENEMY_TYPE.ZOMBIE_NF1 ||
                        enemy.enemy_type == (int)E_ENEMY_TYPE.ZOMBIE_NM1 ||
                        enemy.enemy_type == (int)E_ENEMY_TYPE.ZOMBIE_SHEILD ||
                        enemy.enemy_type == (int)E_ENEMY_TYPE.ZOMBIE_THROW;
    }
    #endregion

    #region 飞机受伤事件
    /// <summary>
    /// Handler for ENEMY_HIT_EFFECT, registered in Awake. UAVs and zombies get a pooled hit effect
    /// parented to the hit transform and handed to DecalManager for timed removal. For every type,
    /// the hit object's renderer is then hidden.
    /// </summary>
    public void HitEffect(Transform hit)
    {
        if (enemy_type == (int)E_ENEMY_TYPE.UAV)
        {
            GameObject shot = ResoucesLoading.Instance.Instantiate(ResoucesLoading.EF_UAVHURT, hit.position, hit.rotation);
            shot.transform.parent = hit;
            //碰撞出的子弹孔定时销毁
            DecalManager.Instance.AddEffect(shot);
        }
        else if (IsZombie())
        {
            GameObject shot = ResoucesLoading.Instance.Instantiate(ResoucesLoading.EF_JIANGSHI, hit.position, hit.rotation);
            shot.transform.parent = hit;
            //碰撞出的子弹孔定时销毁
            DecalManager.Instance.AddEffect(shot);
        }
        hit.renderer.enabled = false;
    }

    #endregion

    #region NavMeshAgentMove

    /// <summary>
    /// Records whether a move was requested; it is not cleared when the agent reaches its
    /// destination.
    /// </summary>
    private bool _startNavAgentMove = false;
    // 寻路到目标点
    public void MoveByNavAgent(Vector3 moveTarget, float speed)
    {
        // Turns the agent on if needed, then sets the destination and speed. Rotation updates are
        // switched off, so the agent moves the enemy without turning it.
        if (!NavMeshAgent.isActiveAndEnabled)
        {
            NavMeshAgent.enabled = true;
        }
        _startNavAgentMove = true;
        NavMeshAgent.destination = moveTarget;
        NavMeshAgent.speed = speed;
        NavMeshAgent.updateRotation = false;
    }

    public void StopNavAgent()
    {
        if (m_navMeshAgent != null)
        {
            m_navMeshAgent.enabled = false;
        }
        _startNavAgentMove = false;
    }

    /// <summary>
    /// Reports only the requested state: it is true after StopNavAgent or before any move, not on
    /// arrival.
    /// </summary>
    public bool IsNavAgentStop()
    {
        return !_startNavAgentMove;
    }

    /// <summary>
    /// Turning the agent off when the object is disabled keeps an inactive enemy from holding an
    /// enabled agent.
    /// </summary>
    private void OnDisable()
    {
        if (m_navMeshAgent != null)
        {
            m_navMeshAgent.enabled = false;
        }
    }
    #endregion

    #region warMonoData

    private bool _isVisible = false;
    private int _moveEuqCount = 0;
    private Vector3 _currentNavPos = Vector3.zero;
    public Transform GetTrans()
    {
        return this.transform;
    }

    public ObscuredBool IsDead()
    {
        return this.EnemyDead;
    }

    public ObscuredBool IsPlayer()
    {
        return false;
    }

    public E_ENEMY_TYPE GetEnemyType()
    {
        return (E_ENEMY_TYPE)enemy_type;
    }

    /// <summary>
    /// PVE robots always count as visible. Other types use the flag set by Unity's OnBecameVisible
    /// and OnBecameInvisible renderer callbacks.
    /// </summary>
    public bool IsVisible()
    {
        if (this.enemy_type == (int)E_ENEMY_TYPE.PVE_ROBOT)
        {
            return true;
        }
        return _isVisible;
    }

    private void OnBecameVisible()
    {
        Debug.Log("On Visible!");
        _isVisible = true;
    }

    private void OnBecameInvisible()
    {
        Debug.Log("On InVisible!");
        _isVisible = false;
    }

    /// <summary>
    /// 1 aims at the HitPoint (head), 2 at the first BodyPoint, and any other value at the root. A
    /// missing node falls back to the root transform.
    /// </summary>
    public Transform GetAttackTransform(int head)
    {
        Transform any;
        if (head == 1)//头部
        {
            HitPoint node = this.HitPoint;
            any = node ? node.transform : this.transform;
        }
        else
        {
            if (head == 2)
            {
                if (this.BodyPoint != null && this.BodyPoint.Length > 0)
                {
                    BodyPoint node = this.BodyPoint[0];
                    any = node ? node.transform : this.transform;
                }
                else
                {
                    any = this.transform;
                }
            }
            else
            {
                any = this.transform;
            }
        }
        return any;
    }
    public Transform GetAttackTrans(int head)
    {
        return GetAttackTransform(head);
    }

    public string GetId()
    {
        return this.ID;
    }


    #endregion
}
