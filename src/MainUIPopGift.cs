/*
 * Drives the main screen's gift and activity entry buttons. From Awake, init finds every button,
 * icon and tip marker by child path, allRegister wires up click handlers and global events, and
 * executeInit sets the first visual state. Each OnEnable rebuilds activity data through UDActMgr
 * and then runs UIReset. UIReset decides which buttons show, using purchase, save and global
 * flags, and carries out one-shot navigations queued in GlobalData. Several buttons ask the server
 * for state and open a popup from the async callback, and OnDestroy removes everything added in
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using pvp;
using System;

public class MainUIPopGift : MonoBehaviour {
    /// <summary>
    /// The Button and Transform references below are filled once in init by path lookups. A renamed
    /// or missing child in the prefab makes Find return null, so the chained GetComponent call in
    /// init throws; renaming a child means updating its path there.
    /// </summary>
    private Button m_ActivityManageB;
	private Transform m_SBGiftG;
	private Transform m_PanelPresentG;
	private Transform m_GridaLayoutG;
	private Transform m_ActivityManage;
	private Button m_NewYearGiftB;
    private Button m_GunGodGiftB;
    private Button m_XuanwuButtonB;
    private Button m_TenStarButtonB;
    private Button m_CheapButtonB;
    private Button m_CheapGiftB;
    private Button m_PresentVipB;
    private Button m_PresentCenterB;
    private Button m_PresentAttendanceB;
    private Button m_PresentMoneyB;
    private Button m_CatDogBigFightItmeB;
    private Button m_TurnTableItmeB;
    private Button m_ValentineItmeB;
    private Button m_TurnActItmeB;
    private Button m_QQItmeB;
    private Button m_AdvantureDrawItmeB;
    private Button m_CollectionItmeB;
    private Button m_FlameRedB;
    /// <summary>
    /// Icon on the VIP button; ChangeVipImage replaces its sprite once VIP counts as bought.
    /// </summary>
    private Image m_vipImage;
    private Image m_collectionImag;
    /// <summary>
    /// Only one of the two VIP effects is active at a time: the flowing one before purchase, the
    /// gold one after. ChangeVipImage treats the flowing one being active as its sign that the swap
    /// has not happened yet.
    /// </summary>
    private GameObject m_vipEffect;
    private GameObject m_vipGoldEffect;
    /// <summary>
    /// The TipImg markers flag pending content on their buttons and are switched on and off by the
    /// refresh and event handlers.
    /// </summary>
    private GameObject m_vipRedPoint;
    private GameObject m_actTipGo;
    /// <summary>
    /// Sign-in panel, created on first use by ResponsePresentAttendance and kept for reuse; it
    /// stays null until then.
    /// </summary>
    private GameObject signInGo;
    private GameObject m_presentAttendPoint;
    private GameObject m_presentMoneyPoint;

    /// <summary>
    /// Order matters here: references must be resolved before listeners are attached and before
    /// executeInit touches the effect objects. Unity runs Awake before the first OnEnable, so
    /// UIReset always sees resolved fields.
    /// </summary>
    void Awake()
    {
        init();
        allRegister();
        executeInit();
    }
    void OnEnable()
    {
        // Activity state is rebuilt before UIReset because IsActTipGo, called inside it, reads
        // UDActMgr.Instance.m_openActList.
        UDActMgr.Instance.OpenAct();
        UDActMgr.Instance.InitTaskState();
        UDActMgr.Instance.RefreshTaskState();
        UIReset();
    }
    void OnDestroy()
    {
        // Pairs with allRegister, so the global event system stops calling into this component
        // once it is destroyed.
        allUnregister();
    }
	private void init()
	{
		// Three containers group the buttons: SBGift, PanelPresent and the ActivityManage grid.
		// The lookups after these are relative to them.
		m_SBGiftG = transform.Find("SBGift");
		m_PanelPresentG = transform.Find("PanelPresent");
		m_GridaLayoutG = transform.Find("ActivityManage/scrollRect/GridaLayout");
		m_ActivityManage = transform.Find("ActivityManage");
		m_ActivityManageB = (Button)transform.Find("ActivityManageButton").GetComponent(typeof(Button));
		m_NewYearGiftB = (Button)m_SBGiftG.Find("NewYearGift").GetComponent(typeof(Button));
		m_GunGodGiftB = (Button)m_SBGiftG.Find("GunGodGift").GetComponent(typeof(Button));
        m_XuanwuButtonB = (Button)m_SBGiftG.Find("XuanwuButton").GetComponent(typeof(Button));
        m_TenStarButtonB = (Button)m_SBGiftG.Find("TenStarButton").GetComponent(typeof(Button));
        m_FlameRedB = (Button)m_SBGiftG.Find("FlameRed").GetComponent(typeof(Button));
        m_CheapButtonB = (Button)m_PanelPresentG.Find("CheapButton").GetComponent(typeof(Button));
        m_CheapGiftB = (Button)m_PanelPresentG.Find("CheapGift").GetComponent(typeof(Button));
		m_PresentVipB = (Button)m_PanelPresentG.Find("PresentVip").GetComponent(typeof(Button));
		m_PresentCenterB = (Button)m_PanelPresentG.Find("PresentCenter").GetComponent(typeof(Button));
		m_PresentAttendanceB = (Button)m_PanelPresentG.Find("PresentAttendance").GetComponent(typeof(Button));
		m_PresentMoneyB = (Button)m_PanelPresentG.Find("PresentMoney").GetComponent(typeof(Button));
		m_CatDogBigFightItmeB = (Button)m_GridaLayoutG.Find("CatDogBigFightItme").GetComponent(typeof(Button));
		m_TurnTableItmeB = (Button)m_GridaLayoutG.Find("TurnTableItme").GetComponent(typeof(Button));
		m_ValentineItmeB = (Button)m_GridaLayoutG.Find("ValentineItme").GetComponent(typeof(Button));
        m_TurnActItmeB = (Button)m_GridaLayoutG.Find("TurnActItme").GetComponent(typeof(Button));
        m_QQItmeB = (Button)m_GridaLayoutG.Find("QQItme").GetComponent(typeof(Button));
        m_AdvantureDrawItmeB = (Button)m_GridaLayoutG.Find("AdvantureDrawItme").GetComponent(typeof(Button));
        m_CollectionItmeB = (Button)m_GridaLayoutG.Find("CollectionItme").GetComponent(typeof(Button));
        // Child objects of the buttons that are later restyled or toggled without touching the
        // buttons themselves.
        m_vipImage = (Image)m_PresentVipB.transform.Find("Image").GetComponent(typeof(Image));
        m_collectionImag = (Image)m_CollectionItmeB.transform.Find("CollectionActivity").GetComponent(typeof(Image));
        m_vipEffect = m_PresentVipB.transform.Find("uief_libaotubiao-liuguang").gameObject;
        m_vipGoldEffect = m_PresentVipB.transform.Find("ef_vip_tex").gameObject;
        m_vipRedPoint = m_PresentVipB.transform.Find("TipImg").gameObject;

        m_actTipGo = m_PresentCenterB.transform.Find("TipImg").gameObject;

        m_presentAttendPoint = m_PresentAttendanceB.transform.transform.Find("TipImg").gameObject; ;
        m_presentMoneyPoint = m_PresentMoneyB.transform.Find("TipImg").gameObject;

    }
	
	private void allRegister()
	{
		// Each click handler is added once here. allUnregister clears them with
		// RemoveAllListeners, which drops every listener on these buttons, including any that
		// other scripts added.
		m_ActivityManageB.onClick.AddListener(ResponseActivityManageButton);
		m_NewYearGiftB.onClick.AddListener(ResponseNewYearGift);
		m_GunGodGiftB.onClick.AddListener(ResponseGunGodGift);
        m_XuanwuButtonB.onClick.AddListener(ResponseXuanwuButton);
        m_TenStarButtonB.onClick.AddListener(ResponseTenStarButton);
        m_CheapButtonB.onClick.AddListener(ResponseCheapButton);
        m_CheapGiftB.onClick.AddListener(ResponseCheapGift);
        m_PresentVipB.onClick.AddListener(ResponsePresentVip);
		m_PresentCenterB.onClick.AddListener(ResponsePresentCenter);
		m_PresentAttendanceB.onClick.AddListener(ResponsePresentAttendance);
		m_PresentMoneyB.onClick.AddListener(ResponsePresentMoney);
		m_CatDogBigFightItmeB.onClick.AddListener(ResponseCatDogBigFightItme);
		m_TurnTableItmeB.onClick.AddListener(ResponseTurnTableItme);
		m_ValentineItmeB.onClick.AddListener(ResponseValentineItme);
        m_TurnActItmeB.onClick.AddListener(ResponseTurnActItme);
        m_QQItmeB.onClick.AddListener(ResponseQQItme);
        m_AdvantureDrawItmeB.onClick.AddListener(ResponseAdvantureDrawItme);
        m_CollectionItmeB.onClick.AddListener(ResponseCollectionItme);
        m_FlameRedB.onClick.AddListener(ResponseFlameRed);
        // The global events keep the screen in sync without polling. Closing the Xuanwu board
        // re-checks its button, pay results update bought offers, sign-in events refresh the
        // attendance tip, money events refresh the money tip, and player data changes rerun the
        // whole of UIReset.
        vp_GlobalEvent.Register(EventName.CLOSE_XUANWU, RefreshXuanWuButton);
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE, OnPayCallBack);
        vp_GlobalEvent.Register(EventName.ATTENDMONTHDAY, AttendMonthHand);
        // Both sign-in events share one handler because each only needs the attendance tip
        // recomputed.
        vp_GlobalEvent.Register(EventName.UPDATE_SIGNIN_IMG, AttendMonthHand);
        vp_GlobalEvent.Register(EventName.CHANGE_MONEY_ACTIVITY_TIPS, MoneyTipHand);
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, UIReset);
    }
	
	private void allUnregister()
	{
		m_ActivityManageB.onClick.RemoveAllListeners();
		m_NewYearGiftB.onClick.RemoveAllListeners();
		m_GunGodGiftB.onClick.RemoveAllListeners();
        m_XuanwuButtonB.onClick.RemoveAllListeners();
        m_TenStarButtonB.onClick.RemoveAllListeners();
        m_CheapButtonB.onClick.RemoveAllListeners();
        m_CheapGiftB.onClick.RemoveAllListeners();
        m_PresentVipB.onClick.RemoveAllListeners();
		m_PresentCenterB.onClick.RemoveAllListeners();
		m_PresentAttendanceB.onClick.RemoveAllListeners();
		m_PresentMoneyB.onClick.RemoveAllListeners();
		m_CatDogBigFightItmeB.onClick.RemoveAllListeners();
		m_TurnTableItmeB.onClick.RemoveAllListeners();
		m_ValentineItmeB.onClick.RemoveAllListeners();
        m_TurnActItmeB.onClick.RemoveAllListeners();
        m_QQItmeB.onClick.RemoveAllListeners();
        m_AdvantureDrawItmeB.onClick.RemoveAllListeners();
        m_CollectionItmeB.onClick.RemoveAllListeners();
        m_FlameRedB.onClick.RemoveAllListeners();
        // Each Unregister passes the same event name and method as its Register call, so the
        // matching handler is the one removed.
        vp_GlobalEvent.Unregister(EventName.CLOSE_XUANWU, RefreshXuanWuButton);
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Unregister(EventName.SDKPAYHANDLE, OnPayCallBack);
        vp_GlobalEvent.Unregister(EventName.ATTENDMONTHDAY, AttendMonthHand);
        vp_GlobalEvent.Unregister(EventName.UPDATE_SIGNIN_IMG, AttendMonthHand);
        vp_GlobalEvent.Unregister(EventName.CHANGE_MONEY_ACTIVITY_TIPS, MoneyTipHand);
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, UIReset);
    }

    private void executeInit()
    {
        // The flowing VIP effect must be active before ChangeVipImage runs, because that method
        // only swaps the icon while this effect is active in the hierarchy.
        m_vipEffect.SetActive(true);
        m_vipGoldEffect.SetActive(false);
        m_vipRedPoint.SetActive(false);
        // This entry starts hidden, and nothing else in this class changes it.
        m_QQItmeB.gameObject.SetActive(false);
        ChangeVipImage();
        IsActTipGo();
        AttendMonthHand();
    }//END INIT
    private void UIReset()
    {
        // Each visibility line below is computed from current state, so UIReset can rerun on every
        // enable and every PLAYERDATACHANGE without piling up changes.
        m_ActivityManageB.gameObject.SetActive(GlobalData.m_ActiveSwitch);
        // Offer buttons hide once BuyManager reports their kind as owned. For example, a bought
        // e_FQGift makes IsHavedByKindId true, so SetActive receives false.
        m_NewYearGiftB.gameObject.SetActive(!BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_FQGift));
        m_GunGodGiftB.gameObject.SetActive(!BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_LQGift));
        RefreshXuanWuButton();
        // Shown only while GetSameGun returns 0 or less for that gun id.
        m_TenStarButtonB.gameObject.SetActive(GunDataManager.Instance.GetSameGun(1112) < 1);
        m_CheapButtonB.gameObject.SetActive(SdkManager.GetInstance().isShowCheap);
        m_CheapGiftB.gameObject.SetActive(!BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_CheapGift));
        m_FlameRedB.gameObject.SetActive(!SaveManager.Instance.HaveDrone(203));
        ChangeVipImage();
        IsActTipGo();//更改活动显示结果
        // Hides the Valentine entry at once and asks the server for the time; SignIn later decides
        // whether it reappears.
        LoadValuentineConfig();//活动配置
        m_TurnActItmeB.gameObject.SetActive(GlobalData.m_turnActivityIsOpen);
        // The turn-table entry is hidden on every reset, whatever the state.
        m_TurnTableItmeB.gameObject.SetActive(false);
        m_AdvantureDrawItmeB.gameObject.SetActive((bool)GlobalData.m_actTime[GameDefine.PHONE_CHANNEL.P_AdDraw].m_isOpen);
        showCollectionItme();
        // The three exit flags are one-shot requests set elsewhere. Each is cleared before
        // navigating, so a later UIReset, for example from PLAYERDATACHANGE, does not repeat the
        // jump.
        if ((bool)GlobalData.m_exitToEquip)
        {
            GlobalData.m_exitToEquip = false;
            MainFunc.gotoEquip();
        }
        if ((bool)GlobalData.m_exitToWeapon)
        {
            GlobalData.m_exitToWeapon = false;
            // Uses the first entry of the player's weapon data, so that list must hold at least
            // one weapon when this flag is set.
            int weaponID = (int)PlayerDataManager.GetInstance().P_weaponData[0].m_weaponID;
            MainFunc.gotoWeapon(weaponID);
        }

        if ((bool)GlobalData.m_exitToShop)//弹出支援界面
        {
            GlobalData.m_exitToShop = false;
            MainFunc.gotoShop(GameDefine.EN_GoodType.GoodWeapen);
            //重置枪械时购买支援
            if (!BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_YellowAK47) || !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_YellowM82A1))
            {
                // Opens when at least one of the two yellow weapon kinds is missing; it is skipped
                // only when both are owned.
                ShowPresent();
            }
        }
        // The flag is cleared first, so this block runs once per set flag. The attendance panel
        // opens only if level 16 of ModeGroup[1] is unlocked.
        if ((bool)GlobalData.m_firstLogin)
        {
            GlobalData.m_firstLogin = false;
            if (SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock(16))
            {
                ResponsePresentAttendance();
            }
            if (!GlobalData.m_isNewPlayer)
            {
                // Players who are not new report the highest unlocked level of ModeGroup[1], as a
                // string.
                PushManager.Instance.PushPoint("enterPush", SaveManager.Instance.ModeGroup[1].GetUnlockLevel().ToString());
                if (SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock(16))
                {
                    // DayOfWeek converts with Sunday as 0 up to Saturday as 6. Monday (1) targets
                    // activity mode 10; Friday, Saturday and Sunday (5, 6, 0) target mode 9;
                    // Tuesday to Thursday open nothing. For example, on a Saturday result is 6,
                    // and if mode 9 passes its task check, the activity centre opens with item 9
                    // chosen.
                    int result = Convert.ToInt32(DateTime.Now.DayOfWeek);
                    switch (result)
                    {
                        case 1:
                            {
                                if (UDActMgr.CheckActTask(10, UDActMgr.GetActByMode(10)))
                                {
                                    // Going through ResponsePresentCenter also plays the button
                                    // sound and hides the activity tip, the same side effects as a
                                    // click.
                                    ResponsePresentCenter();
                                    vp_GlobalEvent<int>.Send(EventName.CHOOSEACTITEM, 10);
                                }
                            }
                            break;
                        case 0:
                        case 5:
                        case 6:
                            {
                                if (UDActMgr.CheckActTask(9, UDActMgr.GetActByMode(9)))
                                {
                                    ResponsePresentCenter();
                                    vp_GlobalEvent<int>.Send(EventName.CHOOSEACTITEM, 9);
                                }
                            }
                            break;
                        default:
                            {
                            }
                            break;
                    }
                }
            }
        }
    }

    #region buttonResponse

    private void ResponseActivityManageButton()
    {
        m_ActivityManage.gameObject.SetActive(true);
    }

	private void ResponseNewYearGift()
    {
        // POP_PLACE is set before the popup opens, so the report ties the popup to the main gift
        // entry.
        DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_MAINGIFT;
        AudioMusicManager.PlayEffectByID("UI_button");
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_FQGift, true);
        
     }
	private void ResponseGunGodGift()
    {
        DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_MAINGIFT;
        AudioMusicManager.PlayEffectByID("UI_button");
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_LQGift, true);
        
    }
    private void ResponseXuanwuButton()
    {
        DataReportManager.instance.RecordButton("新枪抢购抽奖活动入口按钮");
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_XuanwuBoard, true);
    }

    /// <summary>
    /// Shown only while the Xuanwu activity window is open and the player has not drawn yet; runs
    /// from UIReset and from the CLOSE_XUANWU event.
    /// </summary>
    private void RefreshXuanWuButton()
    {
        m_XuanwuButtonB.gameObject.SetActive((bool)GlobalData.m_actTime[GameDefine.PHONE_CHANNEL.P_XuanWu].m_isOpen && !SaveManager.Instance.IsXuanWuDrew());
    }

    private void ResponseTenStarButton()
    {
        PushManager.Instance.ShowPoint(BuyManager.EN_KindType.e_TenStarGift, DataReportManager.EN_ITEMSOURCE.ITEM_MAINGIFT, false);
    }

    void OnPayCallBack(BuyManager.EN_KindType kindID, EN_PAYSTATE state)
    {
        // Only PAY_SUCCESS changes anything here; any other state leaves the UI as it is. A
        // successful ten-star purchase hides its button at once instead of waiting for the next
        // UIReset.
        if(kindID== BuyManager.EN_KindType.e_TenStarGift)
        {
            if (state == EN_PAYSTATE.PAY_SUCCESS)
            {
                m_TenStarButtonB.gameObject.SetActive(false);
            }
        }
        else if(kindID == BuyManager.EN_KindType.e_Drone4)
        {
            if (state == EN_PAYSTATE.PAY_SUCCESS)
            {
                // A successful e_Drone4 purchase only broadcasts LOAD_DRONE; m_FlameRedB follows
                // HaveDrone on the next UIReset.
                vp_GlobalEvent.Send(EventName.LOAD_DRONE);
            }
        }
    }

    /// <summary>
    /// Public hook that hides the same ten-star button that a successful e_TenStarGift payment
    /// hides.
    /// </summary>
    public void CloseDrone3Button()
    {
        m_TenStarButtonB.gameObject.SetActive(false);
    }

    private void ResponseCheapButton()
    {
        MainFunc.gotoShop(GameDefine.EN_GoodType.GoodCheap);
    }
    private void ResponseCheapGift()
    {
        DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_MAINGIFT;
        AudioMusicManager.PlayEffectByID("UI_button");
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_CheapGift, true);
    }
    private void ResponsePresentVip()
    {
        DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_MAINGIFT;
        AudioMusicManager.PlayEffectByID("UI_button");
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_Vip, true);
    }
    /// <summary>
    /// The swap happens at most once per instance. Afterwards m_vipEffect is inactive, so later
    /// calls find activeInHierarchy false and skip it.
    /// </summary>
    void ChangeVipImage()
    {
        // Owning e_VIPPre marks VIP as bought in VipManage and hides the red point. The next check
        // reads VipManage, so VIP state set there by other code also triggers the swap.
        if (BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_VIPPre))
        {
            VipManage.GetInstance().SetIsBuyVip(true);
            m_vipRedPoint.gameObject.SetActive(false);
        }
        if (VipManage.GetInstance().GetIsBuyVip() && m_vipEffect.activeInHierarchy)
        {
            m_vipImage.sprite = IconManager.Instance.GetSpriteByImgName("z_vipPre_icon");
            m_vipImage.SetNativeSize();
            m_vipEffect.SetActive(false);
            m_vipGoldEffect.SetActive(true);
        }
    }
	private void ResponsePresentCenter()
    {

		DataReportManager.instance.RecordFightButton("主界面活动中心按钮");
        AudioMusicManager.PlayEffectByID("UI_button");
        if (m_actTipGo != null)
        {
            m_actTipGo.SetActive(false);
        }
        // The menu is kept in the static MainFunc.m_activityMenu, so it is instantiated once and
        // later only reactivated.
        if (MainFunc.m_activityMenu == null)
        {
            MainFunc.m_activityMenu = MainSceneControl.Instance.InstantiateActivity();
        }
        else
        {
            MainFunc.m_activityMenu.SetActive(true);
        }
    }
	
	/// <summary>
	/// Public so other code can open the e_BestGod popup; UIReset also calls it after a shop exit.
	/// </summary>
	public void ShowPresent()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_BestGod, true);
    }

    /// <summary>
    /// This only ever turns the tip on. It lights when any open activity passes CheckActTask, or,
    /// when there are no open activities, on first login. ResponsePresentCenter is where it is
    /// hidden.
    /// </summary>
    private void IsActTipGo()
    {
        if (UDActMgr.Instance.m_openActList != null && UDActMgr.Instance.m_openActList.Count > 0)
        {
            for (int i = 0; i < UDActMgr.Instance.m_openActList.Count; i++)
            {
                if (UDActMgr.CheckActTask(UDActMgr.Instance.m_openActList[i].m_mode, UDActMgr.Instance.m_openActList[i]))
                {
                    m_actTipGo.SetActive(true);
                }
            }
        }
        else if (GlobalData.m_firstLogin)
        {
            m_actTipGo.SetActive(true);
        }
    }

    //支援七日登录
	private void ResponsePresentAttendance()
    {
        // Loaded from Resources once; later calls reuse the same instance and only reactivate it
        // if it was hidden.
        if(signInGo == null)
        {
            signInGo = GameObject.Instantiate(Resources.Load("PreLoadUI/SignInCenter")) as GameObject;
            signInGo.transform.localScale = Vector3.one;
        }
        if(!signInGo.activeInHierarchy)
        {
            signInGo.SetActive(true);
        }
    }
    //签到气泡提示
    private void AttendMonthHand()
    {
        // The tip shows while today's attendance is not yet recorded.
        m_presentAttendPoint.gameObject.SetActive(!SaveManager.Instance.IsAttToday());
    }
    //理财活动（财富基金、成长基金）
    private void ResponsePresentMoney()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        MoneyActivityChange.OpenMoneyActivity();
    }
    //理财气泡提示
    private void MoneyTipHand()
    {
        // The money tip shows if either fund activity reports pending tips.
        m_presentMoneyPoint.SetActive(WealthChange.IsShowTips() || GrowUpActivity.IsShowTips());
    }
	//猫狗大战
    private void ResponseCatDogBigFightItme()
    {
        DataReportManager.instance.RecordButton("猫狗大作战");
        uint m_cmd = 100072u;
        //获取配置
        pvp.CSQueryPointsReq req = new CSQueryPointsReq();
        req.machine_code = FunctionSwitch.UID;
        req.type = 1;//1表示猫狗
        // The reply arrives asynchronously in OnGetCatDogConfig.
        HttpUtility.Instance.HttpRequest(2, false, true, m_cmd, req, OnGetCatDogConfig);
    }

    //猫狗配置返回
    void OnGetCatDogConfig(uint _cmd, byte[] _content)
    {
        // A null result or a non-zero status counts as a network failure and shows an error dialog
        // instead of the board.
        CSQueryPointsRes res = Network.PackCodec.Deserialize<CSQueryPointsRes>(_content);
        // On success the local score is lowered to the server's Points when the local one is
        // higher. For example, local 120 and server 90 stores 90, while a local score at or below
        // the server's is kept.
        if (res != null && res.status == 0)
        {
            //设置积分
            if(SaveManager.Instance.GetCatDogScore()>res.Points)
                SaveManager.Instance.SaveCatDogScore(res.Points);
            //展示界面
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_CatDogBoard, true);
        }
        else
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "网络异常", false, 0);
        }
    }
    //转盘游戏
    private void ResponseTurnTableItme()
    {
        DataReportManager.instance.RecordFightButton("主界面奖池按钮");
        MainFunc.GotoTurn();
    }
    //情人节活动
	private void ResponseValentineItme()
    {
        SingletonCS<ValentineMgr>.Instance.ShowUI();

    }

    //情人节活动是否开启
    void LoadValuentineConfig()
    {
        m_ValentineItmeB.gameObject.SetActive(false);
        // The result, a time string, is handed to SignIn.
        HttpUtility.Instance.HttpRequestTime(3, false, false, SignIn);
    }

    void SignIn(object obj)
    {
        if(obj!=null)
        {
            // The server time decides visibility: the button shows only when
            // GameDefine.CheckActive accepts that time, and a null reply hides it.
            DateTime time = HttpUtility.StrToDateTime((string)obj);
            if (GameDefine.CheckActive(time))
            {
                m_ValentineItmeB.gameObject.SetActive(true);
            }
            else
            {
                m_ValentineItmeB.gameObject.SetActive(false);
            }
        }
        else
        {
            m_ValentineItmeB.gameObject.SetActive(false);
        }
    }

    //营长转盘游戏
    private void ResponseTurnActItme()
    {
        DataReportManager.instance.RecordButton("转盘抽奖活动");
        // The reply is handled in OnGetTurnActConfig.
        NetUtil.Instance.GetActivityState(OnGetTurnActConfig, 2, 2, true);
    }
    //营长转盘配置返回
    void OnGetTurnActConfig(uint _cmd, byte[] _content)
    {
        GetActiveInfoRes res = Network.PackCodec.Deserialize<GetActiveInfoRes>(_content);
        if (res != null && res.status == 0)
        {
            // A state outside the four handled cases leaves the UI and the open flag unchanged.
            switch (res.turntable_info.state)
            {
                case 1://开启
                    UDAct act = new UDAct();
                    act.m_status = res.turntable_info.state;
                    // The timestamps go through ToString and StrToDateTime and are stored as
                    // yyyy/MM/dd strings on the UDAct kept in GameDefine.TURN_ACT.
                    act.m_beginTime = HttpUtility.StrToDateTime(res.turntable_info.start_time_stamp.ToString()).ToString("yyyy/MM/dd");
                    act.m_endTime = HttpUtility.StrToDateTime(res.turntable_info.end_time_stamp.ToString()).ToString("yyyy/MM/dd");
                    GameDefine.TURN_ACT=act;
                    // A different newest_active_id means a new round: the stored id is updated and
                    // item 7002's count is reset to 0. A matching id keeps the count.
                    if (SaveManager.Instance.GetTurnActID() != res.newest_active_id)
                    {
                        SaveManager.Instance.SaveTurnActID(res.newest_active_id);
                        ItemManager.instance.SetItemNum(7002, 0);
                    }
                    GlobalData.m_turnActivityIsOpen = true;

                    //显示营长转盘
                    TurnActManager.Instance.TurnActivityInfo = res.turntable_info;
                    // GotoTurnAct runs before the targeted event because the event is addressed to
                    // MainFunc.m_turnActCanvas. DontRequireReceiver lets the send go through even
                    // when nothing on that transform handles it.
                    MainFunc.GotoTurnAct();
                    vp_TargetEvent<TurntableActiveInfo>.Send(MainFunc.m_turnActCanvas.transform, EventName.REFRESH_TURN_ACT, res.turntable_info, vp_TargetEventOptions.DontRequireReceiver);
                    break;
                case 2://未开始
                case 3://已停止
                    // With the flag false, the next UIReset hides m_TurnActItmeB.
                    GlobalData.m_turnActivityIsOpen = false;
                    PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "活动未开启", false, 0);
                    break;
                case 4://已结束
                    GlobalData.m_turnActivityIsOpen = false;
                    PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "活动已经结束", false, 0);
                    break;
            }

        }
        else
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "网络异常", false, 0);
        }
    }

    private void ResponseQQItme()
    {

    }
    //闯关抽奖活动
	private void ResponseAdvantureDrawItme()
    {
        DataReportManager.instance.RecordButton("闯关抽奖活动入口按钮");
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_AdventureDrawBoard, true);
    }

    //糖果计划
    private void ResponseCollectionItme()
    {
        DataReportManager.instance.RecordButton("糖果计划");
        NetUtil.Instance.GetActivityState(OnGetCollectionConfig, 1, 2, true);
    }
    //糖果计划配置返回
    void OnGetCollectionConfig(uint _cmd, byte[] _content)
    {
        GetActiveInfoRes res = Network.PackCodec.Deserialize<GetActiveInfoRes>(_content);
        if (res != null && res.status == 0)
        {
            switch (res.collect_info.state)
            {
                case 1://开启
                    // The open flag is set even when the player cannot enter yet, so
                    // showCollectionItme shows the entry on the next UIReset.
                    CollectionManager.Instance.NewActJudge(res);//糖果计划
                    GlobalData.m_collectionActivityIsOpen = true;
                    // Editor and debug builds skip the unlock check. Other builds need level 10 of
                    // ModeGroup[1]; otherwise a dialog states the requirement.
                    if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Debug.isDebugBuild)
                    {
                        // Both allowed branches open the popup, store the info on
                        // CollectionManager and then broadcast it on REFRESH_COLLECTION_ACT.
                        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_CollectionActivity, true);
                        CollectionManager.Instance.CollectActivityInfo = res.collect_info;
                        vp_GlobalEvent<CollectActiveInfo>.Send(EventName.REFRESH_COLLECTION_ACT, res.collect_info);
                    }
                    else if (SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock(10))
                    {
                        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_CollectionActivity, true);
                        CollectionManager.Instance.CollectActivityInfo = res.collect_info;
                        vp_GlobalEvent<CollectActiveInfo>.Send(EventName.REFRESH_COLLECTION_ACT, res.collect_info);
                    }else
                    {
                        PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "通关第二章开启", false, 0);
                    }
                    break;
                case 2://未开始
                case 3://已停止
                    GlobalData.m_collectionActivityIsOpen = false;
                    PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "活动未开启", false, 0);
                    break;
                case 4://已结束
                    GlobalData.m_collectionActivityIsOpen = false;
                    PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "活动已经结束", false, 0);
                    break;
            }

        }
        else
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "网络异常", false, 0);
        }
    }
    void showCollectionItme()
    {
        // The icon name comes from the local collect table row for the saved drop id, read from
        // its main_icon column.
        if ((bool)GlobalData.m_collectionActivityIsOpen)
        {
            m_CollectionItmeB.gameObject.SetActive(true);
            string id = SaveManager.Instance.GetCollectDropID().ToString();
            string imgName = active_collect_local.Instance().getById(id, "main_icon");
            m_collectionImag.sprite = IconManager.Instance.GetSpriteByImgName(imgName);
        }
        else
        {
            m_CollectionItmeB.gameObject.SetActive(false);
        }

    }
    #endregion
    private void ResponseFlameRed()
    {
        // The same ShowPoint path as the ten-star button, but for e_Drone4 and with the
        // main-interface source. A success comes back through OnPayCallBack as LOAD_DRONE.
        PushManager.Instance.ShowPoint(BuyManager.EN_KindType.e_Drone4, DataReportManager.EN_ITEMSOURCE.ITEM_MAININTERFACE, false);
    }
}
