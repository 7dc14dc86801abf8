/*
 * Holds the shared constants of the guide system: column keys for its linked tables,
 * special-handling type codes, event and state names, UI and button object names, lock groups,
 * persisted state keys, and the 1/0 flag values. Nothing here changes at run time. Other classes
 * compare or store these values, so editing a value changes every match made against it, including
 * matches against text already stored in data tables.
 */
using UnityEngine;

/// <summary>
/// Every member is const, so C# compiles the values directly into the code that references them; a
/// changed value only takes effect in code that is rebuilt.
/// </summary>
public class GuideConst
{
	
	#region 所有相关条件
	/// <summary>
	/// Each of these four values equals its own identifier, so a value found in data or logs maps
	/// straight back to the constant.
	/// </summary>
	public const string GuideSystemEventName = "GuideSystemEventName";
	public const string GuideSystemStateName = "GuideSystemStateName";
	public const string GuideButtonUnblock = "GuideButtonUnblock";
        public const string GuideCheck = "GuideCheck";
	
	//所有联表的公用key
	public const string ID = "ID";
	/// <summary>
	/// Table column keys. They are compared as exact, case-sensitive strings, so the mix of styles
	/// (EventID, dialog_X, finger_ctrl) must be kept as written.
	/// </summary>
	public const string EventID = "EventID";
	public const string StateID = "StateID";
	public const string StateID1 = "StateID1";
	public const string GoID = "GoID";
	public const string ShowType = "ShowType";
	public const string dialog = "dialog";
	public const string dialog_X = "dialog_X";
	public const string dialog_Y = "dialog_Y";
	public const string BtnName = "BtnName";
	public const string finger_ctrl = "finger_ctrl";
	public const string finger_X = "finger_X";
	public const string finger_Y = "finger_Y";
	/// <summary>
	/// EventID has three numbered argument keys, while closeUIEvent has only one.
	/// </summary>
	public const string EventIDArg1 = "EventIDArg1";
	public const string EventIDArg2 = "EventIDArg2";
	public const string EventIDArg3 = "EventIDArg3";
	public const string closeUIEvent = "closeUIEvent";
	public const string closeUIEventArg1 = "closeUIEventArg1";
	public const string musicName = "musicName";
	public const string guide_word = "guide_word";
	public const string IsPause = "IsPause";
	public const string tipsType = "tipsType";
	public const string GiveType = "GiveType";
	public const string GiveNumber = "GiveNumber";
	public const string LogicType = "LogicType";
	public const string StepID = "StepID";
	public const string specialType = "specialType";
	public const string actionCloseName = "actionCloseName";
	public const string Operator = "Operator";
	public const string saveState = "saveState";
	public const string level = "level";
	/// <summary>
	/// Unlike the other keys, this value is not its identifier's text: saveStep reads the column
	/// "save".
	/// </summary>
	public const string saveStep = "save";
	
	//联表中的特殊处理类型
	public const int specialType_bossRun = 1;//boss着急
	/// <summary>
	/// Codes 1 through 21 run without gaps, and the use-item codes sit apart in the 400s.
	/// </summary>
	public const int specialType_god = 2;//上帝之手
	public const int specialType_wish = 3;//购买许愿
	public const int specialType_Bomb = 4;//购买high爆
	public const int specialType_Medikit = 5;//购买医疗
	public const int specialType_Bazooka = 6;//rpg
	public const int specialType_EquipWeapon = 7;//装备某把武器
        public const int specialType_openAimPointEff = 8;//开启自动瞄准
        public const int specialType_closeAimPointEff = 9;//关闭自动瞄准
        public const int specialType_showFree = 10;//显示小瞄头
        public const int specialType_showFreeWpnStar = 11;
        public const int specialType_openPause = 12;//引导开启暂停按钮
        public const int specialType_showHand = 13;//强制引导开启手持开关
        public const int specialType_startSnipe = 14;//开启狙击状态
        public const int specialType_repetition = 15;//战斗重播
        public const int specialType_noMoveing = 16;//不能移动
        public const int specialType_noHide = 17;//不能隐蔽
        public const int specialType_guideCheck1 = 18;//引导检测1
        public const int specialType_guideCheck = 19;//引导检测
        public const int specialType_wpnStar = 20;//开启武器升星界面
        public const int specialType_hideHand = 21;//隐藏手指
        /// <summary>
        /// The use-item codes are declared out of numeric order: useBomb is 401, useBazooka 402 and
        /// useMedikit 403. Always go by the value, not by the position in this list.
        /// </summary>
        public const int specialType_useBomb = 401;//使用high爆
        public const int specialType_useMedikit = 403;//使用急救包
        public const int specialType_useBazooka = 402;//使用rpg
	
	//LogicType定义
	public const int LogicTypy_skip = 1;
	/// <summary>
	/// LogicType values: skip is 1 and open is 2. The identifiers are spelled LogicTypy and must be
	/// used that way.
	/// </summary>
	public const int LogicTypy_open = 2;

