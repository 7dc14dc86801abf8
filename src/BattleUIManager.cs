/*
 * Builds and runs the battle HUD for the current game mode, and other code reaches it as a scene
 * singleton. Its own transform is the parent for nearly every panel and popup it loads from
 * Resources. Awake finds the joystick, the cameras and the child controllers. ModifyUI then
 * creates and arranges panels based on GlobalLevelData.Instance.CurModeType, and the same mode
 * test picks which global events get handlers; OnDestroy repeats that test to remove them. The
 * handlers spawn short-lived texts and banners, animate them with DOTween and destroy them through
 * TimerUtil callbacks or tween completion. Public methods let other objects toggle input and the
 * event mask, switch bullet type, read UI positions and keep a running gold count.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;


public class BattleUIManager : MonoBehaviour
{
	/// <summary>
	/// Priorities for the event mask, compared numerically in HideEventMask; a lower value wins.
	/// E_Top is -100 and beats everything, E_Camera through E_Arrive run 0 to 11, and E_commom is
	/// 12, the weakest and the resting state.
	/// </summary>
	public enum HideMaskType
	{
		E_Top=-100,
		E_Camera = 0,
        E_CameraRoot,
        E_PlayerRoot,
        E_Player,
        E_GameMode,
        E_EnemyMan,
        E_BulletEffect,
        E_Reborn,
		E_Pause,
		E_HP,
		E_BulletBtn,
		E_Arrive,
        E_commom
	};
    /// <summary>
    /// Set in Awake, so Instance returns null until this component has woken and points at the
    /// latest BattleUIManager to wake.
    /// </summary>
    static BattleUIManager m_instance;
    /// <summary>
    /// Always this object's transform; InitUI and the popup methods parent new UI here, so it must
    /// be set before ModifyUI runs.
    /// </summary>
    Transform m_joyRoot;

    AddBulletButtonPress m_AddBulletButton;
    ChangeWeapon m_changeWeapon;
    AddBulletButtonPress m_addBulletScript;
    GoldUITopManager m_GoldUITop;
    UIBattleCollect m_CollectPanel;
    ShowTips m_showTips;
    GameObject m_EventMask;
    /// <summary>
    /// Priority of whoever last showed the event mask; it is reset to E_commom whenever the mask is
    /// hidden.
    /// </summary>
    private HideMaskType m_hideMaskType = HideMaskType.E_commom;

    int BulletState;
    Text m_scoreT;
    Text m_highestScoreT;
    Text m_waveDesT;

    GameObject m_sceneui;
    Joystick m_Joystick;
    FPSCameraController m_camCtl;
    Camera m_UICamera;
    /// <summary>
    /// Gold counter changed only through GoldChange and ResetGoldNum; the UI never shows it here.
    /// </summary>
    int m_GameGold;
    BossUIMgr m_uiBossMgr;

    public static BattleUIManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    public Transform JoyRoot
    {
        get { return m_joyRoot; }
    }

    /// <summary>
    /// Resolved lazily from the "BossUI" child that AddAlertUI creates during Awake. If that prefab
    /// has no BossUIMgr component, one is added on first access, and later calls reuse the cached
    /// reference.
    /// </summary>
    public BossUIMgr BossUIMgr
    {
        get
        {
            if (m_uiBossMgr == null)
            {
                Transform bossUITrans =  transform.Find("BossUI");
                m_uiBossMgr = bossUITrans.GetComponent<BossUIMgr>();
                if (m_uiBossMgr == null)
                {
                    m_uiBossMgr = bossUITrans.gameObject.AddComponent<BossUIMgr>();
                }
            }

            return m_uiBossMgr;
        }
    }

    /// <summary>
    /// Order matters here: m_joyRoot must be set before ModifyUI, because every InitUI call parents
    /// to it.
    /// </summary>
    void Awake()
    {
        m_instance = this;
        m_joyRoot = transform;

        m_AddBulletButton = GetComponentInChildren<AddBulletButtonPress>();
        m_changeWeapon = GetComponentInChildren<ChangeWeapon>();
		// The joystick lives in a separate scene object found by name; if it is missing,
		// m_Joystick stays null, and GetJoystick and SetTouchEnable depend on it.
		m_sceneui = GameObject.Find ("joyStickControl");
		if (m_sceneui != null)
		{
			m_Joystick = m_sceneui.GetComponent<Joystick>();
			if(m_Joystick == null) {
				LogSystem.Logger.LogError("Get Joystick fail");
			}
		}
        if (m_UICamera == null)
        {
            m_UICamera = GameObject.Find("UICamera").GetComponent<Camera>();
        }
		if (m_camCtl == null) {
			m_camCtl = Camera.main.gameObject.GetComponent<FPSCameraController>();
		}

        // Builds all mode-specific panels; it also fills m_scoreT, m_highestScoreT and m_waveDesT,
        // which Start and the event handlers later write to.
        ModifyUI();
        // The mask image starts hidden; HideEventMask(true) with the default E_commom passes
        // because m_hideMaskType already starts at E_commom.
        m_EventMask = GameObject.Find("eventPanel").transform.Find("eventImage").gameObject;
        HideEventMask(true);

        // Each mode registers a different set of handlers, and OnDestroy removes exactly the same
        // set, so CurModeType must not change while this object lives.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite)
        {
            vp_GlobalEvent<EnemyModel, int, int>.Register(EventName.SCORE_SHOW, ShowScore);
            vp_GlobalEvent.Register(EventName.PLAYER_FIRST_ARRIVED, ShowNewLevel);
            vp_GlobalEvent.Register(EventName.CREATE_DRONE_SKILL, CreateDroneSkill);
            vp_GlobalEvent<ObscuredBool, ObscuredString>.Register(EventName.SHOW_DRONE_SKILL_TEXT, ShowDroneSkillText);
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden1)
        {
            vp_GlobalEvent.Register(EventName.PLAYER_FIRST_ARRIVED, ShowNewLevel);
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            vp_GlobalEvent<DropItem>.Register(EventName.DROPITEM, ShowDropDes);
            vp_GlobalEvent.Register(EventName.PLAYER_FIRST_ARRIVED, CheckMaxCELeaseWeapon);
            vp_GlobalEvent.Register(EventName.CREATE_DRONE_SKILL, CreateDroneSkill);
            vp_GlobalEvent<ObscuredBool, ObscuredString>.Register(EventName.SHOW_DRONE_SKILL_TEXT, ShowDroneSkillText);
            CreateCollectUI();
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden5)
        {
            vp_GlobalEvent<int>.Register(EventName.CREATE_CATDOG_SCORE, CreatCatDogScoreText);
        }

        ShowDebugUI();
        // Looked up last in Awake; ShowDroneSkillText only runs after an event fires, which is
        // after this assignment.
        m_droneSkillText = transform.Find("DroneSkillText").GetComponent<Text>();
        m_droneSkillText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs after every Awake, so the score texts created by ModifyUI exist. In Infinite mode it
    /// broadcasts a starting score of 0 and fills in both score labels.
    /// </summary>
    void Start()
    {
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite)
        {
            int startScore = 0;
            vp_GlobalEvent<int>.Send(EventName.SETSCORE, startScore);
            m_scoreT.text = startScore.ToString();
            m_highestScoreT.text = SaveManager.Instance.GetMaxScrollLevelScore("maxInfinite").ToString();
        }

        // Adventure mode with HavePeople() true hides the big-skill button again here, after
        // ModifyUI has already built the layout.
        if(GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure && GameModeManager.Instance.HavePeople())
        {
            Transform tf = transform.Find("BigSkill");
            if (tf)
            {
                tf.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Mirrors the registrations in Awake branch by branch, reading CurModeType again to pick the
    /// matching branch.
    /// </summary>
    void OnDestroy()
    {
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite)
        {
            vp_GlobalEvent<EnemyModel, int, int>.Unregister(EventName.SCORE_SHOW, ShowScore);
            vp_GlobalEvent.Unregister(EventName.PLAYER_FIRST_ARRIVED, ShowNewLevel);
            vp_GlobalEvent.Unregister(EventName.CREATE_DRONE_SKILL, CreateDroneSkill);
            vp_GlobalEvent<ObscuredBool, ObscuredString>.Unregister(EventName.SHOW_DRONE_SKILL_TEXT, ShowDroneSkillText);
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden1)
        {
            vp_GlobalEvent.Unregister(EventName.PLAYER_FIRST_ARRIVED, ShowNewLevel);
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            vp_GlobalEvent<DropItem>.Unregister(EventName.DROPITEM, ShowDropDes);
            vp_GlobalEvent.Unregister(EventName.PLAYER_FIRST_ARRIVED, CheckMaxCELeaseWeapon);
            vp_GlobalEvent.Unregister(EventName.CREATE_DRONE_SKILL, CreateDroneSkill);
            vp_GlobalEvent<ObscuredBool, ObscuredString>.Unregister(EventName.SHOW_DRONE_SKILL_TEXT, ShowDroneSkillText);
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden5)
        {
            vp_GlobalEvent<int>.Unregister(EventName.CREATE_CATDOG_SCORE, CreatCatDogScoreText);
        }
    }

    /// <summary>
    /// Runs on PLAYER_FIRST_ARRIVED in Adventure mode, for players at level 10 or above. It looks
    /// up the lease weapon with the highest combat value, and if its max-star CE beats the combat
    /// value of the first equipped weapon, it pops the lease-weapon UI.
    /// </summary>
    void CheckMaxCELeaseWeapon()
    {
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure && PlayerDataManager.GetInstance().GetPlayerLevel() >= 10)
        {
            LeaseWeaponData data = WeaponDataManager.instance.GetMaxCeWithLeaseWeapon();
            if (data != null)
            {
                float CE = WeaponDataManager.instance.GetMaxStarWeaponMaxData(data.wpnStarID).CE;
                if (CE > PlayerDataManager.GetInstance().m_weaponData[0].Weapon_all_combat)
                {
                    PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_LeaseWeapon, true);
                }
            }
        }
    }

    /// <summary>
    /// Each mode branch adds and positions its own panels from Resources; the code after the chain
    /// runs for every mode and adds the gun-skill panel, the alert popups and the drop UI layout.
    /// </summary>
    void ModifyUI()
    {
        // Infinite mode gets the best-score, current-score and wave labels; the wave label starts
        // at "1", and ShowNewLevel raises it.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite)
        {
            RectTransform highestScore = InitUI("battleui/endlessui/highestScore");
            highestScore.anchoredPosition3D = new Vector3(932.3f, -16.5f, -1);
            m_highestScoreT = highestScore.Find("scoreText").GetComponent<Text>();
            m_highestScoreT.text = SaveManager.Instance.GetMaxScrollLevelScore("maxInfinite").ToString();
            RectTransform scoredes = InitUI("battleui/endlessui/ScoreDes");
            scoredes.anchoredPosition3D = new Vector3(1016, -138.5f, -1);
            Text scoreText = scoredes.transform.Find("Score").GetComponent<Text>();
            m_scoreT = scoreText;
            RectTransform waveDes = InitUI("battleui/endlessui/waveDes");
            waveDes.anchoredPosition3D = new Vector3(0, -76, -1);
            m_waveDesT = waveDes.Find("waveT").GetComponent<Text>();
            m_waveDesT.text = "1";

            HidePvpHpButton();
        }
        else if (GlobalLevelData.Instance.IsGolden())
        {
            // Golden1 gets a wave label and the input mask; Golden5 gets the cat-dog score panel
            // only while that channel's activity is open.
            if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden1)
            {
                RectTransform waveDes = InitUI("battleui/endlessui/waveDes");
                waveDes.anchoredPosition3D = new Vector3(0, -26, -1);
                m_waveDesT = waveDes.Find("waveT").GetComponent<Text>();
                AddMaskUI();
            }
            if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden5 && GlobalData.m_actTime[GameDefine.PHONE_CHANNEL.P_CatDog].m_isOpen)
            {
                CreateCatDogScorePanel();
            }



            RectTransform goldUI = InitUI("battleui/GoldenTopPanel");
            m_GoldUITop = goldUI.GetComponent<GoldUITopManager>();

            // The golden_mode table is keyed by the mode's enum value as a string. Golden3,
            // Golden4, or a wpn_type of -1 only shift the gold group; any other golden mode hides
            // every child of wp_change instead.
            int wpnType = golden_mode.Instance().getIntById((((int)GlobalLevelData.Instance.CurModeType)).ToString(), "wpn_type");
            if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden3 || GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden4 || wpnType == -1)
            {
                RectTransform goldGroup = (RectTransform)goldUI.transform.Find("GoldGroup");
                if (goldGroup != null)
                {
                    goldGroup.anchoredPosition = new Vector2(-120, -88);
                }
            }
            else
            {
                RectTransform gunGroup = (RectTransform)transform.Find("wp_change");

                Transform arena = null;
                if (gunGroup)
                {
                    for (int i = 0; i < gunGroup.childCount; i++)
                    {
                        arena = gunGroup.GetChild(i);
                        if (arena != null)
                        {
                            arena.gameObject.SetActive(false);
                        }
                    }
                }
            }
            HideItems();
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            // PvpAsyn hides items 1 to 4 and the big skill but keeps item_5, unlike Infinite, Pve
            // and Adventure, which hide item_5 through HidePvpHpButton.
            HideItemInPvpAsyn();
            AddMaskUI();
            RectTransform goldUI = InitUI("battleui/GoldenTopPanel");
            goldUI.anchoredPosition3D = new Vector3(-170f, -35f, 0f);
            m_GoldUITop = goldUI.GetComponent<GoldUITopManager>();
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
        {
            AddMaskUI();
            HidePvpHpButton();

            HideBigSkill();
            // The PVE score panel is created one second later rather than during Awake.
            TimerUtil.In(1f, () => CreatePveScorePanel());
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            HidePvpHpButton();

            RectTransform goldUI = InitUI("battleui/GoldenTopPanel");
            RectTransform goldGroup = (RectTransform)goldUI.transform.Find("GoldGroup");
            m_GoldUITop = goldUI.GetComponent<GoldUITopManager>();
            if (goldGroup != null)
            {
                goldGroup.anchoredPosition = new Vector2(-100, -88);
            }
        }

        // GunSkill is pushed to the last sibling so it draws over the panels InitUI placed first.
        RectTransform skillUI = InitUI("battleui/GunSkill");
        skillUI.anchoredPosition3D = new Vector3(527, 238, -1);
        skillUI.SetAsLastSibling();
        skillUI.name = "GunSkill";

        // Must run for every mode, because the BossUIMgr property depends on the "BossUI" object
        // created there.
        AddAlertUI();

        ModifyDropUI();
    }

    /// <summary>
    /// PvpAsyn 限制物品(关卡时间，金币和健康)
    /// </summary>
    void HideItemInPvpAsyn()
    {
        HideBigSkill();
        // Hides item_1 through item_4 by path; any item that is missing is skipped.
        for (int i = 1; i <= 4; ++i)
        {
            var go = m_joyRoot.Find("itemManager/item_" + i);
            if (go)
            {
                go.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 隐藏必杀一键
    /// </summary>
    void HideBigSkill()
    {
        var go = m_joyRoot.Find("BigSkill");
        if (go)
        {
            go.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 隐藏pvp，对战模式 回血
    /// </summary>
    void HidePvpHpButton()
    {
        // Hides only item_5 under itemManager, leaving the other items as they are.
        var go = m_joyRoot.Find("itemManager/item_5");
        if (go)
        {
            go.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Stretches a mask prefab at the origin and moves it to the last sibling so it covers the UI
    /// created before it.
    /// </summary>
    void AddMaskUI()
    {
        var maskUI = InitUI("battleui/UIMask");
        maskUI.anchoredPosition3D = Vector3.zero;
        maskUI.SetAsLastSibling();
        maskUI.name = "UIMask";
    }

    /// <summary>
    /// 隐藏物品(关卡时间，金币和健康)
    /// </summary>
    void HideItems()
    {
        // Hides the whole itemManager rather than single items, plus the big skill and the
        // special-bullet reload effect.
        if (m_joyRoot != null)
        {
            var go = m_joyRoot.Find("itemManager");
            if (go)
            {
                go.gameObject.SetActive(false);
            }

            HideBigSkill();

            var goGoldEffect = m_joyRoot.Find("ReloadSpecialBullet");
            if (goGoldEffect)
            {
                goGoldEffect.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Each popup is parented under m_joyRoot at a fixed offset. BossUI and ZombieAttack are
    /// renamed so transform.Find can locate them, and BossUI starts inactive until something turns
    /// it on.
    /// </summary>
    void AddAlertUI()
    {
        RectTransform alert = InitUI("battleui/hitHead");
		alert.anchoredPosition3D =  new Vector3(0, -200, 0);
        alert = InitUI("battleui/hitDead");
        alert.anchoredPosition3D =  new Vector3(0, -200, 0);
        alert = InitUI("battleui/waring");
        alert.anchoredPosition3D =  new Vector3(0, 160, 0);

        alert = InitUI("battleui/BossUI");
        alert.transform.name = "BossUI";
        alert.anchoredPosition3D =  new Vector3(0, 0, 0);
        alert.transform.gameObject.SetActive(false);

        alert = InitUI("battleui/ZombieAttack");
        alert.transform.name = "ZombieAttack";
        alert.anchoredPosition3D = new Vector3(0, 0, 0);
        alert.gameObject.AddComponent<ZombiAttackEffect>();
    }

    /// <summary>
    /// A call takes effect only if its priority is numerically less than or equal to the stored
    /// one. Example: showing with E_Pause stores 8; a later HideEventMask(true) using the default
    /// E_commom (12) is ignored because 12 &gt; 8, while HideEventMask(true, E_Pause) hides the
    /// mask and resets the stored priority to 12.
    /// </summary>
    public void HideEventMask(bool _hide, HideMaskType _hideMaskType = HideMaskType.E_commom)
    {
		if (_hideMaskType <= m_hideMaskType) {
            if (m_EventMask)
            {
                m_EventMask.SetActive(!_hide);
            }

		    // Showing records the caller's priority as the new gate, and hiding reopens the gate
		    // to every caller by storing the weakest value.
		    if (!_hide) {
			    m_hideMaskType = _hideMaskType;
		    } else {
			    m_hideMaskType = HideMaskType.E_commom;
		    }
		}
    }

    /// <summary>
    /// Shortcut that always parents to m_joyRoot.
    /// </summary>
    RectTransform InitUI(string path)
    {
        return InitUI(m_joyRoot, path);
    }

    /// <summary>
    /// Loads the prefab from Resources, instantiates it, and parents it without keeping world
    /// position, so its local layout survives. The prefab root must be a RectTransform for the cast
    /// to succeed.
    /// </summary>
    public RectTransform InitUI(Transform t,string path)
    {
        GameObject tmp = (GameObject)Instantiate(Resources.Load(path), Vector3.zero, Quaternion.identity);
        tmp.transform.SetParent(t, false);
        tmp.transform.localScale = Vector3.one;
        RectTransform trf = (RectTransform)tmp.transform;
        // New UI goes to the first sibling, so it draws beneath existing siblings; callers that
        // need it on top call SetAsLastSibling afterwards.
        trf.transform.SetAsFirstSibling();
        return trf;
    }

    /// <summary>
    /// Handler for PLAYER_FIRST_ARRIVED in Infinite and Golden1 modes. It shows a next-wave banner
    /// for three seconds, then sends START_BORN and removes the banner.
    /// </summary>
    void ShowNewLevel()
    {
        // Shows the mask at E_commom priority, which works only when no stronger caller is holding
        // it.
        HideEventMask(false);

        // Example: a scroll level count of 10 gives 0, so Infinite mode shows the award panel; a
        // count of 7 gives 2, which skips it.
        int level_floor = (int)GlobalLevelData.Instance.GetScrollLevelCount() % 5;
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite && level_floor == 0)
        {
			RectTransform earf = InitUI("battleui/endlessui/EndlessAward");
            earf.anchoredPosition3D =  new Vector3(0, 0, 0);
            earf.localScale = Vector3.one * 0.8f;
            earf.transform.SetAsLastSibling();
            earf.gameObject.GetComponent<EndlessAward>().UpdateUI();
            // Scaling to the same 0.8 only holds the panel for three seconds before OnComplete
            // destroys it.
            DOTween.Sequence().Append(earf.DOScale(0.8f, 3.0f)).OnComplete(() =>
            {
                Destroy(earf.gameObject);
            });
        }
        RectTransform trf = InitUI("battleui/endlessui/nextLevelBegin");
        trf.transform.SetAsLastSibling();

        Transform nl_txt = trf.Find("nextLevelBg");
        GameObject effectObj = (GameObject)Instantiate(Resources.Load("effect/ef_boss_dijibo"));
        effectObj.transform.SetParent(nl_txt, false);
        effectObj.transform.localPosition = Vector3.zero;
        effectObj.transform.localRotation = Quaternion.identity;

        trf.anchoredPosition3D =  new Vector3(0, 100, 0);
        Text waveNext = trf.Find("nextLevelT").GetComponent<Text>();
        // The banner shows the next wave, so a count of 4 displays "5"; the same string is copied
        // into the wave label below.
        waveNext.text = (GlobalLevelData.Instance.GetScrollLevelCount()+1).ToString();


        DOTween.Sequence().Append(waveNext.DOText(waveNext.text,0f)).Append(waveNext.DOText(waveNext.text,2.9f));
        // Fades to the alpha it already has, so the text stays visible, and the three-second tween
        // works as the delay before START_BORN and the banner's removal.
        DOTween.Sequence().Append(waveNext.DOFade(1, 0)).Append(waveNext.DOFade(1, 3.0f)).OnComplete(() =>
        {
            vp_GlobalEvent.Send(EventName.START_BORN);
            Destroy(trf.gameObject);
        });

		if (m_waveDesT) {
			m_waveDesT.text = waveNext.text;
		}
    }

    /// <summary>
    /// Infinite mode moves DropBg; golden modes and PvpAsyn hide it; the other modes keep its
    /// prefab position.
    /// </summary>
    void ModifyDropUI()
    {
        //无限
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite)
        {
            Transform dropUI = m_joyRoot.Find("DropBg");
            RectTransform dropUIRtf = (RectTransform)dropUI;
            dropUIRtf.anchoredPosition = new Vector2(0, -26);
        }
        else if(GlobalLevelData.Instance.IsGolden() || GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            Transform dropUI = m_joyRoot.Find("DropBg");
            dropUI.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Adventure-mode drop handler. It returns early for id -1, ids below 8001, and items whose
    /// items_type is not 2. Otherwise it shows a yellow "获得 name*count" text that rises for one
    /// second, fades in and out over two, and is destroyed at three seconds.
    /// </summary>
    void ShowDropDes(DropItem d)
    {
        if (d.itemId == -1)
        {
            return;
        }

        if (d.itemId < 8001)
        {
            return;
        }

        // The table lookup uses the item id as a string key.
        int type = items.Instance().getIntById(d.itemId.ToString(), "items_type");
        string name = items.Instance().getById(d.itemId.ToString(), "items_name");

        if (type != 2)
        {
            return;
        }

        GameObject score = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMY_SCORE, Vector3.zero, Quaternion.identity);
        score.transform.SetParent(m_joyRoot);
        score.transform.localScale = Vector3.one;
        RectTransform scoreRtf = (RectTransform)score.transform;
        scoreRtf.anchoredPosition = new Vector3(0, -100, 0);

        Text scoreText = score.transform.Find("Score").GetComponent<Text>();
        scoreText.text = string.Format("获得 {0}*{1}", name, (int)d.itemCount);
        scoreText.color = Color.yellow;

        scoreRtf.DOAnchorPos(new Vector2(0, -50), 1.0f);
        DOTween.Sequence().Append(scoreText.DOFade(1, 1.0f)).Append(scoreText.DOFade(0, 1.0f));

        TimerUtil.In(3.0f, Disapear, score);
    }

    /// <summary>
    /// Infinite-mode kill handler. The label is picked in order: boss kills first, then head == 1,
    /// then everything else. Example: a non-boss kill with head 1 and score 50 shows "要害伤害积分 +50".
    /// </summary>
    void ShowScore(EnemyModel m_model, int head, int score)
    {
        GameObject score_go = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMY_SCORE, Vector3.zero, Quaternion.identity);
        score_go.transform.SetParent(m_joyRoot);
        score_go.transform.localScale = Vector3.one;
        RectTransform scoreRtf = (RectTransform)score_go.transform;
        scoreRtf.anchoredPosition3D = new Vector3(0, 200, 0);

        Text scoreText = score_go.transform.Find("Score").GetComponent<Text>();
        if (m_model.IsBoss())
        {
            scoreText.text = string.Format("消灭BOSS积分 +{0}", score);
        }
        else if (head == 1)
        {
            scoreText.text = string.Format("要害伤害积分 +{0}", score);
        }
        else
        {
            scoreText.text = string.Format("连续消灭积分 +{0}", score);
        }

        scoreText.color = new Color(1, 0, 0, 1);

        // The main score label shows EndlessCalculation's TotalScore plus this kill's score;
        // m_scoreT exists only in Infinite mode, which is the only mode that registers this
        // handler.
        m_scoreT.text = ((int)EndlessCalculation.Instance.TotalScore + score).ToString();

        scoreRtf.DOAnchorPos(new Vector2(0, 230), 2);
        DOTween.Sequence().Append(scoreText.DOFade(1, 1.0f)).Append(scoreText.DOFade(0, 1.0f));
        TimerUtil.In(3.0f, Disapear, score_go);
    }

    /// <summary>
    /// TimerUtil callback that receives the popup as an object and destroys it.
    /// </summary>
    void Disapear(object o)
    {
        GameObject score = (GameObject)o;
        Destroy(score);
    }

    public void SweaponWeapon(int _type)
    {

    }

    /// <summary>
    /// Passing true selects the common bullet and false selects the special one.
    /// </summary>
    public void CommonBulletClick()
    {
        m_AddBulletButton.SelectBullet(true);
    }

    public void SpecialBulletClick()
    {
        m_AddBulletButton.SelectBullet(false);
    }

    /// <summary>
    /// On game over, the selection is put back to the common bullet.
    /// </summary>
    public void GameOver()
    {
        CommonBulletClick();
    }

    /// <summary>
    /// Resets the weapon-change progress image to 0 and shows the current bullet count from the
    /// bullet button.
    /// </summary>
    public void ChangeWeapon()
    {
        m_changeWeapon.SetImageProgress(0);
        m_changeWeapon.SetBulletNum((int)m_AddBulletButton.getCurrentBullet(), 0);
    }

    /// <summary>
    /// Forwards the current bullet count to ChangeWeapon.Fire, and does so only when a bullet
    /// button was found in the children.
    /// </summary>
    public void Fire()
    {
        if (m_AddBulletButton)
        {
            m_changeWeapon.Fire((int)m_AddBulletButton.getCurrentBullet());
        }
    }

    void FixedUpdate()
    {
        if (m_AddBulletButton.m_isAddBullet)
        {
            addBulletProgressAction();
        }
    }

    void addBulletProgressAction()
    {
    }

    public GameObject GetJoystick()
    {
        return m_Joystick.gameObject;
    }

    public Camera GetJoystickCamera()
    {
        return m_UICamera;
    }

    /// <summary>
    /// Returns Vector3.zero when no gold panel exists; ModifyUI creates one only in golden modes,
    /// PvpAsyn and Adventure.
    /// </summary>
    public Vector3 GetGoldPosition()
    {
        if (m_GoldUITop != null)
        {
            return m_GoldUITop.GetGoldposition();
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Returns Vector3.zero unless CreateCollectUI built the collect panel.
    /// </summary>
    public Vector3 GetCollectPanelPosition()
    {
        if (m_CollectPanel != null)
        {
            return m_CollectPanel.GetItemposition();
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Turns the joystick control object and the camera controller on or off together.
    /// </summary>
    public void ShowBattleUI(bool _value)
    {
        m_sceneui.SetActive(_value);
		m_camCtl.enabled = _value;
    }

    public void SetTouchEnable(bool _value)
    {
        m_Joystick.SetTouchEnable(_value);
    }

    public void SetJoyActive(bool _value)
    {
        if (m_Joystick != null)
        {
            m_Joystick.gameObject.SetActive(_value);
        }
    }

    /// <summary>
    /// Adds _value to the running gold total; negative values subtract.
    /// </summary>
    public void GoldChange(int _value)
    {
        m_GameGold = m_GameGold + _value;
    }

    public void ResetGoldNum()
    {
        m_GameGold = 0;
    }

    public int GetGoldNum()
    {
        return m_GameGold;
    }

    /// <summary>
    /// Only when FunctionSwitch.m_isDebug is set: it adds a debug panel, a panel with both sides'
    /// stats in PvpAsyn, and after three seconds a PVE debug panel if the mode is Pve.
    /// </summary>
    void ShowDebugUI()
    {
        if (FunctionSwitch.m_isDebug)
        {
            RectTransform debugPanel = InitUI("battleui/DebugPanel");
            debugPanel.anchoredPosition = new Vector2(-425, 230);
            debugPanel.localScale = Vector3.one;
            debugPanel.transform.SetAsLastSibling();

            //pvp
            if(GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
            {
                GameObject go = (GameObject)Instantiate(Resources.Load("battleui/DebugPvpPanel"), Vector3.zero, Quaternion.identity);
                go.transform.SetParent(m_joyRoot);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                //set data
                SetPvpDebugData(go, "Attack", PVPData.Instance.PvpAttackInfo);
                SetPvpDebugData(go, "Defend", PVPData.Instance.PvpDefenderInfo);
            }

            TimerUtil.In(3f, () =>
            {
                if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
                {
                    GameObject go = (GameObject)Instantiate(Resources.Load("PVE/PveDebugPanel"), Vector3.zero, Quaternion.identity);
                    go.transform.SetParent(m_joyRoot);
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                }
            });
        }
    }

    /// <summary>
    /// 设置pvp模式debug信息
    /// </summary>
    /// <param name="_debug"></param>
    /// <param name="sideName"></param>
    /// <param name="userInfo"></param>
    void SetPvpDebugData(GameObject _debug, string sideName, pvp.UserInfo userInfo)
    {
        //名字
        _debug.transform.FindChild(sideName + "/name/" + "Name").GetComponent<Text>().text = userInfo.name;
        //功勋
        _debug.transform.FindChild(sideName + "/honor/" + "Honor").GetComponent<Text>().text = userInfo.honor.ToString();
        //积分
        _debug.transform.FindChild(sideName + "/score/" + "Score").GetComponent<Text>().text =userInfo.score.ToString();
        //进攻
        _debug.transform.FindChild(sideName + "/attack/" + "Attack").GetComponent<Text>().text = userInfo.attack.ToString();
        //防守
        _debug.transform.FindChild(sideName + "/defend/" + "Defend").GetComponent<Text>().text =userInfo.defend.ToString();
        //战力
        _debug.transform.FindChild(sideName + "/power/" + "Power").GetComponent<Text>().text =userInfo.power.ToString();
        //排名
        _debug.transform.FindChild(sideName + "/rank/" + "Rank").GetComponent<Text>().text = userInfo.rank.ToString();
    }

    /// <summary>
    /// Loads the Tips prefab once and caches its ShowTips component; ShowTips and ShowTips3D share
    /// that cached instance.
    /// </summary>
    public void ShowTips(string _pic, string _text)
    {
        if (m_showTips == null)
        {
            GameObject tips_object = Resources.Load("battleui/Tips") as GameObject;
            tips_object = (GameObject)Instantiate(tips_object);
            tips_object.transform.SetParent(m_joyRoot);
            tips_object.transform.localScale = Vector3.one;
            tips_object.transform.localPosition = Vector3.zero;
            if (tips_object == null)
            {
                return;
            }
            m_showTips = tips_object.GetComponent<ShowTips>();
        }
        m_showTips.showTips(_pic, _text);
    }

    /// <summary>
    /// Uses the same cached Tips instance as ShowTips and forwards only the picture and text.
    /// </summary>
    public void ShowTips3D(string _pic, string _text, Vector3 _pos)
    {
        if (m_showTips == null)
        {
            GameObject tips_object = Resources.Load("battleui/Tips") as GameObject;
            tips_object = (GameObject)Instantiate(tips_object);
            tips_object.transform.SetParent(m_joyRoot);
            tips_object.transform.localScale = Vector3.one;
            tips_object.transform.localPosition = Vector3.zero;
            if (tips_object == null)
            {
                return;
            }
            m_showTips = tips_object.GetComponent<ShowTips>();
        }
        m_showTips.showTips(_pic, _text);
    }

    public void CreateWarnningGround()
    {
        GameObject go = ResoucesLoading.Instance.Instantiate(ResoucesLoading.SKILL_WARNNING, Vector3.zero, Quaternion.identity);
    }

    /// <summary>
    /// Built only while the collection activity is open and level 10 in ModeGroup[1] is unlocked;
    /// GetCollectPanelPosition reads the result.
    /// </summary>
    public void CreateCollectUI()
    {
        if (GlobalData.m_collectionActivityIsOpen && SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock(10))
        {
            GameObject collectPanel = Resources.Load("battleui/CollectPanel") as GameObject;
            collectPanel = (GameObject)Instantiate(collectPanel);
            collectPanel.transform.SetParent(m_joyRoot);
            collectPanel.transform.localScale = Vector3.one;
            collectPanel.transform.localPosition = new Vector3(-378, 58, 0);
            m_CollectPanel = collectPanel.GetComponent<UIBattleCollect>();
        }
    }

    /// <summary>
    /// Each CREATE_DRONE_SKILL event adds another DroneSkill panel, placed last so it draws on top.
    /// </summary>
    void CreateDroneSkill()
    {
        RectTransform skillUI = InitUI("battleui/DroneSkill");
        skillUI.anchoredPosition3D = new Vector3(208, 59, -1);
        skillUI.SetAsLastSibling();
        skillUI.name = "DroneSkill";
    }

    Text m_droneSkillText;

    /// <summary>
    /// Active only in debug builds; the obscured values convert implicitly to bool and string.
    /// </summary>
    void ShowDroneSkillText(ObscuredBool _show, ObscuredString _content)
    {
        if (FunctionSwitch.m_isDebug)
        {
            m_droneSkillText.gameObject.SetActive(_show);
            m_droneSkillText.text = _content;
        }
    }

    /// <summary>
    /// Placed under m_joyRoot at a fixed offset; it is created only for Golden5 with the cat-dog
    /// activity open.
    /// </summary>
    private void CreateCatDogScorePanel()
    {
        GameObject scorePanel = Resources.Load("battleui/CatDogScorePanel") as GameObject;
        scorePanel = (GameObject)Instantiate(scorePanel);
        scorePanel.transform.SetParent(m_joyRoot);
        scorePanel.transform.localScale = Vector3.one;
        RectTransform rtf = (RectTransform)scorePanel.transform;
        rtf.anchoredPosition3D = new Vector3(0, -76, 0);
    }

    /// <summary>
    /// Each CREATE_CATDOG_SCORE event spawns its own "积分 + n" text. The text fades out and drifts
    /// up over 2.5 seconds and is destroyed one second after that.
    /// </summary>
    private void CreatCatDogScoreText(int _num)
    {
        RectTransform catDogScoreText = InitUI("battleui/CatDogScoreText");
        catDogScoreText.anchoredPosition3D = new Vector3(0, 30, 0);
        catDogScoreText.SetAsLastSibling();
        catDogScoreText.name = "catDogScoreText";
        catDogScoreText.GetComponent<Text>().text = "积分 + " + _num;

        catDogScoreText.GetComponent<Text>().DOFade(0, 2.5f);
        catDogScoreText.DOAnchorPos(new Vector2(0, 200), 2.5f);
        TimerUtil.In(3.5f, () =>
        {
            DestroyImmediate(catDogScoreText.gameObject);
        });
    }

    /// <summary>
    /// Called once through TimerUtil, one second after ModifyUI handles Pve mode.
    /// </summary>
    private void CreatePveScorePanel()
    {
        GameObject go = (GameObject)Instantiate(Resources.Load("PVE/PveScorePanel"), Vector3.zero, Quaternion.identity);
        go.transform.SetParent(m_joyRoot);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
    }
}
