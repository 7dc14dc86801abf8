/*
 * Drives the main scene's full-screen menus, keeping the visible one in the static m_currentMenu
 * and switching either at once or through the AnimationPosition slide. Start sets up the main menu
 * and cameras once, and after a battle initEnterLevel reopens the menu of the mode just played.
 * The static button methods hide the current menu through menuInit, build the target through
 * MainSceneControl and make it current; back hides whichever menu is current and restores the main
 * one. The base and honor shop entries run chains of HTTP requests, each success callback starting
 * the next request, and only the last step builds the menu and starts the slide. The slide's
 * finish callback hides m_lastMenu and shows m_currentMenu; a failed step in the base chain drops
 * back to the main menu with an error popup.
 */
using UnityEngine;
using System.Security.AccessControl;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class MainFunc : MonoBehaviour
{
    private string m_objName;
    //当前的UI页面,用来判断页面状态
    public static GameObject m_currentMenu = null;
    /// <summary>
    /// Each menu field keeps the last instance MainSceneControl returned for it. back and
    /// UIShowProccess find the current menu by comparing m_currentMenu with these references in a
    /// fixed order, and the first equal one decides what is hidden or shown.
    /// </summary>
    public static GameObject m_weponMenu = null;
    public static GameObject m_shopMenu = null;
    public static GameObject m_levelMenu = null;
    public static GameObject m_adventureMenu = null;
    public static GameObject m_mainMenu = null;
    public static GameObject m_equipMenu = null;
    public static GameObject m_itemMenu = null;
    public static GameObject m_missionMenu = null;
    public static GameObject m_selectModeMenu = null;
    public static GameObject m_roleCanvas = null;
    public static GameObject m_rankCanvas = null;
    public static GameObject m_activityMenu = null;
    public static GameObject TurnCanvas = null;
    public static GameObject GoldenCanvas = null;
    public static GameObject m_PVPCanvas = null;
    public static GameObject m_PVECanvas = null;
    public static GameObject m_baseMenu = null;
    public static GameObject HonorShop = null;

    /// <summary>
    /// Found by name in Start and hidden on each later OnEnable.
    /// </summary>
    public static GameObject m_imageSelect = null;
    //3D处理
    public static GameObject m_gunUi = null;
    /// <summary>
    /// Camera objects found in Start. menuInit hides both, only the weapon paths turn the gun
    /// camera on, and only back turns the player camera on; menuInit and back call both directly,
    /// so they rely on Start having found them.
    /// </summary>
    public static GameObject m_playerUi = null;
    public static GameObject m_droneCanvas = null;
    public static GameObject m_turnActCanvas = null;
    //UI移动用到的位置
    public static AnimationPosition m_animPos = null;
    //LastestUi
    public static GameObject m_lastMenu = null;

	private void Awake()
	{
        // GetComponentInParent searches this object first, then its parents. The field is static,
        // so with several instances the last Awake wins; OnExitMain, OnRefreshFinance,
        // OnGotoHonorShop and the adventure return path all play or read it.
        m_animPos = transform.GetComponentInParent<AnimationPosition>();
	}

	// Use this for initialization
	void Start ()
    {
        m_objName = gameObject.name;
        //初始化Command
        if (m_currentMenu == null)
        {
            // This block runs only while m_currentMenu is null, meaning the first start in a scene
            // or after the object it held was destroyed, so later instances skip the setup.
            m_imageSelect = GameObject.Find("btn_select");

            ////初始化MainUI
            m_mainMenu = GameObject.Find("MainCanvas");
            // Main becomes current before initEnterLevel runs, so each of its branches hides the
            // main menu when it hides m_currentMenu.
            m_currentMenu = m_mainMenu;
            //初始化3Dui
            m_gunUi = GameObject.Find("GunCamera");
            // The gun camera starts hidden; only the weapon menu paths turn it on.
            if (m_gunUi != null)
            {
                m_gunUi.SetActive(false);
            }
            m_playerUi = GameObject.Find("PlayerCamera");
            
            //判断从场景跳前进入还是返回
            if (GlobalData.m_isExitFormBattle)
            {
                // A return from battle reopens the menu of the mode just played; otherwise, on the
                // first entry only, the main-menu guide starts.
                initEnterLevel();
            }
            else if (MainUi.m_isFirst)
            {
                // The flag is cleared before the guide event goes out, so this runs once; back
                // repeats the same three steps if the flag is still set.
                MainUi.m_isFirst = false;
                GuideSystem.ShieldTouch();
                vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "EnterUI", "mainUI");
            }
    }
    }
    /// <summary>
    /// Unity calls OnEnable before Start, so on the very first enable m_imageSelect is still null
    /// unless an earlier instance set it, and the button is hidden only on later enables. The
    /// MAINUI_ANIM listener lives as long as the component is enabled, paired with the Unregister
    /// in OnDisable.
    /// </summary>
    void OnEnable()
    {
        ////初始化
        if (m_imageSelect != null) m_imageSelect.SetActive(false);
        
        vp_GlobalEvent<EN_MODETYPE>.Register(EventName.MAINUI_ANIM, OnExitMain);
    }
	void OnDisable()
	{
		vp_GlobalEvent<EN_MODETYPE>.Unregister(EventName.MAINUI_ANIM, OnExitMain);
	}
    /// <summary>
    /// Handles MAINUI_ANIM: records main as the menu to hide, builds the menu for the chosen mode
    /// and, when it differs from main, starts the slide whose finish callback swaps the two.
    /// </summary>
    private void OnExitMain(EN_MODETYPE type)
	{
		m_lastMenu = m_mainMenu;
            // Modes without a case leave m_currentMenu as it was; if that is still main, the check
            // below skips the animation.
            switch (type)
            {
				case EN_MODETYPE.E_Adventure:
					
                        m_adventureMenu = MainSceneControl.Instance.InstantiateAdventure();
                        m_currentMenu = m_adventureMenu;
                        break;
                    case EN_MODETYPE.E_Infinite:
                        
                        m_rankCanvas = MainSceneControl.Instance.InstantiateRank();
                        m_currentMenu = m_rankCanvas;
                        break;
                   
                    case EN_MODETYPE.E_PvpAsyn:
                        
                        m_PVPCanvas = MainSceneControl.Instance.InstantiatePVP();
                        m_currentMenu = m_PVPCanvas;
                        break;
                  
                   
                    
                    case EN_MODETYPE.E_Pve:                       
                        m_PVECanvas = MainSceneControl.Instance.InstantiatePVE();
                        m_currentMenu = m_PVECanvas;
                        break;
                   
                    case EN_MODETYPE.E_Golden1:
						
						GoldenCanvas = MainSceneControl.Instance.InstantiateGolden();
                        // Turning the golden canvas off and then on makes Unity run its
                        // components' OnDisable and OnEnable even when the returned object was
                        // already active; no other case here touches active state before the slide
                        // ends.
                        GoldenCanvas.SetActive(false);
                        GoldenCanvas.SetActive(true);
                        m_currentMenu = GoldenCanvas;
						break;
            }
            // When no AnimationPosition was found, or the mode built nothing new,
            // OnUIAnimationFinish does not run, so nothing is hidden or shown here.
            if (m_animPos != null && m_lastMenu!=m_currentMenu)
				m_animPos.Play(OnUIAnimationFinish);
    }
	//判断当前应该进入什么状态
	private void initEnterLevel()
	{
        //关闭主页面,显示组队页面
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
		{
			// initEnterLevel is called only from Start after main became current, so every
			// branch's hide step hides the main menu. Branches are tested in order and the first
			// match wins; if none matches, main stays current but CHANGEBUTTONTOBACK 0 is still
			// sent at the end.
			if (m_currentMenu)
			{
				m_currentMenu.SetActive(false);
				// Only this branch hides the player camera, and only when a current menu exists.
				m_playerUi.SetActive(false);
			}
			m_adventureMenu = MainSceneControl.Instance.InstantiateAdventure();
			m_currentMenu = m_adventureMenu;
            m_currentMenu.SetActive(true);
            vp_GlobalEvent.Send(EventName.HIDEBACKGROUND_3D);
            int indexLevel = (int)GlobalLevelData.Instance.levelNum;
            // One-time activity report per level: for an index of 5 or lower whose record key
            // holds 4, the key moves to 5 and levelRecord fires. For example levelNum 3 with
            // event_level_record3 = 4 becomes 5 and reports; the next return finds 5 and skips.
            if (indexLevel <= 5 && PlayerPrefs.GetInt("event_level_record" + indexLevel, 0) == 4)
            {
                PlayerPrefs.SetInt("event_level_record" + indexLevel, 5);
                //活动埋点
                DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 10);
            }

            DataReportManager.instance.DotPointRecord(4);//四、进入关卡界面
            #region 王者跑酷功能，进入关卡界面弹出签到 
            if (GlobalData.isKingRun == true)
            {
                // The flag is cleared before opening, so the sign-in center pops up once each time
                // the flag is set. MainUi is taken from the AnimationPosition object, so both must
                // sit on the same GameObject.
                GlobalData.isKingRun = false;
                m_animPos.GetComponent<MainUi>().OpenNewSignInCenter();
            }
            #endregion
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite)
        {
            //设置新Ui
            if (m_currentMenu)
            {
                m_currentMenu.SetActive(false);
            }
            m_rankCanvas = MainSceneControl.Instance.InstantiateRank();
            m_currentMenu = m_rankCanvas;
            m_rankCanvas.SetActive(true);
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            // m_ExitToFrom cast to int picks the target: 1 reopens the PVP canvas and calls
            // GotoPVPMode on it; any other value goes to the base through the network chain.
            if ((int)GlobalData.m_ExitToFrom == 1)
            {
                //设置新Ui
                if (m_currentMenu)
                {
                    m_currentMenu.SetActive(false);
                }
                m_PVPCanvas = MainSceneControl.Instance.InstantiatePVP();
                PVP_UI pvpUI = m_PVPCanvas.GetComponent<PVP_UI>();
                m_currentMenu = m_PVPCanvas;
                m_PVPCanvas.SetActive(true);
                pvpUI.GotoPVPMode();
            }
            else
            {
                //设置新Ui
                if (m_currentMenu)
                {
                    m_currentMenu.SetActive(false);
                }
                // m_currentMenu takes whatever m_baseMenu last held before the chain runs;
                // ClickBaseButton's chain later replaces it with the newly built base menu, or
                // with main on a failed step.
                m_currentMenu = m_baseMenu;
                ClickBaseButton();
                vp_GlobalEvent.Send(EventName.HIDEBACKGROUND_3D);
            }
            
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
        {
            //设置新Ui
            if (m_currentMenu)
            {
                m_currentMenu.SetActive(false);
            }
            // The PVE canvas is built once and reused; Unity's == also treats a destroyed instance
            // as null, so a new one is built after the old one is gone.
            if (m_PVECanvas == null)
            {
                m_PVECanvas = MainSceneControl.Instance.InstantiatePVE();
            }
            m_PVECanvas.SetActive(true);
            m_currentMenu = m_PVECanvas;
        }
        else if (GlobalLevelData.Instance.IsGolden() && GlobalLevelData.Instance.CurModeType != EN_MODETYPE.E_Golden5)
        {
            //设置新Ui
            if (m_currentMenu)
            {
                m_currentMenu.SetActive(false);
            }
            // Same reuse as PVE. Golden5 is excluded by the branch condition and handled by the
            // next branch, which keeps the main menu.
            if (GoldenCanvas == null)
            {
                GoldenCanvas = MainSceneControl.Instance.InstantiateGolden();
            }
            m_currentMenu = GoldenCanvas;
            m_currentMenu.SetActive(true);
            vp_GlobalEvent.Send(EventName.HIDEBACKGROUND_3D);
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden5)
        {
            //设置新Ui
            if (m_currentMenu)
            {
                m_currentMenu.SetActive(false);
            }
            // Golden5 returns to the main menu, and it is the one mode for which
            // CHANGEBUTTONTOBACK 0 is not sent below.
            m_mainMenu.SetActive(true);
            m_currentMenu = m_mainMenu;
        }
        if (GlobalLevelData.Instance.CurModeType != EN_MODETYPE.E_Golden5)
        {
            vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
        }
        // Cleared so the next scene entry is not treated as a return from battle.
        GlobalData.m_isExitFormBattle = false;
    }
    

    //按钮指令

    #region 按钮功能

    public static void GotoTurn()
    {
        // Like the other static go-to buttons, this switches at once with no slide: menuInit hides
        // the old menu and cameras and sends CHANGEBUTTONTOBACK 0, then a new instance becomes
        // current and is activated.
        menuInit();
        TurnCanvas = MainSceneControl.Instance.InstantiateTurn();
        // Scale is forced to one after instantiation; the drone and turn-activity canvases do the
        // same, the other menus do not.
        TurnCanvas.transform.localScale = Vector3.one;
        m_currentMenu = TurnCanvas;
        m_currentMenu.SetActive(true);
        vp_GlobalEvent.Send(EventName.HIDEBACKGROUND_3D);
    }

    public static void GotoTurnAct()
    {
        menuInit();
        m_turnActCanvas = MainSceneControl.Instance.InstantiateTurnAct();
        m_turnActCanvas.transform.localScale = Vector3.one;
        m_currentMenu = m_turnActCanvas;
        m_currentMenu.SetActive(true);
        vp_GlobalEvent.Send(EventName.HIDEBACKGROUND_3D);
    }

    public static void GotoPVP(bool gotoPVE = false)
    {
        menuInit();
        m_PVPCanvas = MainSceneControl.Instance.InstantiatePVP();
        m_currentMenu = m_PVPCanvas;
        m_currentMenu.SetActive(true);

        // With gotoPVE set, the canvas is switched by GotoPVPMode once active; a root without
        // PVP_UI is left as it is.
        if (gotoPVE)
        {
            PVP_UI pvpUI = m_currentMenu.GetComponent<PVP_UI>();
            if (pvpUI != null)
            {
                pvpUI.GotoPVPMode();
            }
        }
    }

    public static void GotoPVE()
    {
        menuInit();
        m_PVECanvas = MainSceneControl.Instance.InstantiatePVE();
        m_currentMenu = m_PVECanvas;
        m_currentMenu.SetActive(true);
    }

    public static void gotoRank()
    {
        menuInit();
        m_rankCanvas = MainSceneControl.Instance.InstantiateRank();
        m_currentMenu = m_rankCanvas;
        m_currentMenu.SetActive(true);
    }

    //前往排行榜的战力榜单
    public static void gotoRankPowerStage()
    {
        // Same as gotoRank, with RANKUI_POWERSTAGE sent only after the rank canvas is active.
        menuInit();
        m_rankCanvas = MainSceneControl.Instance.InstantiateRank();
        m_currentMenu = m_rankCanvas;
        m_currentMenu.SetActive(true);
        //send CurRank_PowerStage to RankCanvas
        vp_GlobalEvent.Send(EventName.RANKUI_POWERSTAGE);
    }

    public static void gotoShop(GameDefine.EN_GoodType shopType)
	{
		// Always opens the money store (type 1); the shop type follows through SCOLLCLICK, so the
		// shop already exists and is active when the event goes out.
		GotoNewShop(1);
		vp_GlobalEvent<int>.Send(EventName.SCOLLCLICK, (int)shopType);
        // Reports a push point tagged with ModeGroup[1]'s unlock level as a string; GotoShopGood
        // and back send the same value under their own tags.
        PushManager.Instance.PushPoint("shopPush",SaveManager.Instance.ModeGroup[1].GetUnlockLevel().ToString());
        vp_GlobalEvent.Send(EventName.HIDEBACKGROUND_3D);
    }

	public static void GotoShopGood(GameDefine.EN_GoodType shopType, BuyManager.EN_KindType kind)
	{
		// Same route as gotoShop, but LOCATIONGOODS carries the shop type together with a goods
		// kind.
		GotoNewShop(1);
		vp_GlobalEvent<int, BuyManager.EN_KindType>.Send(EventName.LOCATIONGOODS, (int)shopType, kind);
        PushManager.Instance.PushPoint("shopPush",SaveManager.Instance.ModeGroup[1].GetUnlockLevel().ToString());
        vp_GlobalEvent.Send(EventName.HIDEBACKGROUND_3D);
    }

    public static void GotoNewShop(int type)
	{
		menuInit();
		m_shopMenu = MainSceneControl.Instance.InstantiateShop();
		m_currentMenu = m_shopMenu;
		m_currentMenu.SetActive(true);
		UIShop uiShop = null;
		uiShop = m_currentMenu.GetComponent<UIShop>();
		// Type 1 shows the money store and any other value shows the honor store; the shop root
		// must carry UIShop.
		if (type == 1)
		{
			uiShop.ShowMoneyStore();
		}
		else
		{
			uiShop.ShowHonorStore();
		}
	}

    /// <summary>
    /// 武器升级界面 typeID 武器ID， index 第几件武器
    /// </summary>
    /// <param name="typeID"></param>
    public static void gotoWeapon(int typeId, int index)
    {
        //clean last Ui
        menuInit();
        //主要Ui
        m_weponMenu = MainSceneControl.Instance.InstantiateWeapon();
        m_currentMenu = m_weponMenu;
        //gun Ui
        m_gunUi.SetActive(true);
        m_currentMenu.SetActive(true);
        vp_GlobalEvent.Send(EventName.HIDEBACKGROUND_3D);
    }

    /// <summary>
    /// Unlike the two-argument overload, this one also fills the weapon canvas: from GunData when
    /// GunDataManager has an entry for the ID, otherwise from the ID and a star count.
    /// </summary>
    public static void gotoWeapon(int weaponID)
    {
        //clean last Ui
        menuInit();
        //主要Ui
        m_weponMenu = MainSceneControl.Instance.InstantiateWeapon();
        m_currentMenu = m_weponMenu;
        //gun Ui
        m_gunUi.SetActive(true);
        m_currentMenu.SetActive(true);

        //根据weaponId 查询 GunData
        GunData gun = GunDataManager.Instance.GetGunDataByWeaponID(weaponID);
        if (gun == null)
        {
            WeaponCanvasUI weaponCanvasUi = m_weponMenu.GetComponent<WeaponCanvasUI>();
            //服务器拉取武器星级
            int _star = wpnConfig.Instance().getIntById(weaponID.ToString(), "highest_star");
            weaponCanvasUi.SetUiData(weaponID, _star);
        }
        else
        {
            WeaponCanvasUI weaponCanvasUi = m_weponMenu.GetComponent<WeaponCanvasUI>();
            weaponCanvasUi.SetUiData(gun);
        }

        vp_GlobalEvent.Send(EventName.HIDEBACKGROUND_3D);
    }

	public static void gotoMission()
	{
		
	}

	public static void gotoEquip()
	{
		menuInit();
		m_equipMenu = MainSceneControl.Instance.InstantiateEquip();
		m_currentMenu = m_equipMenu;
		m_currentMenu.SetActive(true);
		// Sends GOTOEQUIPUIMODEL instead of hiding the 3D background as most other buttons do.
		vp_GlobalEvent.Send(EventName.GOTOEQUIPUIMODEL);
	}

    public static void gotoLevel(int levelId)
    {
        menuInit();
        m_adventureMenu = MainSceneControl.Instance.InstantiateAdventure();
        m_currentMenu = m_adventureMenu;
        m_currentMenu.SetActive(true);
        vp_GlobalEvent.Send(EventName.HIDEBACKGROUND_3D);
        // Setting Adventure here means initEnterLevel reopens this menu on the next return from
        // battle.
        GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_Adventure);//设置初始模式为冒险模式
       
        // Choosing the level is deferred by 0.01 seconds through TimerUtil; levelId is captured by
        // the closure, while m_adventureMenu is read when the timer fires. The adventure root must
        // carry AdventureUI.
        TimerUtil.In(0.01f, () =>
        {
            AdventureUI adventureUi = m_adventureMenu.GetComponent<AdventureUI>();
            adventureUi.ChooseLevelFromOutside(levelId);
		});
	}

    public static void GotoDrone()
    {
        menuInit();
        m_droneCanvas = MainSceneControl.Instance.InstantiateDrone();
        m_droneCanvas.transform.localScale = Vector3.one;
        m_currentMenu = m_droneCanvas;
        m_currentMenu.SetActive(true);
        vp_GlobalEvent.Send(EventName.HIDEBACKGROUND_3D);
    }
    private static void menuInit()
    {
        // Shared first step of every static button: the current menu and both cameras are hidden
        // only when a current menu exists, and CHANGEBUTTONTOBACK 0 is sent in every case, where
        // back and the failure paths send 1.
        if (m_currentMenu)
        {
            m_currentMenu.SetActive(false);
            m_playerUi.SetActive(false);
            m_gunUi.SetActive(false);
        }
        vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
    }
    public static void back()
    {
        // Shared steps run first: the 3D background and player camera come back and the guide gets
        // its finish and back-button events.
        vp_GlobalEvent.Send(EventName.SHOWBACKGROUND_3D);
        SaveManager.Instance.loadGuide(1);
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 29);
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "BackBtn");
        m_playerUi.SetActive(true);
        // Tests run in UIShowProccess's order with PVE added at the end, and stop at the first
        // field equal to m_currentMenu; only that menu is hidden, and only the weapon case also
        // hides the gun camera.
        if (m_currentMenu == m_weponMenu)
        {
            m_weponMenu.SetActive(false);
            m_gunUi.SetActive(false);
        }
        else if (m_currentMenu == m_levelMenu)
        {
            m_levelMenu.SetActive(false);
        }
        else if(m_currentMenu == m_adventureMenu)
        {
            m_adventureMenu.SetActive(false);
        }
        else if (m_currentMenu == m_shopMenu)
        {
            m_shopMenu.SetActive(false);
        }
        else if(m_currentMenu == m_missionMenu)
        {
            m_missionMenu.SetActive(false);
        }
        else if (m_currentMenu == m_equipMenu)
        {
            m_equipMenu.SetActive(false);
        }
        else if (m_currentMenu == m_itemMenu)
        {
            m_itemMenu.SetActive(false);
		}
		else if (m_currentMenu == m_roleCanvas)
		{
			m_roleCanvas.SetActive(false);
		}
		else if (m_currentMenu == m_rankCanvas)
		{
			m_rankCanvas.SetActive(false);
        }
        else if (m_currentMenu == GoldenCanvas)
		{
			GoldenCanvas.SetActive(false);
        }
        else if (m_currentMenu == m_PVPCanvas)
        {
            m_PVPCanvas.SetActive(false);
        }
        else if (m_currentMenu == m_baseMenu)
        {
            m_baseMenu.SetActive(false);
        }
        else if (m_currentMenu == HonorShop)
        {
            HonorShop.SetActive(false);
        }
        else if (m_currentMenu == TurnCanvas)
        {
            TurnCanvas.SetActive(false);
        }
        else if(m_currentMenu == m_droneCanvas)
        {
            m_droneCanvas.SetActive(false);
        }
        else if (m_currentMenu == m_turnActCanvas)
        {
            m_turnActCanvas.SetActive(false);
        }
        else if(m_currentMenu == m_PVECanvas)
        {
            m_PVECanvas.SetActive(false);
        }
        m_mainMenu.SetActive(true);
		// The return push point is reported only when leaving a menu other than main;
		// m_currentMenu is reset to main only after this test.
		if(m_currentMenu != m_mainMenu)
		{
			PushManager.Instance.PushPoint("returnPush",SaveManager.Instance.ModeGroup[1].GetUnlockLevel().ToString());
		}
		m_currentMenu = m_mainMenu;
        // After the switch the guide skips ahead and CHANGEBUTTONTOBACK 1 is sent; on the very
        // first entry the main-menu guide then starts as in Start.
        GuideManager.Instance().skipGuideNext();
        vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 1);
        if (MainUi.m_isFirst)
        {
            MainUi.m_isFirst = false;
            GuideSystem.ShieldTouch();
            vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "EnterUI", "mainUI");
        }
    }

    public static void OnUIAnimationFinish()
    {
        // m_lastMenu is assigned only in OnExitMain, so after a base or honor shop slide the menu
        // hidden here is whatever OnExitMain last stored, or none if it never ran.
        if (m_lastMenu != null)
        {
            m_lastMenu.SetActive(false);
        }
        // The new menu becomes visible only now, since the base and honor shop callbacks
        // deactivate it before starting the slide; UIShowProccess then applies its per-menu
        // extras.
        m_currentMenu.SetActive(true);
        UIShowProccess();
	}
    //进入其他Ui需要特殊处理
    private static void UIShowProccess()
    {
        // Most menus hide the 3D background, the weapon menu also shows the gun camera, and the
        // equip menu starts its guide 0.4 seconds later. The role, rank, PVP and PVE menus get
        // nothing extra.
        if (m_currentMenu == m_weponMenu)
        {
            vp_GlobalEvent.Send(EventName.HIDEBACKGROUND_3D);
            m_gunUi.SetActive(true);
        }
        else if (m_currentMenu == m_levelMenu)
        {
            vp_GlobalEvent.Send(EventName.HIDEBACKGROUND_3D);
        }
        else if (m_currentMenu == m_adventureMenu)
        {
            vp_GlobalEvent.Send(EventName.HIDEBACKGROUND_3D);
        }
        else if (m_currentMenu == m_shopMenu)
        {
            vp_GlobalEvent.Send(EventName.HIDEBACKGROUND_3D);
        }
        else if (m_currentMenu == m_missionMenu)
        {
            vp_GlobalEvent.Send(EventName.HIDEBACKGROUND_3D);
        }
        else if (m_currentMenu == m_equipMenu)
        {
            TimerUtil.In(0.4f, guideRoleUI);
        }
        else if (m_currentMenu == m_itemMenu)
        {
            vp_GlobalEvent.Send(EventName.HIDEBACKGROUND_3D);
        }
        else if (m_currentMenu == m_roleCanvas)
        {
            
        }
        else if (m_currentMenu == m_rankCanvas)
        {

        }
        else if (m_currentMenu == GoldenCanvas)
        {
            vp_GlobalEvent.Send(EventName.HIDEBACKGROUND_3D);
        }
        else if (m_currentMenu == m_PVPCanvas)
        {
            
        }
        else if (m_currentMenu == m_baseMenu)
        {
            vp_GlobalEvent.Send(EventName.HIDEBACKGROUND_3D);
        }
        else if (m_currentMenu == HonorShop)
        {
            vp_GlobalEvent.Send(EventName.HIDEBACKGROUND_3D);
        }
        else if (m_currentMenu == TurnCanvas)
        {
            vp_GlobalEvent.Send(EventName.HIDEBACKGROUND_3D);
        }
        else if (m_currentMenu == m_droneCanvas)
        {
            vp_GlobalEvent.Send(EventName.HIDEBACKGROUND_3D);
        }
        else if (m_currentMenu == m_turnActCanvas)
        {
            vp_GlobalEvent.Send(EventName.HIDEBACKGROUND_3D);
        }
    }

    private static void guideRoleUI()
    {
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "EnterUI", "RoleUI");
        // Runs 0.4 seconds after the equip menu appears, sending the role UI guide event before
        // releasing the touch shield.
        GuideSystem.NoShieldTouch();
    }

    public void ClickBaseButton()
    {
        // Entry to the base chain. With a UID of 0 a new one is requested first; either way it
        // reaches GetPlayerState, then CheckSMSPAY, GotoBase, GetRobListLog, GetRobberLog and
        // RefreshFinance, each started from the previous success callback.
        if (SaveManager.Instance.GetUID() == 0)
        {
            GetUid();
        }
        else
        {
            GetPlayerState();
        }
    }

    private void GetUid()
    {
        uint _cmd = 100000u;
        pvp.GetUidReq req = new pvp.GetUidReq();
        // ShowUid handles the reply; HonorShopGetUid sends the same command and request with its
        // own callback.
        HttpUtility.Instance.HttpRequest(3, false, true, _cmd, req, ShowUid);
    }

    private void ShowUid(uint cmd, byte[] content)
    {
        pvp.GetUidRes res = Network.PackCodec.Deserialize<pvp.GetUidRes>(content);

        // Success needs a non-null reply with status 0: the UID is stored under the PlayerPrefs
        // key UID, two item counts are set, and statistics upload with GetPlayerState as the
        // continuation.
        if (res != null && res.status == 0)
        {
            //ModeLuckValue:消耗道具
            PlayerPrefs.SetInt("UID", res.uid);
            NetWorkUtil.Log("" + res.uid);
            ItemManager.instance.SetItemNum(404, 3);
            ItemManager.instance.SetItemNum(8012, 2);

            NetUtil.Instance.UploadStatistics(GetPlayerState);
        }
        else
        {
            // On failure main is made current and shown again; the error code is the reply status,
            // or -2 when deserialization gave null.
            m_currentMenu = m_mainMenu;
            m_currentMenu.SetActive(true);
            vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 1);
            PopUiManager.GetInstance().ShowNetError(res == null ? -2 : res.status);
        }
    }

    private void GetPlayerState()
    {
        NetUtil.Instance.GetPlayerState(OnGetPlayerState);
    }

    private void OnGetPlayerState(uint _cmd, byte[] _content)
    {
        pvp.GetPlayerStateRes res = Network.PackCodec.Deserialize<pvp.GetPlayerStateRes>(_content);

        if (res != null)
        {
            // The nickname check comes before the status check: with no network name stored, the
            // nickname popup opens whatever the status, and the chain stops.
            if (string.IsNullOrEmpty(SaveManager.Instance.GetPlayerNetName()))
            {
                m_currentMenu = m_mainMenu;
                m_currentMenu.SetActive(true);
                vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 1);
                vp_GlobalEvent.Send(EventName.SHOWBACKGROUND_3D);
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NikeName, true);
            }
            else if (res.status == 0)
            {
                // Player data and honor are stored, then the chain continues with the pending
                // order sync.
                BaseManager.Instance.PlayerInfo = res.player;
                CurrencyManager.Instance.SetHonor(res.player.honor, 48);
                
                //每次进入基地的时候新需求：也需要检查账户信息
                CheckSMSPAY();
            }
            else
            {
                m_currentMenu = m_mainMenu;
                m_currentMenu.SetActive(true);
                vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 1);
                vp_GlobalEvent.Send(EventName.SHOWBACKGROUND_3D);
                PopUiManager.GetInstance().ShowNetError(res == null ? -2 : res.status);
            }
        }
        else
        {
            // A null reply always reports -2 here.
            m_currentMenu = m_mainMenu;
            m_currentMenu.SetActive(true);
            vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 1);
            vp_GlobalEvent.Send(EventName.SHOWBACKGROUND_3D);
            PopUiManager.GetInstance().ShowNetError(res == null ? -2 : res.status);
        }
    }

    private void GotoBase()
    {
        uint _cmd = 100004u;
        pvp.QueryBaseInfoReq req = new pvp.QueryBaseInfoReq();
        HttpUtility.Instance.HttpRequest(3, false, true, _cmd, req, OnGotoBase);
    }

    private void OnGotoBase(uint cmd, byte[] content)
    {
        pvp.QueryBaseInfoRes res = Network.PackCodec.Deserialize<pvp.QueryBaseInfoRes>(content);

        // A non-null response with a non-zero status takes the same main-menu fallback as a null
        // response.
        if (res != null && res.status == 0)
        {
            BaseManager.Instance.BaseInfo = res.base_info;
            GetRobListLog();
        }
        else
        {
            m_currentMenu = m_mainMenu;
            m_currentMenu.SetActive(true);
            vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 1);
            vp_GlobalEvent.Send(EventName.SHOWBACKGROUND_3D);
            PopUiManager.GetInstance().ShowNetError(res == null ? -2 : res.status);
        }
    }

    //检查上次订单
    private void CheckSMSPAY()
    {
        uint _cmd = 100008u;
        // A locally saved order not yet uploaded is synced first; with none, the chain goes
        // straight on to GotoBase.
        pvp.RMBSynPackgeReq req = SaveManager.Instance.GetUnUploadOrder();
        if (req != null)
        {
            HttpUtility.Instance.HttpRequest(3, false, true, _cmd, req, OnCheckSMSPAY);
        }
        else
        {
            GotoBase();
        }
    }

    private void OnCheckSMSPAY(uint cmd, byte[] content)
    {
        pvp.RMBSynPackgeRes res = Network.PackCodec.Deserialize<pvp.RMBSynPackgeRes>(content);

        if (res != null)
        {
            //上次订单支付成功奖励
            if (res.status == 0)
            {
                // Status 0 grants the package's items, looked up by packge_ID, with ITEM_BASE as
                // the source.
                BuyManager.KindsInfo kind = BuyManager.GetInstance().GetKindsById((BuyManager.EN_KindType)res.packge_info.packge_ID);
                BuyManager.GetInstance().AddItem(kind, DataReportManager.EN_ITEMSOURCE.ITEM_BASE);

                SaveManager.Instance.DeleteLocalOrder();
                GotoBase();
            }
            else
            {
                // Any other status also deletes the local order and continues, so the order is
                // dropped without a reward.
                SaveManager.Instance.DeleteLocalOrder();
                GotoBase();
            }
        }
        else
        {
            // With no reply the local order is kept, so the next base or honor shop entry sends it
            // again; the player is returned to main with a custom dialog.
            m_currentMenu = m_mainMenu;
            m_currentMenu.SetActive(true);
            vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 1);
            vp_GlobalEvent.Send(EventName.SHOWBACKGROUND_3D);
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "上次订单异常\n\n请联网拉取信息", false, 0);
        }
    }

    private void ClickHonorShopButton()
    {
        // Entry to the honor shop chain, parallel to ClickBaseButton: UID if needed, player info,
        // pending order sync, then the buy-count query that builds the shop. Its failure steps
        // leave m_currentMenu unchanged.
        if (SaveManager.Instance.GetUID() == 0)
        {
            HonorShopGetUid();
        }
        else
        {
            GetPlayerInfo();
        }
    }

    private void GetRobListLog()
    {
        uint _cmd = 100052u;
        pvp.GetRobListReq req = new pvp.GetRobListReq();
        req.uid = SaveManager.Instance.GetUID();
        req.attack = PVP_PublicMethod.GetWeaponPower();
        req.defend = PVP_PublicMethod.GetDefensePower();
        // Sends the UID with attack and defend power from PVP_PublicMethod; OnGetRobListLog stores
        // the reply and asks for the robber list next.
        HttpUtility.Instance.HttpRequest(3, false, false, _cmd, req, OnGetRobListLog);
    }

    private void OnGetRobListLog(uint _cmd, byte[] _content)
    {
        pvp.GetRobListRes res = Network.PackCodec.Deserialize<pvp.GetRobListRes>(_content);
        if (res != null && res.status == 0)
        {
            BaseManager.Instance.RobListData = res.roblist;
            GetRobberLog();
        }
        else
        {
            m_currentMenu = m_mainMenu;
            m_currentMenu.SetActive(true);
            vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 1);
            vp_GlobalEvent.Send(EventName.SHOWBACKGROUND_3D);
            PopUiManager.GetInstance().ShowNetError(res == null ? -2 : res.status);
        }
    }

    private void GetRobberLog()
    {
        uint _cmd = 100054u;
        pvp.GetRobbersReq req = new pvp.GetRobbersReq();
        req.uid = SaveManager.Instance.GetUID();
        HttpUtility.Instance.HttpRequest(3, false, false, _cmd, req, OnGetRobberLog);
    }

    private void OnGetRobberLog(uint _cmd, byte[] _content)
    {
        pvp.GetRobbersRes res = Network.PackCodec.Deserialize<pvp.GetRobbersRes>(_content);
        if (res != null && res.status == 0)
        {
            // Robbers are stored and the chain moves on to the finance query, its last step.
            BaseManager.Instance.RobberData = res.robbers;
            RefreshFinance();
        }
        else
        {
            m_currentMenu = m_mainMenu;
            m_currentMenu.SetActive(true);
            vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 1);
            vp_GlobalEvent.Send(EventName.SHOWBACKGROUND_3D);
            PopUiManager.GetInstance().ShowNetError(res == null ? -2 : res.status);
        }
    }
	
	//金库计算进步
	private void RefreshFinance()
    {
        uint _cmd = 100056u;
        pvp.QueryFinancialReq req = new pvp.QueryFinancialReq();
        HttpUtility.Instance.HttpRequest(3, false, false, _cmd, req, OnRefreshFinance);
    }

    private void OnRefreshFinance(uint _cmd, byte[] _content)
    {
        pvp.QueryFinancialRes res = Network.PackCodec.Deserialize<pvp.QueryFinancialRes>(_content);
        if (res != null && res.status == 0)
        {
            // Finance level, info and level-up cost are in place in BaseManager before the base
            // menu is instantiated.
            BaseManager.Instance.BaseFinanceInfo.Level = res.financial_level;
            BaseManager.Instance.BaseFinanceInfo.FinancialInfo = res.financial_info;
            BaseManager.Instance.BaseFinanceInfo.LevelUpCost = res.levelup_cost;

            //参考Honorshop
            m_baseMenu = MainSceneControl.Instance.InstantiateBase();
            m_currentMenu = m_baseMenu;
            // The base menu is built inactive and made current; OnUIAnimationFinish activates it
            // when the slide ends.
            m_baseMenu.SetActive(false);
            m_animPos.Play(OnUIAnimationFinish);
        }
        else
        {
            m_currentMenu = m_mainMenu;
            m_currentMenu.SetActive(true);
            vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 1);
            vp_GlobalEvent.Send(EventName.SHOWBACKGROUND_3D);
            PopUiManager.GetInstance().ShowNetError(res == null ? -2 : res.status);
        }
    }

    private void HonorShopGetUid()
    {
        uint _cmd = 100000u;
        pvp.GetUidReq req = new pvp.GetUidReq();
        HttpUtility.Instance.HttpRequest(3, false, true, _cmd, req, OnHonorShopGetUid);
    }

    private void OnHonorShopGetUid(uint cmd, byte[] content)
    {
        pvp.GetUidRes res = Network.PackCodec.Deserialize<pvp.GetUidRes>(content);

        // Only a null reply counts as failure here; a non-null reply is used whatever its status.
        // In the else branch res is always null, so the error code is always -2.
        if (res != null)
        {
            //ModeLuckValue:消耗道具
            PlayerPrefs.SetInt("UID", res.uid);
            NetWorkUtil.Log("" + res.uid);
            ItemManager.instance.SetItemNum(404, 3);
            ItemManager.instance.SetItemNum(8012, 2);

            NetUtil.Instance.UploadStatistics(GetPlayerInfo);
        }
        else
        {
            vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 1);
            PopUiManager.GetInstance().ShowNetError(res == null ? -2 : res.status);
        }
    }


    private void GetPlayerInfo()
    {
        NetUtil.Instance.GetPlayerState(OnGetPlayerInfo);
    }

    private void OnGetPlayerInfo(uint cmd, byte[] content)
    {
        pvp.GetPlayerStateRes res = Network.PackCodec.Deserialize<pvp.GetPlayerStateRes>(content);

        if (res != null)
        {
            // Same nickname-first order as OnGetPlayerState, but failures leave the menus
            // untouched and only send CHANGEBUTTONTOBACK 1.
            if (string.IsNullOrEmpty(SaveManager.Instance.GetPlayerNetName()))
            {
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NikeName, true);
                vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 1);
            }
            else if (res.status == 0)
            {
                CurrencyManager.Instance.SetHonor(res.player.honor, 48);
                CanGotoHonorShop();
            }
            else if (res.status == (int)Network.Agree.NetworkStatus.HONORSHOP_FAILED_CHANGE_PROVINCE)
			{
				// This status retries: a loading overlay shows for one second, then GetPlayerInfo
				// runs again, repeating while the server returns it. Any other non-zero status
				// ends the chain with no popup.
				HttpUtility.Instance.ShowLoading();
				TimerUtil.In(1.0f, () =>
				{
					HttpUtility.Instance.RemoveLoading();
					GetPlayerInfo();
				});
				vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 1);
			}
        }
        else
        {
            vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 1);
            PopUiManager.GetInstance().ShowNetError(res == null ? -2 : res.status);
        }
    }

    private void CanGotoHonorShop()
    {
        uint _cmd = 100008u;
        // Mirrors CheckSMSPAY, with GotoHonorShop as the next step and ITEM_HONORSHOP as the
        // reward source.
        pvp.RMBSynPackgeReq req = SaveManager.Instance.GetUnUploadOrder();
        if (req != null)
        {
            HttpUtility.Instance.HttpRequest(3, false, true, _cmd, req, OnCanGotoHonorShop);
        }
        else
        {
            GotoHonorShop();
        }
    }

    private void OnCanGotoHonorShop(uint cmd, byte[] content)
    {
        pvp.RMBSynPackgeRes res = Network.PackCodec.Deserialize<pvp.RMBSynPackgeRes>(content);

        if (res != null)
        {
            //上次订单支付成功奖励
            if (res.status == 0)
            { 
                BuyManager.KindsInfo kind = BuyManager.GetInstance().GetKindsById((BuyManager.EN_KindType)res.packge_info.packge_ID);
                BuyManager.GetInstance().AddItem(kind, DataReportManager.EN_ITEMSOURCE.ITEM_HONORSHOP);
                
                SaveManager.Instance.DeleteLocalOrder();
                GotoHonorShop();
            }
            else
            {
                SaveManager.Instance.DeleteLocalOrder();
                GotoHonorShop();
            }
        }
        else
        {
            vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 1);
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "上次订单异常\n\n请联网拉取信息", false, 0);
        }
    }

    private void GotoHonorShop()
    {
        uint _cmd = 100026u;
        pvp.QueryPackgeBuyNumReq req = new pvp.QueryPackgeBuyNumReq();
        // The buy-count query uses packge_id 0, and OnGotoHonorShop hands the whole reply to
        // HonorShopManager.
        req.packge_id = 0;
        HttpUtility.Instance.HttpRequest(3, false, true, _cmd, req, OnGotoHonorShop);
    }

    private void OnGotoHonorShop(uint cmd, byte[] content)
    {
        pvp.QueryPackgeBuyNumRes res = Network.PackCodec.Deserialize<pvp.QueryPackgeBuyNumRes>(content);

        if (res != null)
        {
            // Only status 0 builds the shop: buy counts are stored and the honor shop is
            // instantiated inactive, made current and shown when the slide ends. A non-null reply
            // with another status does nothing.
            if (res.status == 0)
            {
                DataReportManager.instance.ReportEnter(DataReportManager.EN_ITEMSOURCE.ITEM_MAININTERFACE);//埋点
                HonorShopManager.Instance.SetGoodsBuyNum(res);
                HonorShop = MainSceneControl.Instance.InstantiateHonorShop();
                m_currentMenu = HonorShop;
                HonorShop.SetActive(false);
				m_animPos.Play(OnUIAnimationFinish);
            }
        }
        else
        {
            vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 1);
            PopUiManager.GetInstance().ShowNetError(res == null ? -2 : res.status);
        }
    }

    #endregion
}
