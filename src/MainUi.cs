/*
 * Runs the main menu screen. Awake finds child buttons, texts and effects by fixed hierarchy
 * paths, loads save and activity data, asks the server for the time, and wires button clicks and
 * global events; OnDestroy removes them again. Bottom-bar clicks go through GoToInterface, which
 * wraps each menu switch in setStateStart and setStateEnd; these share MainFunc's static fields
 * m_currentMenu, m_lastMenu and m_playerUi. Top buttons set m_curState and slide the bottom bar
 * away, and the MAINMENUBACKFROMMAIN back event reads m_curState to undo them. Update adds online
 * time to SaveManager about once a second.
 */
using UnityEngine;
using UnityEngine.UI;
using vp_Utility;
using System;
using DG.Tweening;
using BestHTTP;

public class MainUi : MonoBehaviour
{
    /// <summary>
    /// One value per bottom-bar button; GoToInterface maps each value to its click effect and its
    /// target menu.
    /// </summary>
    public enum GotoButtonType
    {
        role,
        weapons,
        shop,
        backpack,
        task,
        baseMenu,
    };

    /// <summary>
    /// Sub-view the main screen is in. The top button handlers set it, HiddenEnd reads it once the
    /// slide-out animation ends, and control reads it to decide what a back press restores.
    /// </summary>
    public enum MainChildState
    {
        Main, //主界面
        SwitchRoles,// 切换角色 
        Turn,//考核
        TurnAct,//考核的活动（选择章节）
        Attribute,//点击属性按钮
        Setting,//设置
        Drone,//随身助手
    }
    /// <summary>
    /// Holds the request built by getTime; its response arrives later in GetNetTime.
    /// </summary>
    private HTTPRequest request;

    UnityEngine.UI.Button m_roleButton;                       //角色
    UnityEngine.UI.Button m_weaponsButton;                     //武器
    UnityEngine.UI.Button m_shopButton;                      //商店按钮
    UnityEngine.UI.Button m_backpackButton;                      //背包按钮
    UnityEngine.UI.Button m_taskButton;                      //任务按钮
    UnityEngine.UI.Button m_baseMenuButton;                      //据点按钮

    UnityEngine.UI.Button m_PlayerDetailButtonB;                      //属性按钮
    UnityEngine.UI.Button m_DroneButtonB;                      //随身助手
    UnityEngine.UI.Button m_CharacterSwitchButtonB;                      //切换角色
    UnityEngine.UI.Button m_MoreGameB;                      //更多游戏
    UnityEngine.UI.Button m_OnlineButtonB;                      //在线奖励
    UnityEngine.UI.Button m_GiftButtonB;                      //礼包
    UnityEngine.UI.Button m_DayButtonB;                      //每日
    GameObject m_onlineUI;
    GameObject m_giftView;
    GameObject m_layourDay;

    GameObject m_effectMainButton;          //点击功能按钮的光效
    /// <summary>
    /// Length 1, filled in getNeedComponent; setShowHand only ever toggles element 0.
    /// </summary>
    GameObject[] m_handObj;//手指动画

    GameObject m_ef_wolf;//主界面角色选择的小光效
    GameObject m_ef_bladeGirl;
    GameObject m_ef_yueGirl;

    GameObject m_PanelBtm; //底部功能按钮条

    //节点输出
    UnityEngine.UI.Image m_characterIcon;       //当前角色头像
    /// <summary>
    /// Fixed order that ResetHint relies on: 0 role (Imagefuc1), 1 weapons (Imagefuc2), 2 task
    /// (Imagefuc4), 3 base (Imagefuc5). Backpack and shop have no red dot.
    /// </summary>
    Transform[] m_hint;//功能按钮上的小红点

    private MainUIPanel m_MainUIPanel; //主界面左上UI相关
    private MainUIPopGift m_MainUIPopGift;//主界面礼包

    UnityEngine.UI.Text m_VersionTextT;//版本号
    UnityEngine.UI.Text m_UIDTextT;//UID
    UnityEngine.UI.Text m_ServerTextT;//服务器IP

    UnityEngine.UI.Text m_aboutText;//关于信息

    private MainFunc m_mainfunc;//跳转模块

    AnimationPosition m_animPos;//ui动画

    /// <summary>
    /// Starts as Main, the first enum value, so a back press before any top button opens the
    /// setting panel.
    /// </summary>
    MainChildState m_curState; //主界面所处阶段

