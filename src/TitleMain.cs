/*
 * Drives the title scene. Awake hides SDK-dependent buttons, keeps the audio objects across scenes
 * and plays the intro movie, and on the first load only it runs the whole game-data startup in
 * initGameData. A warning canvas shows for about 5.5 seconds, then PlayVoice reveals the title UI
 * and starts the background music, while FixedUpdate keeps fading the start button in and out.
 * StartGame queues MenuScene behind the loading scene and records a daily login. initGameData ends
 * by chaining two network requests for activity state, the second sent only from the first one's
 * callback.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using LogSystem;
using pvp;
using Network;
using UnityEngine;
using UnityEngine.UI;

public class TitleMain : MonoBehaviour
{
    static TitleMain m_instance;
    public static TitleMain Instance
    {
        get { return m_instance; }
    }

    void Awake()
    {
        // Each button is hidden only when its SDK flag is false and the object exists under
        // MainPanel.
        if (SdkManager.GetInstance().isShow360 == false)
        {
            Transform oEnterToggle = transform.Find("TitleCanvas/MainPanel/Login");
            if (oEnterToggle != null)
                oEnterToggle.gameObject.SetActive(false);
        }

        if (SdkManager.GetInstance().isShowLogin == false)
        {
            Transform oEnterToggle = transform.Find("TitleCanvas/MainPanel/Login1");
            if (oEnterToggle != null)
                oEnterToggle.gameObject.SetActive(false);
        }

        if (SdkManager.GetInstance().isShowMore == false)
        {
            Transform oEnterToggle = transform.Find("TitleCanvas/MainPanel/MoreGame");
            if (oEnterToggle != null)
                oEnterToggle.gameObject.SetActive(false);
        }
        m_instance = this;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        GameObject AudioPlayer = GameObject.Find("AudioPlayer");
        s_audioSource = AudioPlayer.GetComponent<AudioSource>();
        // Kept across scene loads, so s_audioSource stays valid after leaving the title.
        DontDestroyOnLoad(AudioPlayer);

        GlobalLevelData.Instance.Init();

        Application.targetFrameRate = 60;

        Logger.EnableLog = Debug.isDebugBuild;

        // startGame按钮图片
        m_StartGameImg = transform.Find("TitleCanvas/MainPanel/startGame").GetComponent<Image>();
        m_titleEffect = transform.Find("uief_zhujiemiantexiao");
        m_titleEffect.gameObject.SetActive(false);

        m_gameVersion = transform.Find("TitleCanvas/MainPanel/versionsText").GetComponent<Text>();

        GameObject AudioMgrObj = Instantiate(Resources.Load("actor/common/AudioMgr")) as GameObject;
        AudioMgrObj.name = FunctionSwitch.AUDIOMGR;
        DontDestroyOnLoad(AudioMgrObj);

        SdkManager.GetInstance().sdkLoading();

        // m_isInit is static and starts true. initGameData sets it to false, so revisiting the
        // title scene in the same session skips LuaInit and data initialisation.
        if (true == m_isInit)
        {
            LuaInit();

            initGameData();
        }
        // The first launch plays the movie in Hidden mode, which shows no controls and does not
        // stop on touch. Later launches use CancelOnInput, so a touch skips it.
        if (PlayerPrefs.GetInt("seeCg") == 1)
        {
            Handheld.PlayFullScreenMovie("cg.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        }
        else
        {
            PlayerPrefs.SetInt("seeCg", 1);
            Handheld.PlayFullScreenMovie("cg.mp4", Color.black, FullScreenMovieControlMode.Hidden);
        }
    }

    private void LuaInit()
    {

        GameObject cd = Instantiate(CrcGo) as GameObject;
        cd.name = "CRC";
    }

    [SerializeField]
    private Transform m_effect;
    private Image m_StartGameImg;
    private bool m_isShow = false;
    private float updateTime = 0;
    public static bool m_isInit = true;
    public static AudioSource s_audioSource;
    private Transform m_titleEffect;
    private Text m_gameVersion;
    /// <summary>
    /// Set by login and moreGame. The next StartGame call clears it and returns without starting
    /// the game.
    /// </summary>
    public static bool isOnClickLogin=false;
    public GameObject CrcGo;
    
    public void login()
    {
        isOnClickLogin = true;
        SdkManager.GetInstance().sdkLogin();
    }
    
    public void moreGame()
    {
        isOnClickLogin = true;
        SdkManager.GetInstance().MoreGame();
    }
    public void StartGame()
    {
        // Ignores the button until initGameData has finished and cleared m_isInit.
        if (m_isInit == true)
            return;
        if (isOnClickLogin)
        {
            isOnClickLogin = false;
            return;
        }
        // MenuScene is stored as the next scene before the loading scene is opened.
        GlobalLevelData.Instance.m_nextScene = "MenuScene";

        Application.LoadLevel("loading");

        // The day check runs before the login count is added to the daily data.
        SaveManager.Instance.checkTodayDayOfYear();
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_login, 1);
    }

    public void GoSetting()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
    }

    public void BackTitle()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
    }

    public void BackSetting()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
    }

    public void GoHelp()
    {
        GlobalData.Instance.jaro.Call("EgameTest", new object[0]);
    }

    private GameObject m_WarnCanvas;
    private float m_timt = 0;
    private float time = 5.5f;
    private bool isTime = true;
    void FixedUpdate()
    {
        // Fades the button alpha back and forth. Mathf.Lerp clamps its factor, so after 2 seconds
        // the alpha lands exactly on 0 or 1. These equality checks catch that, flip the direction
        // and reset the timer. Inside FixedUpdate, Time.deltaTime gives the fixed timestep.
        if(m_StartGameImg.color.a == 1f)
        {
            m_isShow = false;
            updateTime = 0f;
        }else if(m_StartGameImg.color.a == 0f)
        {
            m_isShow = true;
            updateTime = 0f;
        }
        
        if (m_isShow == false)
        {
            updateTime = updateTime + Time.deltaTime;
            m_StartGameImg.color = new Color(1,1,1, Mathf.Lerp(1f, 0f, updateTime / 2));
        }
        else
        {
            updateTime = updateTime + Time.deltaTime;
            m_StartGameImg.color = new Color(1, 1, 1, Mathf.Lerp(0f, 1f, updateTime / 2));
        }
    }

    void Start()
    {
        m_WarnCanvas = transform.Find("WarnCanvas").gameObject;
        // The warning canvas shows first, and PlayVoice hides it once the delay in Update has
        // passed.
        m_WarnCanvas.SetActive(true);
    }
    void Update()
    {
        // m_timt grows until it passes 5.5 s. PlayVoice then runs only once, because it clears
        // isTime.
        if(m_timt <= time)
        {
            m_timt += Time.deltaTime;
        }
        else if(isTime == true)
        {
            PlayVoice();
        }
    }

    private void PlayVoice()
    {
        isTime = false;
        transform.Find("TitleCanvas").gameObject.SetActive(true);
        transform.Find("ef_denglujiemian").gameObject.SetActive(true);
        m_WarnCanvas.SetActive(false);
        // The title effect is hidden for the egame SDK type and shown for every other type.
        if (SdkManager.GetInstance().m_type == SdkManager.EN_SdkType.e_egame)
        {
            m_titleEffect.gameObject.SetActive(false);
        }
        else
        {
            m_titleEffect.gameObject.SetActive(true);
        }

        AudioMusicManager.PlayEffectByID("BG_out_music", audio, 0, true, false);
    }
    void OnDestroy()
    {
        AudioMusicManager.StopEffectByID("BG_out_music");
    }
    void initGameData()
    {
        //初始埋点数据
        DataReportManager.instance.DataReportInit();
        WeaponDataManager.instance.weaponDataInitLocal();
        ItemManager.instance.initItems();

        // A value of 0 means a first run: defaults are created and the first-game, notice, defense
        // log and role values are saved. Otherwise the saved player data is loaded.
        if ((int)SaveManager.Instance.LoadFirstGame() == 0)
        {
            GlobalData.m_isNewPlayer = true;
            PlayerDataManager.GetInstance().initDefaultData();
            SaveManager.Instance.SaveFirstGame(1);
            SaveManager.Instance.SaveNotice(0);
            SaveManager.Instance.SaveDefenseLog(0);
            SaveManager.Instance.SaveRole(301);
        }
        else
        {
            GlobalData.m_isNewPlayer = false;
            PlayerDataManager.GetInstance().LoadPlayerData();

        }


        //初始化货币系统
        CurrencyManager.Instance.Init();

        //兼容读档
        GunDataManager.Instance.Compatible();

        // 活动副本开启等级数据
        SaveManager.Instance.LoadModeData();

        // PlayerDataManager is initialised and saved only after the role transfer and after
        // GunDataManager.Compatible has linked the weapon slots.
        SaveManager.Instance.TransferRoleData();
        PlayerDataManager.GetInstance().Init();
        PlayerDataManager.GetInstance().SavePlayerData();

        //装备管理类
        EquipDataManager.Instance.Init();

        //排行榜
        RankManager.Instance.Init();

        SaveManager.Instance.LoadOnlineData();

        EnergyMgr.Instance.Init();

        
        // March info is fetched only while the flag is set, and the flag is cleared first.
        if (MarchManager.Instance.m_notFirstConnect)
        {
            MarchManager.Instance.m_notFirstConnect = false;
            MarchManager.Instance.GetMarchInfo();
        }


        SaveManager.Instance.InitGoldenTimes();

        PushManager.Instance.GetClosePointConfig(SdkManager.GetInstance().hidePoint);
        PushManager.Instance.GetShowType(SdkManager.GetInstance().showType);
        SdkManager.GetInstance().GetNewPayConfig();

        GlobalData.m_inGame = false;
        GlobalData.m_weaponExchangePop = true;

        GlobalData.m_collectionActivityIsOpen = false;
        GlobalData.m_turnActivityIsOpen = false;
        GlobalData.m_qqActivityIsOpen = false;
        GlobalData.m_showDroneBoard = false;
        //初始化轮询
        NoticeBoardData.Instance.NoticeList.Clear();
        // 公告（回归玩家进主界面时弹出，见 MainUIPanel）
        NoticeBoardData.Instance.AddNoticeData(SimpleJSON.JSONNode.Parse(((TextAsset)Resources.Load("notice")).ToString()));

        //初始化活动时间
        GlobalData.InitializeActTime();

        TextAsset txt = (TextAsset)Resources.Load("act");
        string s = txt.ToString();
        // Backslashes are removed from the act text before it is parsed as JSON.
        s = s.Replace("\\", ""); ;
        var actives = SimpleJSON.JSONNode.Parse(s);
        UDActMgr.Instance.RequestAct(actives);
        UDActMgr.Instance.OpenAct();
        UDActMgr.Instance.InitTaskState();
        UDActMgr.Instance.RefreshTaskState();

        m_gameVersion.text = FunctionSwitch.VERSION;
        //兼容旧存档
        string oldVersion = SaveManager.Instance.LoadOldVersion();
        string gversion = SaveManager.Instance.loadGameVersion();
        GlobalData.m_lastversion = gversion;
        // ModeDataCompatible runs only when a saved version exists, differs from the current one,
        // and the current version is "1.1.0".
        if (!string.IsNullOrEmpty(gversion) && gversion != FunctionSwitch.VERSION &&
            FunctionSwitch.VERSION.Equals("1.1.0"))
        {
            SaveManager.Instance.ModeDataCompatible();
        }

        // The old version is written only once: the previous game version if there is one, else
        // the current version on a fresh install.
        if (string.IsNullOrEmpty(oldVersion))
        {
            if (string.IsNullOrEmpty(gversion))
            {
                SaveManager.Instance.SaveOldVersion(FunctionSwitch.VERSION);
            }
            else
            {
                SaveManager.Instance.SaveOldVersion(gversion);
            }
        }

        if (GuideManager.is_guide_debug == false && FunctionSwitch.m_isGuide == true)
        {
            // gversion still holds the previous version here, because the current version is saved
            // only after this block.
            if (FunctionSwitch.VERSION != gversion)
            {
                SaveManager.Instance.SaveAttMonthDay();
                for (int i = 0; i < guide_compatible.Instance().num(); i++)
                {
                    // Rows are numbered from 1. For each row whose level equals the current unlock
                    // level of mode group 1, the guide step for its guide_ID is set and saved,
                    // unless the lookup returns -1.
                    int level = guide_compatible.Instance().getIntById((i + 1).ToString(), "level");
                    int guideID = guide_compatible.Instance().getIntById((i + 1).ToString(), "guide_ID");
                    int cur = SaveManager.Instance.ModeGroup[1].GetUnlockLevel();
                    if (cur == level)
                    {
                        int step = GuideSystem.getStepByID(guideID);
                        if (step != -1)
                        {
                            GuideSystem.Instance().setStep(step);
                            GuideSaveManager.Instance().saveStep();
                        }
                    }
                    // Once the unlock level is above 30, the guide step is set to 3100 and saved,
                    // whatever the row holds.
                    if (cur > 30)
                    {
                        GuideSystem.Instance().setStep(3100);
                        GuideSaveManager.Instance().saveStep();
                    }
                }
            }
        }

        SaveManager.Instance.saveGameVersion(FunctionSwitch.VERSION);

        // From here on, StartGame accepts clicks and later title loads skip initialisation.
        m_isInit = false;
        GuideSystem.Instance().init();

        ButtonUnblock.Instance().init();

        BuyManager.GetInstance().SupplyProccess();

        InitActivityDeploy();
    }

    //协议网络获取所有活动配置信息，便于显示游戏Logo中的活动按钮显示
    public void InitActivityDeploy()
    {
        // Starts the chain: the collection activity first, then the turntable activity from its
        // callback.
        NetUtil.Instance.GetActivityState(OnGetCollectionConfig, 1, 3, false); //收集活动
    }

    private void OnGetCollectionConfig(uint _cmd, byte[] _content)
    {
        GetActiveInfoRes _res = PackCodec.Deserialize<GetActiveInfoRes>(_content);
        if (_res != null)
        {
            if (_res.status == 0)
            {
                CollectionManager.Instance.CollectActivityInfo = _res.collect_info;
                // The open flag follows state == 1, and NewActJudge runs only for an open
                // activity.
                GlobalData.m_collectionActivityIsOpen = _res.collect_info.state == 1;

                if (_res.collect_info.state == 1)
                {
                    CollectionManager.Instance.NewActJudge(_res);
                }
            }
        }
        // Sent after the response is handled, whatever its status, so the turntable request always
        // follows the collection one.
        NetUtil.Instance.GetActivityState(OnGetTurnActConfig, 2, 3, false); //转盘活动
    }
    private void OnGetTurnActConfig(uint _cmd, byte[] _content)
    {
        GetActiveInfoRes _res = PackCodec.Deserialize<GetActiveInfoRes>(_content);
        if (_res != null)
        {
            if (_res.status == 0)
            {
                TurnActManager.Instance.TurnActivityInfo = _res.turntable_info;
                GlobalData.m_turnActivityIsOpen = _res.turntable_info.state == 1;

                var turnAct = new UDAct();
                turnAct.m_status = _res.turntable_info.state;
                // The start and end timestamps are turned into yyyy/MM/dd strings through
                // HttpUtility.StrToDateTime and stored in GameDefine.TURN_ACT.
                turnAct.m_beginTime = HttpUtility.StrToDateTime(_res.turntable_info.start_time_stamp.ToString()).ToString("yyyy/MM/dd");
                turnAct.m_endTime = HttpUtility.StrToDateTime(_res.turntable_info.end_time_stamp.ToString()).ToString("yyyy/MM/dd");
                GameDefine.TURN_ACT = turnAct;
                
                if (_res.turntable_info.state == 1)
                {
                    TurnActManager.Instance.NewActJudge(_res);
                }
            }
        }

        // Runs only after both activity responses have come in.
        GlobalData.RequestActTime(); //猫狗、视频抽卡、玄武的活动时间
        PopGiftManager.Internals.GetActiveControl(str => { });
    }
}