	//lock消息体
	public const string lock_name = "name";
	/// <summary>
	/// The lock message key lock_name has the value "name". The two condition keys carry the text
	/// after the lock_ prefix.
	/// </summary>
	public const string lock_tempCondition1 = "tempCondition1";
	public const string lock_alwaysCondition1 = "alwaysCondition1";

	#endregion
	#region 对应所有SystemEventName

	public const string NoAction = "NoAction";
	public const string NPCTalkUI = "NPCTalkUI";//对话
	public const string ButtonGuide = "ButtonGuide";//按钮点击后的引导must close ui
	public const string TipsGuide = "TipsGuide";//按钮显示
	public const string CloseUp    = "CloseUp";//镜头特写

	#endregion
	#region 状态列表
	
	public const string NullEvent = "";//没有事件
	
	public const string EnterUI   = "EnterUI";   //打开某个UI
	public const string NowGuideFinish = "NowGuideFinish";//本次引导已经完成
        public const string ClickButton = "ClickButton";//某按钮被点击

	/// <summary>
	/// Level and battle states. Each value equals its identifier and is matched as exact text, so
	/// spellings such as AimBlush and BloodZonePrecent must stay as they are.
	/// </summary>
	public const string EnterLevel = "EnterLevel";
	public const string EnemyArrive = "EnemyArrive";
	public const string AimBlush="AimBlush";
	public const string EnemyDie = "EnemyDie";
	public const string ShieldBossAxe = "ShieldBossAxe";
	public const string BloodZonePrecent = "BloodZonePrecent";
	public const string JerricanBomb = "JerricanBomb";
	public const string BillboardDropped = "BillboardDropped";
        public const string ClickGuide = "ClickGuide";
        public const string NoActionClose = "NoActionClose";
        public const string CloseUpOver = "CloseUpOver";
        public const string RpgRight = "RpgRight";
        public const string RpgLeft = "RpgLeft";
        public const string EnemyBornTime = "EnemyBornTime";
        public const string FireContinue = "FireContinue";
        public const string GunSkillOk = "GunSkillOk";
        public const string OutSnipe = "OutSnipe";
        /// <summary>
        /// Its text is distinct from NowGuideFinish, so the two states never match each other.
        /// </summary>
        public const string NowGuideFinish_check1 = "NowGuideFinish_check1";//本次引导已经完成


	//state_list

	public const string All = "all";//所有都禁止点击 点击规则
	public const string Player = "Player";//主角禁止点击 点击规则
	public const string mainUI = "mainUI";// 主界面 EnterUI规则
	public const string LevelChoose = "LevelChoose";// 主界面 EnterUI规则
	public const string ItemChoose = "ItemChoose";// 主界面 EnterUI规则
	public const string ItemChooseBuy = "ItemChooseBuy";// 主界面 EnterUI规则
	public const string levelEnd = "levelEnd";// 主界面 EnterUI规则
        public const string RoleUI = "RoleUI";
        /// <summary>
        /// The value is just "wpn", the same text as send_type_wpn, so the two constants compare
        /// equal.
        /// </summary>
        public const string wpnUI = "wpn";
        public const string wpnLevelUpUI = "wpnLevelUpUI";
        public const string ShopUI = "ShopUI";
        public const string EquipWpnUI="EquipWpnUI";
        public const string ShopWpnUI="ShopWpnUI";
        public const string LevelUpEquip = "LevelUpEquip";
        public const string WpnStarUI = "WpnStarUI";
	
	
	/// <summary>
	/// Dialog direction codes are declared out of numeric order: Up is 5, Down 6, Left 7 and Right
	/// 8.
	/// </summary>
	public const int dialogDown=6;//指向下
	public const int dialogUp=5;
	public const int dialogLeft=7;
	public const int dialogRight=8;
	