    public static bool m_isFirst = true;

    // 主界面计时：每满约一秒把在线时长记入存档数据并刷新在线奖励状态（OnlineUI 从这里对齐秒数）
    public static float m_beginTime = 0;

    /// <summary>
    /// The timer is static, so it is shared by every instance. While m_onlineCondition is null,
    /// time keeps piling up and the first flush afterwards records all of it. With 0.016 s frames,
    /// the 62nd frame gives 0.992 &gt; 0.99, so 0.992 s is added and the timer restarts at 0.
    /// </summary>
    void Update()
    {
        m_beginTime += Time.deltaTime;
        if (m_beginTime > 0.99f && SaveManager.Instance.m_onlineCondition != null)
        {
            SaveManager.Instance.OnlineTime += m_beginTime;
            m_beginTime = 0;
            SaveManager.Instance.CheckState();
        }
    }

    // 打开七日签到界面
    public void OpenNewSignInCenter()
    {
        // The prefab is instantiated with no parent, so it sits at the scene root, and its scale
        // is forced back to one.
        GameObject signInGo = Instantiate(Resources.Load("PreLoadUI/SignInCenter")) as GameObject;
        signInGo.transform.localScale = Vector3.one;
        signInGo.SetActive(true);
    }

    void Awake()
    {
        // Order matters: the fields must be found before init and allRegister use them, and data
        // is loaded before the listeners that refresh from it are attached.
        m_isFirst = true;
        getNeedComponent();
        getExternalComponent();
        init();
        allRegister();
    }

