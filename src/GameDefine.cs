/*
 * Gathers the game's shared definitions in one class: compile-time constants for scene names,
 * record keys, sound names and tuning numbers; mutable static fields and lookup tables; nested
 * enums and plain data structs; and two checks on activity time windows. Most members are const,
 * so the compiler copies their values into each caller, and changing one means rebuilding every
 * user. MaxLevel, GAME_LANGUAGE, the two dictionaries and the two UDAct objects are static fields,
 * and every caller reads and writes the same instance. RoleActionType takes its numbers from
 * ActionEvent, so a value keeps its meaning when cast between the two enums. CheckActive and
 * CheckActiveByTurn only read SIGN_ACT and TURN_ACT, so those objects must already be filled in
 * when either check is called.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
/// <summary>
/// Every member is a const, a static field, a static method or a nested type, so callers use it
/// through the class name and never need an instance.
/// </summary>
public class GameDefine
{
    //////////////////////////////////////////////////////////////////////////
    // 游戏常量
    public const float DELAY_DISAPEAR_ENEMY = 4.0f;
    /// <summary>
    /// ACTIVE_APPID is a string while PVE_APPID is an int, so comparing either with an id of the
    /// other type needs a conversion first; for example, int.Parse(ACTIVE_APPID) gives 1.
    /// </summary>
    public const string ACTIVE_APPID = "1";
    public const int PVE_APPID = 2;

    public const string MENU_SCENE = "MenuScene";
    public const string TITLE_SCENE = "TitleScene";
    public const string PLAY_SCENE = "PlayScene_";

    /// <summary>
    /// These keys are inlined where they are used, so changing a value after data has been stored
    /// under it means the new string no longer finds the old entry.
    /// </summary>
    public const string MAX_INFINITE = "maxInfinite";
    public const string MAX_GOLDEN = "maxGolden";
    public const string MAX_ADVENTURE = "maxAdventure";
    public const string MAX_PVP1 = "maxPvp1";
    public const string MAX_PVE = "maxPve";

    public const float PveRebornTime = 10.0f;

    public const string GUID_BOSS_1_1_1 = "guid_boss_1_1_1";

    public const string GUIDSPECIAL = "m_guidspecial";
    //////////////////////////////////////////////////////////////////////////
// 游戏配置
    static public int MaxLevel = hero_up.Instance().getInt(hero_up.Instance().num() - 1, "hero_LV");
    public const int MONEY_UP_LINE = 9999999;


    //////////////////////////////////////////////////////////////////////////
    // 游戏数值设定
    public const int TurnActItemID = 7002;
    public const int MaxBaseRobNum = 5;
    public const int MaxBaseFinanceLV = 10; //维修
    public const int MaxBaseRankNum = 5; //改装
    public const int LevelMissionNum = 3;
    //////////////////////////////////////////////////////////////////////////
    // 语言包定义
    static public Dictionary<LANGUAGE, string> GamelanDir = new Dictionary<LANGUAGE, string>{
        {LANGUAGE.L_CHINESE, "Chinese"},
        {LANGUAGE.L_ENGLISH, "English"},
    };

    /// <summary>
    /// Shared and writable; it is meant as a key into GamelanDir, so GamelanDir[GAME_LANGUAGE]
    /// gives "Chinese" by default, and a LANGUAGE value with no entry there makes that indexer
    /// throw KeyNotFoundException.
    /// </summary>
    static public LANGUAGE GAME_LANGUAGE = LANGUAGE.L_CHINESE;
    //////////////////////////////////////////////////////////////////////////
    // 动画定义
    public const string ActionString = "State";
    public const string UpActionString = "UpState";
    /// <summary>
    /// Maps an action to its animator state name. An action with no entry here, such as E_CrouchAim,
    /// has no name, and an indexer lookup for it throws KeyNotFoundException.
    /// </summary>
    static public Dictionary<RoleActionType, string> m_ActionDir = new Dictionary<RoleActionType, string>{
        {RoleActionType.E_Fire, "FireTree"},
        {RoleActionType.E_Idle, "StandingAim"},
        {RoleActionType.E_Run, "RunTree"},
        {RoleActionType.E_RunForward, "run_forward"},
        {RoleActionType.E_RunRight, "RunRight"},
        {RoleActionType.E_RunLeft, "RunLeft"},
        {RoleActionType.E_Slide, "SlideTree"},
        {RoleActionType.E_SlideLeft,"CrouchLeftSlide"},
        {RoleActionType.E_SlideRight,"CrouchRightSlide"},
        {RoleActionType.E_Crouch, "CrouchTree"}, 
        {RoleActionType.E_CrouchLeft,"crouchleftforword"}, 
        {RoleActionType.E_CrouchRight,"crouchrightforword"}, 
        {RoleActionType.E_GrenadesAim, "AimGrenadeTree"},
        {RoleActionType.E_GrenadesFire, "FireGrenadeTree"},
        {RoleActionType.E_RPG_Aim, "aim_stand_RPG_right"},
        {RoleActionType.E_RPG_Fire, "fire_RPG_right"}, 
        {RoleActionType.E_Vectory, "victory"},
        {RoleActionType.E_Dead, "Dead"},
        {RoleActionType.E_UpIdle, "Empty"},
        {RoleActionType.E_UpEnable, "UpEnable"},
        {RoleActionType.E_SwapWeapon, "SwapWeapon"},
        {RoleActionType.E_Reload, "ReloadTree"},
        {RoleActionType.E_ReloadLeft, "ReloadLeft"},
        {RoleActionType.E_ReloadRight, "ReloadRight"},
        {RoleActionType.E_AvatarSkill, "AvatarDown"},
        {RoleActionType.E_SkillRelease,"SkillRelease"},
        {RoleActionType.E_SceneRun,"SceneRun"},
    };

    /// <summary>
    /// Shared mutable object that CheckActive reads on every call; until its status and time fields
    /// are set, the check has nothing meaningful to compare.
    /// </summary>
    static public UDAct SIGN_ACT = new UDAct();
    /// <summary>
    /// Same role as SIGN_ACT, but it is read by CheckActiveByTurn.
    /// </summary>
    static public UDAct TURN_ACT = new UDAct();


    //////////////////////////////////////////////////////////////////////////
    // 声效定义
    public const string MUSIC_BUTTON = "UI_button"; //按钮

    /// <summary>
    /// MUSIC_EQUIPLEVELUP holds the same string as UI_levelup_wpn, and MUSIC_BUTTON the same as
    /// UI_button, so either name of a pair reaches the same sound entry.
    /// </summary>
    public const string MUSIC_EQUIPLEVELUP = "UI_levelup_wpn"; //等级回退 
    public const string BG_out_music = "BG_out_music"; //外面的背景音乐

    public const string BG_in_music = "BG_in_music"; //游戏进行中背景音乐

    /// <summary>
    /// The stored value is spelled "BG_sucess", and any lookup uses that exact string, not the
    /// spelling of the constant's name.
    /// </summary>
    public const string BG_success = "BG_sucess"; //游戏成功

    public const string BG_fail = "BG_fail"; //游戏失败


    public const string wpn_MP5_reload = "wpn_MP5_reload";
    public const string wpn_MP5_ready = "wpn_MP5_ready";
    public const string wpn_MP5_fire = "wpn_MP5_fire";
    public const string wpn_AK_reload = "wpn_AK_reload";
    public const string wpn_AK_ready = "wpn_AK_ready";
    public const string wpn_AK_fire = "wpn_AK_fire";
    public const string wpn_M4_reload = "wpn_M4_reload";
    public const string wpn_M4_ready = "wpn_M4_ready";
    public const string wpn_M4_fire = "wpn_M4_fire";
    public const string wpn_sniper_reload = "wpn_sniper_reload";
    public const string wpn_sniper_ready = "wpn_sniper_ready";
    public const string wpn_sniper_fire = "wpn_sniper_fire";
    public const string wpn_switch = "wpn_switch";

    public const string Bullet_BodyImpact = "Bullet_BodyImpact";

    public const string Bullet_Impact1 = "Bullet_Impact1"; //水泥 有箭头
    public const string Bullet_Impact2 = "Bullet_Impact2"; //沙子 有箭头
    public const string Bullet_Impact3 = "Bullet_Impact3"; //木头 箭头/门 没箭头
    public const string Bullet_Impact4 = "Bullet_Impact4"; //泥土 箭头/门 没箭头
    public const string Bullet_Impact5 = "Bullet_Impact5"; //石头箭头/门 没箭头
    public const string Bullet_Impact6 = "Bullet_Impact6"; //泥土 箭头/门 没箭头

    public const string player_pain_small = "player_pain_small"; //s主角受伤
    public const string player_Dead = "player_Dead"; //主角死亡
    public const string player_footstep1 = "player_footstep1"; //主角脚步
    public const string player_footstep2 = "player_footstep2"; //主角脚步
    public const string player_footstep3 = "player_footstep3"; //主角脚步
    public const string player_footstep4 = "player_footstep4"; //主角脚步
    public const string player_footstep5 = "player_footstep5"; //主角脚步
    public const string player_die1 = "player_die1"; //主角倒地
    public const string player_die2 = "player_die2"; //主角倒地

    public const string UI_button = "UI_button"; //UI 按钮
    public const string UI_levelup_hero = "UI_levelup_hero"; //角色升级
    public const string UI_levelup_wpn = "UI_levelup_wpn"; //武器升级
    public const string UI_score = "UI_score";
    public const string UI_loading = "UI_loading"; //UI 弹出

    public const string fight_heart = "fight_heart"; //战斗提示 心跳
    public const string fight_bomb = "fight_bomb"; //战斗提示 炸弹倒计时
    public const string fight_head_shot = "fight_head_shot"; //爆头”
    public const string fight_yes = "fight_yes"; //“是”
    public const string fight_grenade_countdown = "fight_grenade_countdown"; //手雷倒数
    public const string fight_grenade_fly = "fight_grenade_fly"; //手雷飞行
    public const string fight_grenade_throw = "fight_grenade_throw"; //投掷 音效
    public const string fight_add_hp = "fight_add_hp"; //补充弹药
    public const string fight_rocket = "fight_rocket"; //火箭筒飞行
    public const string fight_wonderful = "fight_wonderful"; //精彩
    public const string fight_fabulous = "fight_fabulous"; //完美

    public const string combo_audio1 = "combo_3_killingspree";
    public const string combo_audio2 = "combo_5_dominating";
    public const string combo_audio3 = "combo_7_multikill";
    public const string combo_audio4 = "combo_9_unstoppable";

    public const string fight_bullet_fly = "fight_bullet_fly"; //子弹飞弹

    public const string Goldman_Hit_01 = "Goldman_Hit_01";
    public const string Gold_Fall_Ground_01 = "Gold_Fall_Ground_01";
    public const string Gold_Fall_Ground_02 = "Gold_Fall_Ground_02";

    public const string SkillReleaseMSG = "SkillReleaseMSG";

    public const string MESSAGE_GLOBAL = "GlobalMessageType";
    public const string MESSAGE_TARGET = "TargetMessageType";
    public const string Level_Text = "等级.";
    //////////////////////////////////////////////////////////////////////////
    // 游戏参数
    [Flags]
    public enum RoleActionType
    {
        /// <summary>
        /// Each member copies its number from the matching ActionEvent member, for example E_Fire
        /// is 2 and E_Vectory is 1000, so (ActionEvent)RoleActionType.E_Fire yields Event_Fire with
        /// no lookup table.
        /// </summary>
        E_UpEnable = (int)GameDefine.ActionEvent.Event_UpEnable,
        E_UpIdle = (int)GameDefine.ActionEvent.Event_UpIdle,
        E_Empty = (int)GameDefine.ActionEvent.Event_Empty,
        E_Idle = (int)GameDefine.ActionEvent.Event_Idle,
        E_Run = (int)GameDefine.ActionEvent.Event_Run,
        /// <summary>
        /// This is the only member with a literal number; no ActionEvent member has the value
        /// 10001, so casting it to ActionEvent gives an unnamed value.
        /// </summary>
        E_RunForward = 10001,
        E_Fire = (int)GameDefine.ActionEvent.Event_Fire,
        E_Crouch = (int)GameDefine.ActionEvent.Event_Crouch, //蹲下
        E_Reload = (int)GameDefine.ActionEvent.Event_Reload,
        E_SwapWeapon = (int)GameDefine.ActionEvent.Event_Swap,
        E_GrenadesAim = (int)GameDefine.ActionEvent.Event_GrendeAim,
        E_GrenadesFire = (int)GameDefine.ActionEvent.Event_GrendeFire,
        E_CrouchAim = (int)GameDefine.ActionEvent.Event_CrouchAim,
        E_Slide = (int)GameDefine.ActionEvent.Event_Slide,
        E_SlideRight = (int)GameDefine.ActionEvent.Event_SlideRight,
        E_SlideLeft = (int)GameDefine.ActionEvent.Event_SlideLeft,
        E_Dead = (int)GameDefine.ActionEvent.Event_Dead,
        E_RunRight = (int)GameDefine.ActionEvent.Event_RunRight,
        E_RunLeft = (int)GameDefine.ActionEvent.Event_RunLeft,
        E_CrouchRight = (int)GameDefine.ActionEvent.Event_CrouchRight,
        E_CrouchLeft = (int)GameDefine.ActionEvent.Event_CrouchLeft,
        E_ReloadRight = (int)GameDefine.ActionEvent.Event_ReloadRight, //蹲下换子弹
        E_ReloadLeft = (int)GameDefine.ActionEvent.Event_ReloadLeft,
        E_RPG_Aim = (int)GameDefine.ActionEvent.Event_RPGAim,
        E_RPG_Fire = (int)GameDefine.ActionEvent.Event_RPGFire,
        E_AvatarSkill= (int)GameDefine.ActionEvent.Event_AvatarSkill,
        E_SkillRelease = (int)GameDefine.ActionEvent.Event_SkillRelease,
        E_SceneRun = (int)GameDefine.ActionEvent.Event_SceneRun,
        E_Vectory = (int)GameDefine.ActionEvent.Event_Victory
    }

//角色动作
    [Flags]
    public enum ConditiopnID
    {
        /// <summary>
        /// C_NO is the only negative value; the others run from 0 to 3 without gaps.
        /// </summary>
        C_NO = -1,
        C_Reject = 0,
        C_Allow = 1,
        C_Break = 2,
        C_Force = 3
    }
    [Flags]
    public enum ActionEvent
    {
        /// <summary>
        /// The upper-body events and Event_Empty use negative numbers, which keeps them apart from
        /// the whole-body events that start at Event_Idle = 0.
        /// </summary>
        Event_UpEnable = -11,
        Event_UpIdle = -10,
        Event_Empty = -1,
        Event_Idle = 0,
        Event_Run = 1,
        Event_Fire = 2,
        Event_Crouch = 3,
        Event_Reload = 4,
        Event_Swap = 5,
        Event_GrendeAim = 6,
        Event_GrendeFire = 7,
        Event_CrouchAim = 8,
        Event_Slide = 9,
        Event_Dead = 10,
        Event_RunRight = 11,
        Event_RunLeft = 12,
        /// <summary>
        /// Side variants are numbered as the base event times ten plus 1 for right or 2 for left:
        /// Crouch 3 gives 31 and 32, Reload 4 gives 41 and 42, and Slide 9 gives 91 and 92.
        /// </summary>
        Event_CrouchRight = 31,
        Event_CrouchLeft = 32,
        Event_ReloadRight = 41,
        Event_ReloadLeft = 42,
        Event_SlideRight = 91,
        Event_SlideLeft = 92,
        Event_RPGAim = 100,
        Event_RPGFire = 101,
        Event_AvatarSkill = 102,
        Event_SkillRelease = 103,
        Event_SceneRun = 104,
        /// <summary>
        /// Event_ForceRun, Event_ForceCrouch and Event_Reborn have no RoleActionType counterpart,
        /// so casting them to that enum gives unnamed values, and m_ActionDir has no entry for
        /// them.
        /// </summary>
        Event_ForceRun = 998,
        Event_ForceCrouch = 999,
        Event_Victory = 1000,
        Event_Reborn = 1001
    }

    [Flags]
    public enum AIActType
    {
        /// <summary>
        /// Only Act_None has an explicit value; the rest count up from it, so Act_Idle is 1 and
        /// Act_RPGFire is 14. Inserting a member moves every later number, which matters anywhere
        /// these values are stored or compared as integers.
        /// </summary>
        Act_None = 0,
        Act_Idle,
        Act_Move,
        Act_Walk,
        Act_Run,
        Act_Dead,
        Act_Aim,
        Act_Fire,
        Act_Reload,
        Act_Call,
        Act_Flash,
        Act_FlashHide,
        Act_FlashShow,
        Act_RPGAim,
        Act_RPGFire
    }

    [Flags]
    public enum ActionEndType
    {
        T_End = 0, //正常结束
        /// <summary>
        /// Takes the next number after T_End, so it equals 1.
        /// </summary>
        T_Break //强制打断
    }


//////////////////////////////////////////////////////////////////////////
    // 武器信息
    [Flags]
    public enum LANGUAGE
    {
        /// <summary>
        /// The values of this enum are the keys of GamelanDir; a new member needs a matching entry
        /// there before it is used as GAME_LANGUAGE.
        /// </summary>
        L_CHINESE = 0,
        L_ENGLISH = 1
    }

    [Flags]
    public enum GunID
    {
        /// <summary>
        /// The numbers are explicit and not contiguous, for example 1109 and 1201 are skipped, so
        /// casting an id read from data gives an unnamed value when it is not listed, and
        /// Enum.IsDefined returns false for it.
        /// </summary>
        G_M4A1 = 1102,
        G_FAL = 1103,
        G_AK47 = 1104,
        G_SCAR = 1105,
        G_Dragon = 1106,
        G_SCAR_NewYear = 1107,
        G_MP5_Cloud = 1108,
        G_HellCrossBow = 1110,
        G_BioGun = 1111,
        G_Terminator = 1112,
        G_BlackDragon = 1113,
        G_BaiHu = 1114,
        G_FRF2 = 1202,
        G_YellowM82A1 = 1204,
        G_GaoSi = 1208,
        G_FightDragon = 1209,
        G_Electromagnetic = 1210,
        G_QingLong = 1211,
        G_MG4 = 1301,
        G_Phoenix = 1307,
        G_XuanWu = 1308
    }

    [Flags]
    public enum DRONE
    {
        D_1 = 101,
        D_2 = 201,
        D_3 = 202,
        D_4 = 203
    }


    [Flags]
    public enum RoleEquip
    {
        /// <summary>
        /// The values run from 0 to 5 with no gaps, one per equipment slot.
        /// </summary>
        E_Gless = 0,
        E_Helmet = 1,
        E_Armor = 2,
        E_Suit = 3,
        E_Boots = 4,
        E_gloves = 5,
    }


    [Flags]
    public enum E_GameState
    {
        /// <summary>
        /// The five states are numbered 0 to 4 in the order written.
        /// </summary>
        E_UI = 0,
        E_God = 1,
        E_Dead = 2,
        E_GamePlay = 3,
        E_GameOver = 4
    }

    [Flags]
    public enum CannonState
    {
        S_None = 0,
        S_Lock = 1,
        S_UnLock = 2,
        S_Scan = 3,
        S_Idle = 4,
        S_Fire = 5,
        S_Aim = 6,
        S_Die = 7
    }

    [Flags]
    public enum EN_UnitType
    {
        /// <summary>
        /// UnitNull is -1, and UnitMax takes the next number after UnitHonor, which is 5.
        /// </summary>
        UnitNull = -1,
        UnitRMB = 1,
        UnitDiamond = 2,
        UnitGold = 3,
        UnitHonor = 4,
        UnitMax
    }

    [Flags]
    public enum EN_ObjectType
    {
        ObjectDiamond = 1, //钻石
        ObjectGold = 2, //金币
        ObjectWeapen = 3, //武器
        ObjectItem = 4, //道具
        ObjectEnergy = 5, //体力
        ObjectVip = 6, //vip
        ObjectEquipUpMax = 7, //武器最高改装
        ObjectHonor = 8, //荣誉
        /// <summary>
        /// From here on, members take numbers by counting on from ObjectHonor = 8: ObjectTrueThing
        /// is 9, ObjectOther 10, ObjectModel 11, ObjectDrone 12 and ObjectMax 13.
        /// </summary>
        ObjectTrueThing, //真实物品
        ObjectOther, //其他
        ObjectModel, //模型
        ObjectDrone, //无人机
        ObjectMax
    }
    /// <summary>
    /// A value-type record; assigning it copies all three fields. objectNum is an ObscuredInt from
    /// the anti-cheat library, which converts implicitly to and from int.
    /// </summary>
    public struct ObjectInfo
    {
        public EN_ObjectType objectType;
        public int            objectId;
        public ObscuredInt    objectNum;
    }
    [Flags]
    public enum EN_WPN_TYPE
    {
        E_RIFE = 1, //步枪
        E_SNIPE = 2, //狙击枪
        E_MACHINE = 3, //机枪
        /// <summary>
        /// The numbering skips 4, so no weapon type has that value.
        /// </summary>
        E_KNIFE = 5
    }

    [Flags]
    public enum EN_ITEM_TYPE
    {
        E_Grenade = 1, //手雷
        E_RPG = 2, //炸弹
        E_CURE = 3, //回血
        E_PLAYER_ADD = 4, //素食者
        E_OIL = 5, //汽油
        E_RELIVE = 6, //复活
        E_CANNON = 7, //炮台
        E_BURN = 8, //燃烧炸弹
        E_AVATARBOMB = 9, //头像炸雷
        E_ZOMBIEBOMB = 10, //召唤僵尸
        E_SmogBomb = 11, //烟雾弹
        E_FlashBomb = 12, //闪光弹
        E_DropDown = 13, //空投补给
    }

    /// <summary>
    /// e_max is 10, one past the last real entry e_login = 9, and it can serve as a count of the
    /// values from 0 to 9.
    /// </summary>
    public enum DailyDataType
    {
        e_null = 0,
        e_showVip = 1, //第一次见某个vip
        e_fightLevel = 2, //某回合战斗开始
        e_useBuff = 3, //战斗中使用某个buff 
        e_headShoot = 4, //获得爆头n
        e_killNum = 5, //打死n个敌人
        e_weaponUp = 6, //武器升级n
        e_equipUp = 7, //装备改造升级n
        e_useItem = 8, //使用物品n
        e_login = 9, //登录n
        e_max = 10,
    }
    public enum E_EffectType
    {
        E_Cure = 0,
        E_Resurgence = 1,
        E_God = 2,
        E_Vectory = 3,
        E_BulletLine = 4,
        E_ChangeWeapon = 5
    }

    //////////////////////////////////////////////////////////////////////////
    //	角色信息
    [Flags]
    public enum CHARACTER
    {
        C_Wolf = 301,
        C_BladeGirl = 302,
        C_YueGirl = 303
    }
    // PVP结算评级（与 CardBoard.RefreshRating 的 1..5 对应 S..D）
    public enum PVP_Resultrating { S = 1, A, B, C, D }

    [Flags]
    public enum PveRoleID
    {
        P_Wolf = 111,
        P_BladeGirl = 113,
        P_YueGirl = 114
    }

    //////////////////////////////////////////////////////////////////////////
	[Flags]
    public enum EN_ItemType
    {
        ItemItem = 1,       //消耗品
        ItemComponent = 2,  //套装合成道具
        ItemMedal = 3,      //勋章
        ItemSpecialBullet = 4,      //特殊子弹
    }

    /// <summary>
    /// 渠道类型
    /// </summary>
	[Flags]
    public enum PHONE_CHANNEL
    {
        P_Collection = 1, //收藏送抽卡次数
        P_Turn = 2, //转盘抽卡
        P_CatDog = 3, //打猫打狗
        P_AdDraw = 4, //看视频送抽卡次数 （按ectype来表示 分别是 808 809 810）
        P_XuanWu = 5, //玄武炮
        P_BountyGold = 6, //赏金砸金蛋
        P_BountyCrack = 7,//赏金砸碎碎碎
    }
	
	[Flags]
    public enum EN_GoodType
    {
        //商品类型枚举
        GoodDiamond = 1, //限购商品
        GoodGold = 2, //神秘商店
        GoodWeapen = 3,  //武神坛
        GoodPresent = 4, //特惠礼包
        GoodCheap = 5,   //超值礼包
        GoodLease = 6,   //租赁
        /// <summary>
        /// Takes the next number after GoodLease = 6, so it equals 7.
        /// </summary>
        GoodMax
    }

	#region PC端存储结构
    /// <summary>
    /// //playerDate
    /// </summary>
    public struct P_PlayerInfo
	{
	    /// <summary>
	    /// All six fields use the anti-cheat library's types, which convert implicitly to int and
	    /// bool when they are read or assigned.
	    /// </summary>
	    public ObscuredInt   m_GoldMoney;
		public ObscuredInt   m_Diamonds;
		public ObscuredInt     m_TouchSen;
		public ObscuredBool    m_IsMusicClose;
		public ObscuredBool    m_IsEffectclose;
		public ObscuredBool    m_IsPopBuyUI;
	}

	/// <summary>
	/// //roleDate
	/// </summary>
	public  struct P_RoleData
	{
		public ObscuredInt  m_UniqueID;
		public ObscuredInt  m_roleID;
		public ObscuredInt  m_level;
		public ObscuredInt  m_curExp;
		/// <summary>
		/// The array is a reference inside a value type, so copying a P_RoleData copies only the
		/// reference: both copies share one array, and a fresh default struct holds null here until
		/// an array is assigned.
		/// </summary>
		public ObscuredInt []  m_equipID;
		
	}

	/// <summary>
	/// //weaponData
	/// </summary>
	public struct P_WeaponData
	{
        public ObscuredInt   m_UniqueID;
		public ObscuredInt   m_weaponID;
		public ObscuredInt   m_weaponStar;
		public ObscuredInt   m_level;
		public ObscuredInt   m_owner;
		public ObscuredInt   m_bulletNum;
	}

    /// <summary>
    /// 游戏信息
    /// </summary>
    public struct P_GameData
    {
        /// <summary>
        /// Four counters, each held as an ObscuredInt and used through its implicit int conversion.
        /// </summary>
        public ObscuredInt m_KillNum;
        public ObscuredInt m_HeadShootNum;
        public ObscuredInt m_level_no_s;
        public ObscuredInt m_level_no_d;
    }

    public struct P_ItemData
    {
        public ObscuredInt m_itemID;
        public ObscuredInt m_itemNum;
    }
    #endregion

    public struct MessageStu
    {
        /// <summary>
        /// Like m_equipID, this array is shared between copies of the struct, and each element is
        /// an object, so value-type arguments are boxed when they are stored.
        /// </summary>
        public object[] m_Arguments;
    }

    // 常用ID
    [Flags]
    public enum itemIDs
    {
        /// <summary>
        /// Unlike GunID, these ids come from separate ranges (401 to 404, 901, 1101, 7001, 8001,
        /// 8012) rather than one block.
        /// </summary>
        E_Grenades = 401,	//手雷ID
        E_RPG = 402,	//RPGID
        E_Cure = 403,	//医疗包ID
        E_PvpCure = 404,	//Pvp医疗包
        E_AVATARBOMB = 901,
        E_LuckBag = 7001,
        E_WightStarItem = 8001, //秘银合成
        E_BaseStoneItem = 8012,
        E_DropDownItem = 1101,//空投道具ID
    }

    [Flags]
    public enum SkillType
    {
        E_GrenadeFight = 1000,
        E_CALLUAV = 1001,    //呼叫轰炸机
        E_SkillGoldStorm = 1002, //金融风暴
        E_SkillLaser = 1003,//天雷轰炸
        E_PhoenixAttack=1004,//朱雀
        E_DragonAttack=1005,//青龙
        E_LightAttack=1006, //天雷
        E_DawnLight=1007,//瞬间时空
        E_SplitBullet=1008,//高爆弹丸
        E_Chainlightning=1009,//秒杀八方
        E_BloodSucking=1010,//鲜血嗜晶球
    }

    /// <summary>
    /// Casts the enum to its underlying int and formats it as decimal text, for example E_Cure
    /// gives "403" and E_DropDownItem gives "1101".
    /// </summary>
    public static string GetItemId(itemIDs e)
    {
        return ((int)e).ToString();
    }

    /// <summary>
    /// Reports whether the sign-in activity held in SIGN_ACT is running at netTime, with the time
    /// passed in by the caller rather than read from the local clock.
    /// </summary>
    public static bool CheckActive(DateTime netTime)
    {
        UDAct act = SIGN_ACT;
        // Both bounds are converted again on every call; a value that Convert.ToDateTime cannot
        // convert throws, and nothing here catches the exception.
        DateTime beginTime = Convert.ToDateTime(act.m_beginTime);
        DateTime endTime = Convert.ToDateTime(act.m_endTime);
        // Both bounds are inclusive: with begin 10:00 and end 12:00, a netTime of exactly 12:00
        // passes. A status other than 1 fails the check at any time.
        return act.m_status == 1 && beginTime <= netTime && netTime <= endTime;
    }

    /// <summary>
    /// Same window test as CheckActive, but it reads TURN_ACT, so the two activities can have
    /// different status values and time windows.
    /// </summary>
    public static bool CheckActiveByTurn(DateTime netTime)
    {
        UDAct act = TURN_ACT;
        DateTime beginTime = Convert.ToDateTime(act.m_beginTime);
        DateTime endTime = Convert.ToDateTime(act.m_endTime);
        return act.m_status == 1 && beginTime <= netTime && netTime <= endTime;
    }
    //游戏消息列表
    public enum MessageType
    {
        /// <summary>
        /// MSG_NONE is -1 and MSG_CameraEnd is 0; each later member without an explicit number
        /// counts up by one, so MSG_UNLIMITBULLE works out to 33.
        /// </summary>
        MSG_NONE = -1,
        MSG_CameraEnd = 0,  //镜头运动结束
        MSG_INITDATA, //初始化角色数据
        MSG_INITDAMAGEDATA,//初始化角色伤害数据
        MSG_INITPLAYERAI, //初始化角色ai
        MSG_CREAFESKILLEFFECT,//创建技能特效
        MSG_SKILLRELEASECLICK,//技能角色TOUCH 释放
        MSG_SKILLRELEASE,//注入技能
        MSG_CHANGEWEAPONDONE,//武器切换完毕
        MSG_GUIDECHANGEWEAPONDONE, //新手武器切换完毕
        MSG_INITEFFECTDATA,//初始加载list中的数据
        MSG_SKILLCHANGESHOOT,//技能引起射击
        MSG_SKILLCHANGERECOVER,//技能切换回人背景
        MSG_BREAKSKILL,//打断当前技能
        MSG_SKILLCREATESHRAPNEL,//创建散弹特效
        MSG_SKILLFIRESHRAPNEL,//散弹射击
        MSG_SKILLCREATELASERATTACK,//创建激光特效
        MSG_SKILLDESTORYLASERATTACK,//销毁激光特效
        MSG_DAWNLIGHTCREATE,//创建极光时空特效
        MSG_DAWNLIGHTDESTORY,//销毁极光时空
        MSG_SPLITDESTORY,//销毁散弹
        MSG_SINGLELIGHTCHAIN,
        MSG_SUCKINGBLOOD,
        MSG_SHOWUIMASK, //技能点击UI屏幕
        MSG_HIDEMASK,  //隐藏屏幕
        MSG_SCENECHANGE, //场景切换
        MSG_MASKSHOWDONE, //面具显示完毕
        MSG_CHECKENEMYISINSNAPER, //检测瞄准镜中是否有敌人
        MSG_CHECKBULLETNOENEMY,//正常射击子弹没有检测到敌人
        MSG_NOENEMYINSNAPER,//瞄准镜中没有检测到敌人
        MSG_CHECKDONE,//检测完毕
        MSG_PLAYERAGENTENABLE,//机器人agent开启
        MSG_INITSCENEOBJDATA,//初始化场景对象
        MSG_DESTORYSCENEOBJ,//销毁场景对象
        MSG_UNLIMITBULLE,//无限子弹弹夹
        /// <summary>
        /// The explicit 34 matches the count that comes just before it, so inserting a member above
        /// MSG_UNLIMITBULLE would give that member or MSG_UNLIMITBULLE the value 34 as well, and
        /// two names would share one number.
        /// </summary>
        MSG_BIGBOOM = 34,//暴击
        MSG_SHOWTIPS3D=35,     //显示扣血伤害红色
        MSG_HIDEENEMYBLOOD =36,   //屏蔽敌方血条
        MSG_CREATE_PLAYERUAC =37,
    }
}