	/// <summary>
	/// Button object names. Most are single names, but some, such as BtnUpgrade and BtnWpnLevelUp,
	/// hold several segments separated by slashes.
	/// </summary>
	public const string BtnSceneButton="SceneButton";
	public const string BtnLevel_1="level_1";
	public const string BtnBattleStart="battleStart";
	public const string BtnItemBattleButton="itemBattleButton";
	public const string BtnPauseButton="pauseButton";
	public const string BtnAimSwitch="aimSwitch";
	public const string BtnResumeGame="resumeGame";
	public const string BtnExitButtonFirst="exitButtonFirst";
	public const string BtnBackBtn="BackBtn";
	public const string BtnImagefuc2="Imagefuc2";
	/// <summary>
	/// This has the same text as Btn_wpn_freeButton below, just as BtnBigSkill shares "BigSkill"
	/// with LockBtn_BigSkill, so either constant of a pair matches the same button.
	/// </summary>
	public const string BtnFreeButton="freeButton";
	public const string BtnBigSkill="BigSkill";
	public const string BtnImagefuc1="Imagefuc1";
	public const string BtnUpgrade="weaponInfoPanel/upgrade";
	public const string BtnWpnLevelUp="info/buttonGrid/goldUpgrade";
	public const string BtnImagefuc6="Imagefuc6";
	public const string BtnIcon3="Icon3";
	public const string BtnComfrim="Comfrim";
        public const string Btn_AWP_Buy_Icon = "AWP_Buy_Icon";
        public const string Btn_wp_change_button_1 = "wp_change_button_1";//武器选择狙击枪标签按钮
        public const string Btn_select_equip = "equipSingleNormal_0";//装备列表中第0个装备按钮
        public const string Btn_gotoStarButton = "gotoStarButton";//进入武器升星界面按钮
	public const string Btn_wpn_freeButton = "freeButton";//武器免费按钮
        public const string Btn_GunSkill = "GunSkill";//枪械技能按钮
        /// <summary>
        /// Each buy path is the matching lock-group board name with "/buy" appended. For example,
        /// "itemChooseBoard_4/buy" extends LockBtn_buyWish's "itemChooseBoard_4". The boards are
        /// numbered wish 4, bomb 2, medikit 3 and bazooka 1.
        /// </summary>
        public const string Btn_buyWishBuy = "itemChooseBoard_4/buy";//购买许愿
        public const string Btn_buyBombBuy = "itemChooseBoard_2/buy";//购买high爆
        public const string Btn_buyMedikitBuy = "itemChooseBoard_3/buy";//购买急救包
        public const string Btn_buyBazookaBuy = "itemChooseBoard_1/buy";//购买rpg
        public const string Btn_pvp = "PVPButton";//进入pvp按钮
        public const string Btn_drone = "DroneButton";//进入无人机按钮


	//锁组
	public const string LockBtn_joystickImage="joystickImage";
	public const string LockBtn_fireButton="fireButton";
	public const string LockBtn_crouchButton="crouchButton";
	public const string LockBtn_addBulletButton="addBulletButton";
	public const string LockBtn_rightDirection="rightDirection";
	public const string LockBtn_leftDirection="leftDirection";
	/// <summary>
	/// These four board names are the prefixes of the Btn_buy...Buy paths above, so renaming a
	/// board means updating both constants.
	/// </summary>
	public const string LockBtn_buyWish="itemChooseBoard_4";
	public const string LockBtn_buyBomb="itemChooseBoard_2";
	public const string LockBtn_buyMedikit="itemChooseBoard_3";
	public const string LockBtn_buyBazooka="itemChooseBoard_1";
	public const string LockBtn_item_2="item_2";
	public const string LockBtn_item_3="item_3";
	public const string LockBtn_item_1="item_1";
	public const string LockBtn_BigSkill="BigSkill";

	
	//对象相关id
	public const string JerricanName1="Pf_Crate01_Guide";
	public const string BillboardCanDrop="mesh_ite_bui_chinatown_lupai_15";

	#region state

	/// <summary>
	/// Most state values start with "State_". The exceptions are State_yet_send_diamond
	/// ("yet_send_diamond"), State_SelectModeOver ("SelectModeOver") and State_maxLevel
	/// ("max_level"). state_skillCD is the odd one the other way: its identifier is lowercase but
	/// its value is "State_skill_is_CD".
	/// </summary>
	public const string State_JerricanBomb="State_JerricanBomb";
	public const string State_BillboardCanDrop="State_BillboardCanDrop";
	public const string State_enemyDie="State_enemyDie";
        public const string State_LevelUpWpn="State_LevelUpWpn";
        public const string State_yet_send_diamond="yet_send_diamond";
	public const string State_is_have_snipe="State_is_have_snipe";
	public const string State_is_wpn_star = "State_is_wpn_star";
    public const string State_is_levelUp_equip = "State_is_levelUp_equip";
    public const string State_SelectModeOver = "SelectModeOver";
    public const string State_haveGoldAK = "State_haveGoldAK";
    public const string State_haveGoldBLT = "State_haveGoldBLT";
    public const string State_haveFeng = "State_haveFeng";
    public const string State_haveLong = "State_haveLong";
    public const string State_IsAssistAaim = "State_IsAssistAaim";
    public const string State_maxLevel = "max_level";
    public const string state_skillCD="State_skill_is_CD";
    public const string State_diamondAndSnipe="State_diamondAndSnipe";

    /// <summary>
    /// Send types. send_type_wpn has the same text as wpnUI.
    /// </summary>
    public const string send_type_wpn="wpn";
    public const string send_type_bigSkill = "bigSkill";
    public const string send_type_diamond = "diamond";

	#endregion

	/// <summary>
	/// GuideStateManager writes these int flag values into its persisted properties, and
	/// GuideSaveManager stores them in PlayerPrefs. A key that was never saved reads back as 0,
	/// which equals state_false.
	/// </summary>
	public const int state_true = 1;
    public const int state_false = 0;
    /// <summary>
    /// GuideStateManager.getIsHaveSnipe passes this value to GunDataManager.IsHaveGunByType.
    /// </summary>
    public const int wpn_snipe_type = 2;
    #endregion
}