    void Start()
    {
        // Across this class, GOTOSETTINGPANEL carries 1 while the plain main view shows and 0 once
        // a sub-view or another menu takes over. Awake, OnEnable and Start all run on first
        // activation, so 1 is sent several times at load.
        vp_GlobalEvent<int>.Send(EventName.GOTOSETTINGPANEL,1);
    }
    void getNeedComponent()
    {
        // Every lookup uses a hard-coded child path. If a node is renamed, Find returns null and
        // the chained GetComponent throws, which stops Awake. The Imagefuc numbers do not follow
        // button order: shop is Imagefuc6 and backpack is Imagefuc3.
        m_animPos = this.GetComponent<AnimationPosition>();
        Transform selftf = this.transform;
        m_roleButton = selftf.Find("PanelBtm/Imagefuc1").GetComponent<UnityEngine.UI.Button>();
        m_weaponsButton = selftf.Find("PanelBtm/Imagefuc2").GetComponent<UnityEngine.UI.Button>();
        m_shopButton = selftf.Find("PanelBtm/Imagefuc6").GetComponent<UnityEngine.UI.Button>();
        m_backpackButton = selftf.Find("PanelBtm/Imagefuc3").GetComponent<UnityEngine.UI.Button>();
        m_taskButton = selftf.Find("PanelBtm/Imagefuc4").GetComponent<UnityEngine.UI.Button>();
        m_baseMenuButton = selftf.Find("PanelBtm/Imagefuc5").GetComponent<UnityEngine.UI.Button>();

        m_PlayerDetailButtonB = selftf.Find("BriefInformation/PlayerDetailButton").GetComponent<UnityEngine.UI.Button>();
        m_DroneButtonB = selftf.Find("BriefInformation/DroneButton").GetComponent<UnityEngine.UI.Button>();
        m_CharacterSwitchButtonB = selftf.Find("BriefInformation/CharacterSwitchButton").GetComponent<UnityEngine.UI.Button>();
        m_MoreGameB = selftf.Find("BriefInformation/MoreGame").GetComponent<UnityEngine.UI.Button>();
        m_OnlineButtonB = selftf.Find("BriefInformation/OnlineButton").GetComponent<UnityEngine.UI.Button>();
        m_GiftButtonB = selftf.Find("BriefInformation/GiftButton").GetComponent<UnityEngine.UI.Button>();
        m_DayButtonB = selftf.Find("BriefInformation/DayButton").GetComponent<UnityEngine.UI.Button>();


        m_VersionTextT = selftf.Find("BriefInformation/VersionText").GetComponent<UnityEngine.UI.Text>();
        m_UIDTextT = selftf.Find("BriefInformation/UIDText").GetComponent<UnityEngine.UI.Text>();
        m_ServerTextT = selftf.Find("BriefInformation/ServerText").GetComponent<UnityEngine.UI.Text>();


        m_characterIcon = selftf.Find("BriefInformation/CharacterSwitchButton/icon").GetComponent<UnityEngine.UI.Image>();

        m_effectMainButton = selftf.Find("PanelBtm/uief_tubiaodianji").gameObject;

        // SwitchRoleIcon shows only the effect whose character matches the saved role.
        m_ef_wolf = selftf.Find("BriefInformation/CharacterSwitchButton/ef_ui_long").gameObject;
        m_ef_bladeGirl = selftf.Find("BriefInformation/CharacterSwitchButton/ef_ui_lang").gameObject;
        m_ef_yueGirl = selftf.Find("BriefInformation/CharacterSwitchButton/ef_ui_yue").gameObject;

        m_handObj = new GameObject[1];
        m_handObj[0] = selftf.Find("SelectMode/Mode/SceneButton/modeHand").gameObject;

        m_PanelBtm = selftf.Find("PanelBtm").gameObject;

        m_hint = new Transform[4];
        m_hint[0] = selftf.Find("PanelBtm/Imagefuc1/hint");
        m_hint[1] = selftf.Find("PanelBtm/Imagefuc2/hint");
        m_hint[2] = selftf.Find("PanelBtm/Imagefuc4/hint");
        m_hint[3] = selftf.Find("PanelBtm/Imagefuc5/hint");

        m_aboutText = selftf.Find("UIPanel/AboutPanel/bg/aboutInfo").GetComponent<UnityEngine.UI.Text>();

        m_MainUIPanel = selftf.Find("UIPanel").GetComponent<MainUIPanel>();
        m_MainUIPopGift = selftf.Find("PopGift").GetComponent<MainUIPopGift>();
        m_mainfunc = this.GetComponent<MainFunc>();
    }
    void getExternalComponent()
    {
    }
    void init()
    {
        // The click effect stays hidden until playClickeff places and shows it.
        m_effectMainButton.SetActive(false);
        WealthChange.UpdateData();

        MoneyActivitySave.LoadActivityRmb();
        MoneyActivitySave.LoadAll();

        SaveManager.Instance.loadSignInDate();
        // 进去裸机战斗场景判断绝地是否解锁是当前场景记录
        GlobalLevelData.Instance.m_curScene = "MenuScene";
        // Asynchronous; the sign-in state is updated later in GetNetTime, after the events below
        // have already been sent.
        getTime();
        UIDIP();
        // Hidden at start, and its click handler ResponseMoreGame has an empty body.
        m_MoreGameB.gameObject.SetActive(false);
        vp_GlobalEvent.Send(EventName.UPDATE_SIGNIN_IMG);
        vp_GlobalEvent.Send(EventName.CHANGE_MONEY_ACTIVITY_TIPS);
        showHand001();

        // The about text holds the literal placeholders gameversion, channelID and UID. Replace is
        // case-sensitive, swaps every occurrence, and runs once per instance because init runs
        // only from Awake.
        m_aboutText.text = m_aboutText.text.Replace("gameversion", FunctionSwitch.VERSION);
        m_aboutText.text = m_aboutText.text.Replace("channelID", FunctionSwitch.CHANNEL_NAME);
        m_aboutText.text = m_aboutText.text.Replace("UID", FunctionSwitch.UID);
    }

    // 自激活的时候 应该把这个界面的UI应该也回复到一开始的样子
    void OnEnable()
    {
        // Every reactivation brings the screen back to its default look: 3D character, role icon
        // and red dots refreshed, bottom bar slid back in, drone button shown, and the drone model
        // rebuilt.
        UIReset();
        showHand001();
        m_animPos.RestButtomAnim();
        m_DroneButtonB.gameObject.SetActive(true);
        LoadDroneModel();

        vp_GlobalEvent<int>.Send(EventName.GOTOSETTINGPANEL, 1);
    }
    void OnDisable()
    {
        // Tells listeners the plain main view is gone while this object is inactive.
        vp_GlobalEvent<int>.Send(EventName.GOTOSETTINGPANEL, 0);
    }

    void OnDestroy()
    {
        // Removes the listeners added in allRegister, so global events stop reaching a destroyed
        // object.
        allUnregister();
    }

    // 注册UI按钮点击事件
    #region MainUi的UI 按钮注册
    void allRegister()
    {
        // Each bottom-bar button passes its own GotoButtonType into the shared GoToInterface path.
        m_roleButton.onClick.AddListener
        (() =>
        {
            GoToInterface(GotoButtonType.role);
        });

        m_weaponsButton.onClick.AddListener
        (() =>
        {
            GoToInterface(GotoButtonType.weapons);
        }

        );


        m_shopButton.onClick.AddListener
        (() =>
        {
            GoToInterface(GotoButtonType.shop);
        });


        m_backpackButton.onClick.AddListener
        (() =>
        {
            GoToInterface(GotoButtonType.backpack);
        });


        m_taskButton.onClick.AddListener
        (() =>
        {
            GoToInterface(GotoButtonType.task);
        });


        m_baseMenuButton.onClick.AddListener
        (() =>
        {
            GoToInterface(GotoButtonType.baseMenu);
        });

        ////////////////
        m_PlayerDetailButtonB.onClick.AddListener(ResponsePlayerDetailButton);
        m_DroneButtonB.onClick.AddListener(ResponseDroneButton);
        m_CharacterSwitchButtonB.onClick.AddListener(ResponseCharacterSwitchButton);
        m_MoreGameB.onClick.AddListener(ResponseMoreGame);
        // OpenPanel returns the panel, and the lambda writes it back to the field. The first click
        // creates the panel and later clicks only re-show it; a destroyed panel compares equal to
        // null in Unity and is created again.
        m_OnlineButtonB.onClick.AddListener(() => m_onlineUI = OpenPanel(m_onlineUI, "mainUI/OnlineUI"));
        m_GiftButtonB.onClick.AddListener(() => m_giftView = OpenPanel(m_giftView, "mainUI/UIGiftView"));
        m_DayButtonB.onClick.AddListener(() => m_layourDay = OpenPanel(m_layourDay, "mainUI/UILayourDay"));
        ///////////////

        vp_GlobalEvent<int>.Send(EventName.GOTOSETTINGPANEL, 1);

        // Each registration here has a matching Unregister in allUnregister with the same event
        // name and handler; keep the two lists in step when adding events.
        vp_GlobalEvent.Register(EventName.LOAD_DRONE, LoadDroneModel);
        vp_GlobalEvent<bool>.Register(EventName.SET_HAND, setShowHand);
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACKFROMMAIN, control);

        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, UIReset);
        // The handler belongs to m_MainUIPopGift, so getNeedComponent must have found PopGift
        // before this line, and it must still be reachable when allUnregister runs.
        vp_TargetEvent.Register(transform, EventName.CLOSE_MAIN_DRONE, m_MainUIPopGift.CloseDrone3Button);
    }

    void allUnregister()
    {
        m_roleButton.onClick.RemoveAllListeners();
        m_weaponsButton.onClick.RemoveAllListeners();
        m_shopButton.onClick.RemoveAllListeners();
        m_backpackButton.onClick.RemoveAllListeners();
        m_taskButton.onClick.RemoveAllListeners();
        m_baseMenuButton.onClick.RemoveAllListeners();

        m_PlayerDetailButtonB.onClick.RemoveAllListeners();
        m_DroneButtonB.onClick.RemoveAllListeners();

        m_CharacterSwitchButtonB.onClick.RemoveAllListeners();
        m_MoreGameB.onClick.RemoveAllListeners();
        m_OnlineButtonB.onClick.RemoveAllListeners();
        m_GiftButtonB.onClick.RemoveAllListeners();
        m_DayButtonB.onClick.RemoveAllListeners();

        vp_GlobalEvent.Unregister(EventName.LOAD_DRONE, LoadDroneModel);
        // Sent on destroy as well as disable, so listeners never keep the main-view value of 1 for
        // a gone screen.
        vp_GlobalEvent<int>.Send(EventName.GOTOSETTINGPANEL,0);
        vp_GlobalEvent<bool>.Unregister(EventName.SET_HAND, setShowHand);
        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACKFROMMAIN, control);
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, UIReset);
        vp_TargetEvent.Unregister(transform, EventName.CLOSE_MAIN_DRONE, m_MainUIPopGift.CloseDrone3Button);
    }
    #endregion


    // 每次返初始化状态
    void UIReset()
    {
        // Also registered for PLAYERDATACHANGE, so any player data change refreshes the 3D
        // character, role icon and red dots.
        vp_GlobalEvent<int>.Send(EventName.CHANGEUIPLAYERSTATEBYID, 0);//重置该界面3D角色
        SwitchRoleIcon();//刷新角色顶部的3D模型以及角色头像；
        ResetHint();
    }
    void control()
    {
        // Back presses count only while the main menu is the current menu; back presses inside
        // other menus never touch m_curState.
        if (MainFunc.m_currentMenu != MainFunc.m_mainMenu)
        {
            return;
        }

        AudioMusicManager.PlayEffectByID("UI_button");
        vp_GlobalEvent<int>.Send(EventName.GOTOSETTINGPANEL,1);
        switch (m_curState)
        {
            case MainChildState.Main: //主界面时候回到开始UI
                {
                    // On the plain main view, back opens the setting panel and reports 0,
                    // overriding the 1 sent just above.
                    vp_GlobalEvent<int>.Send(EventName.GOTOSETTINGPANEL,0);
                    m_MainUIPanel.OpenSettingPanel();
                }
                break;
            case MainChildState.SwitchRoles:// 切换角色 
                {
                    // Undoes ResponseCharacterSwitchButton: leaves the equip model, refreshes the
                    // screen, closes the character purchase panel, slides the bottom bar back in
                    // and returns to Main.
                    vp_GlobalEvent.Send(EventName.EXITEQUIPMODEL);
                    UIReset();
                    m_MainUIPanel.CloseCharacterBuy();
                    m_animPos.RestButtomAnim();
                    m_DroneButtonB.gameObject.SetActive(true);
                    m_curState = MainChildState.Main;
                }
                break;
            case MainChildState.Turn://考核

                break;
            case MainChildState.TurnAct://考核的活动（选择章节）

                break;
            case MainChildState.Attribute://点击属性按钮
                {
                    UIReset();
                    m_animPos.RestButtomAnim();
                    m_MainUIPanel.ClosePanelInfo();
                    m_DroneButtonB.gameObject.SetActive(true);
                    // Re-enables the button disabled in ResponsePlayerDetailButton, which kept a
                    // second click from replaying the slide while the info panel was open.
                    m_PlayerDetailButtonB.enabled = true;
                    m_curState = MainChildState.Main;
                }
                break;
            case MainChildState.Setting:
                break;
            case MainChildState.Drone:
                {
                    // Only the state is reset; no view is closed or restored here.
                    m_curState = MainChildState.Main;
                }
                break;

        }

    }

    #region 切换角色相关

    void SwitchRoleIcon()
    {

        // The saved role number is cast to the character enum. Its icon name is looked up in
        // HeroData, and SetNativeSize resizes the image to the sprite's pixel size. A role other
        // than the three below leaves all three effects off.
        GameDefine.CHARACTER roleType = (GameDefine.CHARACTER)SaveManager.Instance.LoadRole();
        string roleIcon = HeroData.GetHeroIcon((int)roleType);
        m_characterIcon.sprite = IconManager.Instance.GetSpriteByImgName(roleIcon);
        m_characterIcon.SetNativeSize();

        m_ef_wolf.SetActive(roleType == GameDefine.CHARACTER.C_Wolf);
        m_ef_bladeGirl.SetActive(roleType == GameDefine.CHARACTER.C_BladeGirl);
        m_ef_yueGirl.SetActive(roleType == GameDefine.CHARACTER.C_YueGirl);
    }

    #endregion



    void GoToInterface(GotoButtonType buttonType) //界面跳转
    {
        // setStateStart must run before the Goto method: it copies the old m_currentMenu into
        // m_lastMenu, and setStateEnd compares the two after the Goto method has set the new
        // current menu.
        setStateStart();
        switch (buttonType)
        {
            case GotoButtonType.role:
                playClickeff(m_roleButton);
                GotoRole();
                break;
            case GotoButtonType.weapons:
                playClickeff(m_weaponsButton);
                GotoWeapons();
                break;
            case GotoButtonType.backpack:
                playClickeff(m_backpackButton);
                GotoBackpack();
                break;
            case GotoButtonType.shop:
                playClickeff(m_shopButton);
                GotoShop();
                break;
            case GotoButtonType.task:
                playClickeff(m_taskButton);
                GotoTask();
                break;
            case GotoButtonType.baseMenu:
                playClickeff(m_baseMenuButton);
                // The base is locked: the player display hidden by setStateStart is shown again
                // and setStateEnd is skipped, so no menu animation plays.
                if (!GotobaseMenu())
                {
                    MainFunc.m_playerUi.SetActive(true);
                    return;
                }
                break;
        }

        setStateEnd();

    }

    /// <summary>
    /// 主界面按功能按钮时候 将要被关闭的UI
    /// </summary>
    void setStateStart()
    {
        AudioMusicManager.PlayEffectByID("UI_button", audio, 0, false, false);
        // The select image is moved to this object's local position.
        if (MainFunc.m_imageSelect != null)
        {
            MainFunc.m_imageSelect.SetActive(true);
            MainFunc.m_imageSelect.transform.localPosition = base.gameObject.transform.localPosition;
        }

        // Uses Unity's object truth test, which is false for null or destroyed objects; only then
        // is the current menu recorded as last and the player display hidden.
        if (MainFunc.m_currentMenu)
        {
            MainFunc.m_lastMenu = MainFunc.m_currentMenu;
            MainFunc.m_playerUi.SetActive(false);
        }
    }

    /// <summary>
    /// 主界面一页UI动画播完时的响应
    /// </summary>
    void setStateEnd()
    {
        // Example: the role button pressed from the main menu sets last = main and current =
        // equip. They differ, so the animation plays and ends in OnUIAnimationFinish. Without an
        // animator, the two menus are swapped by activation at once.
        if (MainFunc.m_animPos != null)
        {
            // If the target menu is the one already shown, no animation plays.
            if (MainFunc.m_lastMenu != MainFunc.m_currentMenu)
            {
                MainFunc.m_animPos.Play(MainFunc.OnUIAnimationFinish);
            }
        }
        else
        {
            MainFunc.m_lastMenu.SetActive(false);
            MainFunc.m_currentMenu.SetActive(true);
        }
        vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK,0);
        vp_GlobalEvent<int>.Send(EventName.GOTOSETTINGPANEL, 0);
    }

    void playClickeff(UnityEngine.UI.Button pos)
    {
        if (m_effectMainButton != null)
        {
            m_effectMainButton.SetActive(true);
            // The effect and the buttons share PanelBtm as parent, so adding 35 to the button's
            // local position puts the burst just above that button; Play restarts the particles on
            // every click.
            m_effectMainButton.transform.localPosition = pos.transform.localPosition + new Vector3(0, 35, 0);
            m_effectMainButton.GetComponent<ParticleSystem>().Play();
        }
    }
    void GotoRole()
    {
        // The guide system is told which button was pressed before touches are blocked. The equip
        // menu is an existing object that is not instantiated, and the player display hidden by
        // setStateStart comes back for it.
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "Imagefuc1");
        GuideSystem.ShieldTouch();
        vp_GlobalEvent.Send(EventName.GOTOEQUIPUIMODEL); //打开装备界面时 发送
        MainFunc.m_currentMenu = MainFunc.m_equipMenu;
        MainFunc.m_playerUi.SetActive(true);
    }
    void GotoWeapons()
    {
        GuideSystem.ShieldTouch();
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "Imagefuc2");
        // MainSceneControl supplies the weapon menu on every click and the result replaces
        // MainFunc.m_weponMenu. When the guide reports special type 20, a preset gun is shown.
        MainFunc.m_weponMenu = MainSceneControl.Instance.InstantiateWeapon();
        MainFunc.m_currentMenu = MainFunc.m_weponMenu;
        WeaponCanvasUI temp = MainFunc.m_weponMenu.GetComponent<WeaponCanvasUI>();
        if (temp != null && GuideSystem.Instance().getSpecialType() == 20)
        {
            temp.ShowGun(1, 1101);
        }
        // 发送刷新请求 
        vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);
    }
    void GotoBackpack()
    {
        // Unlike role, weapons and shop, no guide event is sent and touches are not blocked.
        MainFunc.m_itemMenu = MainSceneControl.Instance.InstantiateItem();
        MainFunc.m_currentMenu = MainFunc.m_itemMenu;

    }
    void GotoShop()
    {

        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "Imagefuc6");
        GuideSystem.ShieldTouch();
        MainFunc.m_shopMenu = MainSceneControl.Instance.InstantiateShop();
        MainFunc.m_currentMenu = MainFunc.m_shopMenu;
        // The shop is opened on the GoodPresent goods type.
        MainFunc.gotoShop(GameDefine.EN_GoodType.GoodPresent);
    }
    void GotoTask()
    {
        MainFunc.m_missionMenu = MainSceneControl.Instance.InstantiateMission();
        MainFunc.m_currentMenu = MainFunc.m_missionMenu;

    }
    bool GotobaseMenu()
    {
        // The Windows editor skips the unlock check. Everywhere else the base opens only when
        // level 25 of mode group 1 is unlocked.
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            if (SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock(25))
            {
                m_mainfunc.ClickBaseButton();
            }
            else
            {
                // The main menu stays current and false goes back, so the caller shows the player
                // display again and skips setStateEnd.
                MainFunc.m_currentMenu = MainFunc.m_mainMenu;
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "通关第五章解锁基地", false, 0);
                return false;
            }
        }
        else
        {
            m_mainfunc.ClickBaseButton();
        }
        return true;
    }
    #region MainUi中 HTTP获取服务器时间

    public void getTime()
    {
        // Sent as POST with a 3 s connect timeout and a 1 s request timeout; BestHTTP calls
        // GetNetTime when the request finishes.
        request = HttpUtility.Instance.GetTimeHttp();
        request.MethodType = HTTPMethods.Post;
        request.ConnectTimeout = System.TimeSpan.FromSeconds(3);
        request.Timeout = System.TimeSpan.FromSeconds(1);
        request.Callback = GetNetTime;
        request.Send();
    }

    void UIDIP()
    {
        // The version is always shown. The server address and UID appear only in the editors or
        // debug builds, and a UID of 0 leaves the UID text in whatever state the prefab had.
        m_VersionTextT.gameObject.SetActive(true);
        m_VersionTextT.text = string.Format("版本：{0}", FunctionSwitch.VERSION)  ;
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Debug.isDebugBuild)
        {
            m_ServerTextT.gameObject.SetActive(true);
            m_ServerTextT.text = string.Format("IP: {0}", ServerAdress.AllAddress);

            if (SaveManager.Instance.GetUID() != 0)
            {
                m_UIDTextT.gameObject.SetActive(true);
                m_UIDTextT.text = string.Format("UID: {0}", SaveManager.Instance.GetUID());
            }
        }
        else
        {
            m_ServerTextT.gameObject.SetActive(false);
            m_UIDTextT.gameObject.SetActive(false);
        }
    }
    public void GetNetTime(HTTPRequest originalRequest, HTTPResponse response)
    {
        // BestHTTP passes a null response when a request fails or times out; that case is ignored,
        // so the sign-in state stays as loaded.
        if (response != null)
        {
            SignInManager.setSignState(response);
        }
    }




    #endregion


    /// <summary>
    /// 点击属性时属性界面的隐藏
    /// </summary>
    void ResponsePlayerDetailButton()
    {
        // Disabled until control handles the Attribute back press, which blocks repeat clicks
        // during the slide.
        m_PlayerDetailButtonB.enabled = false;
        m_curState = MainChildState.Attribute;
        m_animPos.PlayButtomAnim(HiddenEnd);
    }

    void ResponseCharacterSwitchButton()
    {
        m_curState = MainChildState.SwitchRoles;
        // Both top buttons only set the state and start the bottom-bar slide; HiddenEnd opens the
        // matching panel once the animation ends.
        m_animPos.PlayButtomAnim(HiddenEnd);
    }
    void HiddenEnd()
    {
        // The state is read when the animation ends, not when it starts. If m_curState has changed
        // to another value by then, no panel opens.
        vp_GlobalEvent<int>.Send(EventName.GOTOSETTINGPANEL, 0);
        if (m_curState == MainChildState.SwitchRoles)
        {
            m_MainUIPanel.OpenCharacterBuy();
            vp_GlobalEvent.Send(EventName.GOTOEQUIPUIMODEL); //底部按键相应后 发送
        }
        else if (m_curState == MainChildState.Attribute)
        {
            m_MainUIPanel.OpenPanelInfo();
        }
    }
    void ResponseMoreGame()
    {
    }

    // 在线奖励、礼包、每日界面：第一次点击时创建，之后重新显示（界面自己关闭）
    GameObject OpenPanel(GameObject panel, string path)
    {
        // The caller must store the returned object, because the reassignment of the panel
        // parameter below is lost otherwise. The new panel is instantiated with no parent.
        AudioMusicManager.PlayEffectByID("UI_button");
        if (panel == null)
        {
            panel = Instantiate(Resources.Load(path)) as GameObject;
        }
        panel.SetActive(true);
        return panel;
    }

    public void showHand001()
    {
        // Applies the current guide rule from isShowHand to the finger hint.
        setShowHand(isShowHand());
    }

    public void setShowHand(bool isShow)
    {
        // A request to show is dropped while isShowHand is false; a request to hide always goes
        // through. For example, SET_HAND with true during a running guide changes nothing.
        if (isShowHand() == false)
        {
            if (isShow == true)
            {
                return;
            }
        }
        m_handObj[0].SetActive(isShow);
    }

    public static bool isShowHand() //是否显示手指
    {
        // The finger shows only when no guide is running, the guide switch is on, and the highest
        // level does not exceed the guide_finger setting. With a setting of 3, max level 3 shows
        // it and max level 4 hides it.
        if (GuideSystem.Instance().isGuideIng())
        {
            return false;
        }

        if (!FunctionSwitch.m_isGuide)
        {
            return false;
        }

        int tempMaxLevel = SaveManager.Instance.GetMaxLevel();


        if (tempMaxLevel > initial_info.Instance().getFloat(0, "guide_finger")) return false;


        return true;
    }

    void ResetHint()
    {
        // Each dot is recomputed from its manager every time, so a dot whose condition is gone
        // turns off.
        m_hint[0].gameObject.SetActive(EquipDataManager.Instance.EquipCanUpgrade());//角色
        m_hint[1].gameObject.SetActive(false);//武器
        // The weapon dot is cleared first and then turned on if any weapon type can be upgraded.
        for (int i = 0; i < WeaponDataManager.WEAPON_TYPE_NUM; ++i)
        {
            if (WeaponDataManager.instance.IsWeaponTypeUp(i))
            {
                m_hint[1].gameObject.SetActive(true);
            }
        }
        m_hint[2].gameObject.SetActive(MissionManager.Instance.IsAnyMissionCompleteNotGetByType(MissionDataManager.EN_MissionType.e_null));
        // The base dot shows only when the saved notice value is exactly 1.
        m_hint[3].gameObject.SetActive(SaveManager.Instance.GetNotice() == 1);
    }

    #region 随身助手相关
    void ResponseDroneButton()
    {
        // State is set to Drone before leaving; a later back press on the main menu only resets it
        // to Main.
        m_curState = MainChildState.Drone;
        vp_GlobalEvent<int>.Send(EventName.GOTOSETTINGPANEL,0);
        MainFunc.GotoDrone();
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "DroneButton");
    }
    /// <summary>
    /// Model parented to the drone button; LoadDroneModel owns and replaces it.
    /// </summary>
    GameObject m_drone;
    void LoadDroneModel()
    {
        // The old model is destroyed first, so repeated LOAD_DRONE events and re-enables never
        // stack copies.
        if (m_drone != null)
        {
            UnityEngine.Object.Destroy(m_drone);
            m_drone = null;
        }
        string droneId;
        // A current drone of 0 falls back to id 101.
        if (SaveManager.Instance.CurDrone() != 0)
        {
            droneId = ((int)(SaveManager.Instance.CurDrone())).ToString();
        }
        else
        {
            droneId = 101.ToString();
        }

        // The prefab name comes from the uac_prefab column for that id and is loaded from
        // Resources under actor/player/. If nothing is found, a log line is written and m_drone
        // stays null.
        string droneName = uac.Instance().getById(droneId, "uac_prefab");
        UnityEngine.GameObject objPre = Resources.Load("actor/player/" + droneName) as UnityEngine.GameObject;
        if (objPre != null)
        {
            m_drone = UnityEngine.Object.Instantiate(objPre) as UnityEngine.GameObject;
            // Position, rotation and scale are local to the drone button, so the model moves with
            // the button.
            m_drone.transform.SetParent(m_DroneButtonB.transform);
            m_drone.transform.localPosition = new Vector3(-72, 0, 1000);
            m_drone.transform.localEulerAngles = new Vector3(25, 205, 6);
            m_drone.transform.localScale = new Vector3(250, 250, 250);
        }
        else
        {
            Debug.Log("Obj is null !");
        }
    }
    #endregion
}
