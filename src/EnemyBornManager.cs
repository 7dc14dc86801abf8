/*
 * Runs enemy, hostage and partner spawning for one battle scene, wave by wave. Awake builds the
 * scene UI and registers the global event handlers, which OnDestroy unregisters. Start picks the
 * starting wave and filters the level table down to that wave's rows, then pre-loads one model per
 * row into m_allenemys. Each START_BORN places models at spawn points in groups through
 * AddNextCount. EnemyDieEvent releases the next group once the previous wave has thinned out. When
 * a wave is fully cleared it either reports success or schedules Init, which loads the next wave's
 * rows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LogSystem;
using Protocol;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Scene singleton that other systems reach through Instance and through the global events it
/// answers, such as ISLASTENMEY and ENEMY_TYPE_COUNT.
/// </summary>
public class EnemyBornManager : MonoBehaviour
{
    /// <summary>
    /// Assigned partway through Awake, after the mode-specific setup, so Instance returns null
    /// until then.
    /// </summary>
    protected static EnemyBornManager instance = null;
    /// <summary>
    /// Every model loaded for the current wave, keyed by EnemyModel.ID. SetEnemyData builds that ID
    /// as "enemy", "people" or "partner" plus the row ID, so the three kinds from one row never
    /// collide. Dictionary.Add throws on a duplicate key, so ClearEnemy must run before a row is
    /// loaded again.
    /// </summary>
    private Dictionary<string, EnemyModel> m_allenemys = new Dictionary<string, EnemyModel>();

    /// <summary>
    /// Maps a wave number to how many of its rows have not been placed yet. GetWaveCount fills it,
    /// and AddEnemy and AddParnter decrement it.
    /// </summary>
    private Dictionary<int, int> m_waveCount = new Dictionary<int, int>();

    /// <summary>
    /// Enemies placed in the scene that have not died yet. EnemyDieEvent removes them, and an empty
    /// list means the wave may be over.
    /// </summary>
    private List<EnemyModel> m_enemys = new List<EnemyModel>();

    /// <summary>
    /// Hostages placed by AddPeople. Unlike m_enemys, this list plays no part in deciding when a
    /// wave ends.
    /// </summary>
    private List<EnemyModel> m_peoples = new List<EnemyModel>();

    /// <summary>
    /// Partners placed by AddParnter in Pve mode. ClearEnemy leaves this list alone, so partners
    /// carry over between waves.
    /// </summary>
    private List<EnemyModel> m_parnters = new List<EnemyModel>();

    /// <summary>
    /// Reused result buffers for GetActiveEnemys and GetActiveEnemysBodyPoint. Each call clears and
    /// refills the same list, so a caller's earlier result changes too.
    /// </summary>
    private List<Transform> m_activeEnemys = new List<Transform>();
    private List<Transform> m_activeEnemyshitPoint = new List<Transform>();
    /// <summary>
    /// Wave count of the level, from GetMaxLevelCount in Awake. A wave counter equal to this marks
    /// the final wave.
    /// </summary>
    private int m_maxLevel;

    /// <summary>
    /// Index into m_levelData of the last row placed. AddNextCount advances it within a group, and
    /// EnemyDieEvent advances it when it releases the next group.
    /// </summary>
    private int m_currentEnemyCount;

    /// <summary>
    /// Seconds between a cleared wave and the Init call that starts the next one.
    /// </summary>
    private float m_delayInit = 2;

    public GameObject m_sceneUI;

    /// <summary>
    /// Wave counter. SetScrollLevelData saves the current value and then adds one, so after each
    /// Init it is one more than the value just saved.
    /// </summary>
    private  ObscuredInt m_level_wave;

    /// <summary>
    /// The "level" column value used to pick table rows. It is capped at m_maxLevel and wraps back
    /// toward the top once it reaches it.
    /// </summary>
    private ObscuredInt m_level_count;


    /// <summary>
    /// Highest "wave" value among the rows placed so far. It is static, so it survives scene
    /// reloads, but Init and PveInit reset it to 1.
    /// </summary>
    private static ObscuredInt m_lastWave = 1;

    /// <summary>
    /// 获取实例
    /// </summary>
    public static EnemyBornManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// The first START_BORN only calls AddNextCount, because Start has already loaded the models.
    /// Later START_BORNs load the new wave's models through LoadEnemys2 first.
    /// </summary>
    private bool m_first = true;

    /// <summary>
    /// Rows of the current wave, rebuilt by SetScrollLevelData through GetScrollLessLevelData.
    /// </summary>
    private CSVReader m_levelData;
    public CSVReader LevelData
    {
        get { return m_levelData; }
    }

    public static ObscuredInt LastWave
    {
        get
        {
            return m_lastWave;
        }

        set
        {
            m_lastWave = value;
        }
    }

    /// <summary>
    /// Text that fadeOver shows once the fade started by addFade completes.
    /// </summary>
    private string m_textContent = string.Empty;

	private Transform m_blindage;
    /// <summary>
    /// Looked up by object name on first use. Unity's destroyed-object check makes the getter
    /// search again if the cached object has been destroyed.
    /// </summary>
    public Transform Blindage
    {
        get
        {
            if (!m_blindage)
                m_blindage = GameObject.Find("blindage").transform;
            return m_blindage;
        }
    } 
	private Transform m_bornPoint; 
	/// <summary>
	/// Root holding the child transforms named "spawnPoint_" plus a row's spawn_pos. AddEnemy,
	/// AddPeople and AddParnter use it to place models.
	/// </summary>
	public Transform BornPoint
    {
        get
        {
            if (!m_bornPoint)
                m_bornPoint = GameObject.Find("bornPoint").transform;
            return m_bornPoint;
        }
    }
	
	private GameObject m_joy; 
	/// <summary>
	/// Joystick control object. Awake uses it to reach the FpsText child when debugging is switched
	/// on.
	/// </summary>
	public GameObject Joy
    {
        get
        {
            if (!m_joy)
                m_joy = GameObject.Find("joyStickControl");
            return m_joy;
        }
    }
    
    /// <summary>
    /// Present only when Start adds the level 3 skill guide. ActiveEnemy sends GUIDSKILL once and
    /// then sets this to null.
    /// </summary>
    private Level3SkillGuid m_skillGuid;
	private FPSCameraController m_camCtl; 
	/// <summary>
	/// Camera controller found on Camera.main and cached like the other lazy lookups.
	/// </summary>
	public FPSCameraController CamCtl
    {
        get
        {
            if (!m_camCtl)
                m_camCtl = Camera.main.gameObject.GetComponent<FPSCameraController>();
            return m_camCtl;
        }
    }
    
	void Awake()
    {
        // The scene UI must exist before addFade runs, because addFade takes its UICamera for the
        // fade canvas.
        GameObject tmp_sceneUI = Instantiate(Resources.Load("battleui/sceneUI")) as GameObject;
        tmp_sceneUI.name = "sceneUI";
        m_sceneUI = tmp_sceneUI;
        if (FunctionSwitch.m_isDebug)
        {
            Joy.transform.Find("FpsText").gameObject.SetActive(true);
        }
        // Loads the player's Police model under the "Player" object through SetPolice.
        if (GlobalLevelData.Instance.CurModeType != EN_MODETYPE.E_PvpAsyn || GlobalLevelData.Instance.CurModeType != EN_MODETYPE.E_Pve)
        {
            GameObject player = GameObject.Find("Player");
            if (player != null)
            {
                SetPolice(player.transform);
            }
        }
        
        // GameModeManager is set up before the handlers below are registered, since several of
        // them read GameModeManager.GameMode.
        GameModeManager.Instance.Init();        
        vp_GlobalEvent.Register(EventName.GAME_END, StopBorn);
        isFade = true;
        // Resets the static flag so that showFade can run once in this scene.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite || GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            gameObject.AddComponent<EndlessCalculation>();
        }
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            // In async PvP, HightLight switches the base scenery per wave. The enter-battle
            // request is sent here, and OnNothing ignores the reply.
            vp_GlobalEvent<GameDefine.MessageType, object>.Register("GlobalMessageType", HightLight);
            uint cmd = (uint)PVPProtoId.ENTER_BATTLE_REQ;
            pvp.EnterBattleReq req = new pvp.EnterBattleReq();
            req.battle_id = (int)PVPData.Instance.BattleID;
            req.attack = PVPData.Instance.PvpAttackInfo;
            req.defend = PVPData.Instance.PvpDefenderInfo;
            req.battle_type = (int)PVPData.Instance.BattleType;
            HttpUtility.Instance.HttpRequest((ushort)SERVERTYPE.PVP, false, false, cmd, req, OnNothing);
        }
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
        {
            // In Pve, wave starts are driven by PveBorn, which waits for the MSG_MASKSHOWDONE
            // message.
            vp_GlobalEvent<GameDefine.MessageType, object>.Register("GlobalMessageType", PveBorn);
        }
        instance = this;
        m_level_wave = (ObscuredInt)0;
        m_level_count = (ObscuredInt)0;
        // Read once here. Every "final wave" check in EnemyDieEvent and EventIsLastEnemy compares
        // against this value.
        m_maxLevel = GetMaxLevelCount();
        vp_GlobalEvent<EnemyModel>.Register(EventName.ENEMYDEAD, EnemyDieEvent);
        vp_GlobalEventReturn<bool>.Register(EventName.ISLASTENMEY, EventIsLastEnemy);
        if (GameModeManager.GameMode == GameModeManager.ModeType.FOOLISHMANTEST)
        {
            // In this test mode, AddEnemy sets no activation timers; enemies wait for
            // PEOPLE_ARRIVED, which calls ActiveEnemys.
            vp_GlobalEvent.Register(EventName.PEOPLE_ARRIVED, ActiveEnemys);
        }
        vp_GlobalEventReturn<int, int>.Register(EventName.ENEMY_TYPE_COUNT, GetEnemyCount);
        vp_GlobalEvent.Register(EventName.PLAYER_FIRST_ARRIVED, FirtstArrived);

        vp_GlobalEvent.Register(EventName.START_BORN, StartBorn);
        vp_GlobalEvent.Register(EventName.LEVEL1_GUID_OVER, showFade);
        vp_GlobalEvent.Register(EventName.PLAYER_DOWN_ACTION, playerDownAction);
        vp_GlobalEvent.Register(EventName.PLAYER_UN_LOCK, playerUNLock);


        // 引导战斗场景中不进
        GuideManager.Instance().clearSaveStep();
    }

    /// <summary>
    /// Loads "actor/player/Police_" plus the hero's resource ID and parents it to pgt. It copies
    /// the local pose of pgt's CameraRoot child, so pgt must have a child named "CameraRoot".
    /// </summary>
    public void SetPolice(Transform pgt)
    {
        int heroId = SaveManager.Instance.LoadRole();
        string hid = HeroData.GetHeroResourceId(heroId);
        //load thru prefab 
        GameObject police = Instantiate(Resources.Load("actor/player/Police_"+ hid)) as GameObject;
        police.name = "Police";
        police.transform.SetParent(pgt);
        Transform cameraRootTF = pgt.Find("CameraRoot");
        police.transform.localPosition = cameraRootTF.localPosition;
        police.transform.localRotation = cameraRootTF.localRotation;
    }

    /// <summary>
    /// Callback for the enter-battle request. The server's reply is not used.
    /// </summary>
    private void OnNothing(uint arg1, byte[] arg2)
    {
        return;
    }

    /// <summary>
    /// Empties the per-wave lookups but leaves m_parnters intact and returns no model to the pool.
    /// OnDestroy clears partners separately.
    /// </summary>
    private void ClearEnemy()
    {
        m_allenemys.Clear();
        m_waveCount.Clear();
        m_enemys.Clear();
        m_peoples.Clear();
    }

    /// <summary>
    /// Mirrors the registrations in Awake. The mode-specific handlers are unregistered by checking
    /// the current mode again.
    /// </summary>
    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.GAME_END, StopBorn);
        // Must run before ClearEnemy, because ClearGameCache goes through m_allenemys to hide the
        // models and return them to the pool.
        ClearGameCache();
        ClearEnemy();
        m_parnters.Clear();
        
        vp_GlobalEvent<EnemyModel>.Unregister(EventName.ENEMYDEAD, EnemyDieEvent);
        vp_GlobalEventReturn<bool>.Unregister(EventName.ISLASTENMEY, EventIsLastEnemy);
        if (GameModeManager.GameMode == GameModeManager.ModeType.FOOLISHMANTEST)
        {
            vp_GlobalEvent.Unregister(EventName.PEOPLE_ARRIVED, ActiveEnemys);
        }
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            vp_GlobalEvent<GameDefine.MessageType, object>.Unregister("GlobalMessageType", HightLight);
        }
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
        {
            vp_GlobalEvent<GameDefine.MessageType, object>.Unregister("GlobalMessageType", PveBorn);
        }
        vp_GlobalEventReturn<int, int>.Unregister(EventName.ENEMY_TYPE_COUNT, GetEnemyCount);
        vp_GlobalEvent.Unregister(EventName.PLAYER_FIRST_ARRIVED, FirtstArrived);
        vp_GlobalEvent.Unregister(EventName.START_BORN, StartBorn);
        vp_GlobalEvent.Unregister(EventName.LEVEL1_GUID_OVER, showFade);
        vp_GlobalEvent.Unregister(EventName.PLAYER_DOWN_ACTION, playerDownAction);
        vp_GlobalEvent.Unregister(EventName.PLAYER_UN_LOCK, playerUNLock);
    }

    /// <summary>
    /// Tears down scene state shared through singletons: colliders, enemy models, timers, tweens,
    /// decals, countdowns and pooled resources.
    /// </summary>
    void ClearGameCache()
    {
        ColliderCache.Instance.Clear();
        DisappearAllEnemys();
        RemoveAllEnemy();
        TimerUtil.DestroyAll();
        DOTween.Clear(false);
        DecalManager.Instance.Clear();
        // Empties the shared behaviour-tree target list "m_allNextTarget" so the next scene does
        // not start with stale positions.
        BehaviorDesigner.Runtime.SharedVec3List list = BehaviorDesigner.Runtime.GlobalVariables.Instance.GetVariable("m_allNextTarget") as BehaviorDesigner.Runtime.SharedVec3List;
        if (list != null)
        {
            list.Value.Clear();
        }
        CountDownCtrl.Instance.CloseAll();
        ResoucesLoading.Instance.RemoveAllDespawn();
        ResoucesLoading.Instance.ClearCacheInPool();
    }
    /// <summary>
    /// Loads the starting wave's models, then sends GAME_START. On the first visit to adventure
    /// level 1 it first plays a camera animation: GAME_START is sent with 1 after 8 seconds, and
    /// the camera object is destroyed after 10. Otherwise GAME_START is sent with 0 at once.
    /// </summary>
    void Start()
    {
        SdkManager.GetInstance().closeGameLoading();
        StartLoadEnemys();
        bool isInGuide = false;
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure && SaveManager.Instance.NoPlayScene(GlobalLevelData.Instance.levelNum) && GlobalLevelData.Instance.levelNum == 1 && SaveManager.Instance.loadLevelStatusForLevel(GlobalLevelData.Instance.levelNum) == 1)
        {
            GameObject go = CameraManager.GetInstance().PlayCamAnimation("Camera/CameraScene_1_1");
            TimerUtil.In(10f, RemoveCameraO, go);
            TimerUtil.In(8f, GameStart, 1);
            isInGuide = true;
        }
        if (!isInGuide)
        {
            GameStart(0);
            isInGuide = true;
        }
        // 第3关没通过时带上必杀引导(Level3SkillGuid): 有人质时必杀是藏起来的, 第2波(没有人质)的敌人出场时发 GUIDSKILL 把它亮出来
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure && GlobalLevelData.Instance.levelNum == 3 && SaveManager.Instance.loadLevelStatusForLevel(3) < 2)
        {
            m_skillGuid = gameObject.AddComponent<Level3SkillGuid>();
        }
    }

    // 开始游戏
    private void SendStart(int hide)
    {
        // hide is 1 when the start follows the intro camera animation and 0 otherwise, as Start
        // passes it through GameStart.
        vp_GlobalEvent<int>.Send(EventName.GAME_START, hide);
    }
    /// <summary>
    /// Timer callback that destroys the intro camera object handed over by Start.
    /// </summary>
    private void RemoveCameraO(object arg)
    {
        GameObject temp = (GameObject)arg;
        Destroy(temp);
    }
    /// <summary>
    /// Sets the starting wave from the saved scroll level, then maps it to a table level. In
    /// Infinite mode, waves past the table wrap over its last six levels. Example with max_level
    /// 10: reset_start is 5, wave 11 gives (11-5)%6=0, so level 5; wave 12 gives level 6. Init then
    /// moves both counters forward by one more step.
    /// </summary>
    void StartLoadEnemys()
    {
        DropItemDataManger.Instance.ClearItemNum();
        m_level_wave = GlobalLevelData.Instance.GetScrollLevelCount();
        GlobalLevelData.Instance.START_LEVEL = m_level_wave;
        int max_level = GetMaxLevelCount();
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite)
        {
            int cirlce_num = 6;
            if (m_level_wave > max_level)
            {
                int reset_start = max_level - cirlce_num + 1;
                int reset_delta = (m_level_wave - reset_start) % cirlce_num;
                m_level_count = reset_start + reset_delta;
            }
            else
            {
                m_level_count = Mathf.Min(m_level_wave, max_level);
            }
        }
        else
        {
            m_level_count = Mathf.Min(m_level_wave, max_level);
        }

        DataReportManager.instance.GameBeginTime = Time.time;
        // Init must build m_levelData before LoadEnemys reads its rows.
        Init();
        LoadEnemys();
    }

    /// <summary>
    /// arg is the boxed int passed by Start. It enables or disables the heal and grenade buttons
    /// according to their unlock state, then sends the level-start reports.
    /// </summary>
    void GameStart(object arg)
    {
        SendStart((int)arg);

        if (GameObject.Find("item_3") != null)
        {
            if (ButtonUnblock.Instance().GetIsShow("item_3")){
                GameObject.Find("item_3").GetComponent<AddHpButton>().SetButtonStatus(true);
            }               
            else
            {
                GameObject.Find("item_3").GetComponent<AddHpButton>().SetButtonStatus(false);
            }
                
        }

        if (GameObject.Find("item_1") != null)
        {
            if (ButtonUnblock.Instance().GetIsShow("item_1"))
            {
                GameObject.Find("item_1").GetComponent<ThrowGrenades>().SetButtonStatus(true);
            }
            else
            {
                GameObject.Find("item_1").GetComponent<ThrowGrenades>().SetButtonStatus(false);
            }
        }           
       
        // The PlayerPrefs flag moves from 1 to 2, so this report is sent once per early adventure
        // level.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure && GlobalLevelData.Instance.levelNum <= 5 && PlayerPrefs.GetInt("event_level_record" + GlobalLevelData.Instance.levelNum, 0) == 1)
        {
            PlayerPrefs.SetInt("event_level_record" + GlobalLevelData.Instance.levelNum, 2);
            DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 8);
        }

        // 关卡开始事件-
        DataReportManager.instance.DotPointRecord(2);

    }

    /// <summary>
    /// Starts spawning when the player first arrives: always in Adventure or when NoNextWave holds,
    /// and in async PvP only on wave 1. HightLight handles PvP wave 2.
    /// </summary>
    void FirtstArrived()
    {
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure || GlobalLevelData.Instance.NoNextWave())
        {
            vp_GlobalEvent.Send(EventName.START_BORN);
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn && m_level_wave == 1)
        {
            vp_GlobalEvent.Send(EventName.START_BORN);
        }
    }

    /// <summary>
    /// When the scene mask finishes showing in async PvP, it shows "pvpbase" on wave 1 and
    /// "pvpbase2" on later waves. On wave 2 it also starts spawning.
    /// </summary>
    void HightLight(GameDefine.MessageType mes, object o)
    {
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            if (mes == GameDefine.MessageType.MSG_MASKSHOWDONE)
            {
                GameObject gb = GameObject.Find("scene");
                if (m_level_wave == 1)
                {
                    gb.transform.Find("pvpbase").gameObject.SetActive(true);
                    gb.transform.Find("pvpbase2").gameObject.SetActive(false);
                }
                else
                {
                    gb.transform.Find("pvpbase").gameObject.SetActive(false);
                    gb.transform.Find("pvpbase2").gameObject.SetActive(true);
                }
            }
            if (mes == GameDefine.MessageType.MSG_MASKSHOWDONE && m_level_wave == 2)
            {
                vp_GlobalEvent.Send(EventName.START_BORN);
            }
        }
    }

    void PveBorn(GameDefine.MessageType mes, object o)
    {
        // Rebuilds the scene items for the current level config each time the mask finishes
        // showing in Pve.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve && mes == GameDefine.MessageType.MSG_MASKSHOWDONE)
        {
            if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
            {
                vp_GlobalEvent.Send(EventName.SCENEITEMDESTROY_PVE);
                SingletonCS<SceneItemManager>.Instance.LoadConfigData(GlobalLevelData.Instance.GetLevelConfigData(), this.GetLevelConfigId());
                vp_GlobalEvent.Send(EventName.SCENEITEMCREATE);
            }
            // After 3 seconds, the game state and the partners return to normal, undoing the god
            // mode and Invincible state set in EnemyDieEvent's boss branch.
            TimerUtil.In(3, delegate ()
            {
                PlayerDataManager.GetInstance().m_gameState = GameDefine.E_GameState.E_GamePlay;
                for (int i = 0; i < m_parnters.Count; ++i)
                {
                    m_parnters[i].State = EnemyModel.E_ENEMY_STATE.Normal;
                }
            });
            // On wave 1, START_BORN comes from LoadEnemys instead.
            if (m_level_wave != 1)
            {
                vp_GlobalEvent.Send(EventName.START_BORN);
            }
        }
    }

    void StartBorn()
    {
        // Golden5 spawns no enemies (LoadOneEnemy and GetWaveCount also return early for it): its
        // targets are balloons, one on each spawn point.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden5)
        {
            Balloon.Place(BornPoint);
            return;
        }

        // LoadEnemys2 first yields a frame before placing anything. This lets the caller's later
        // GetWaveCount in Init or PveInit fill m_waveCount before AddNextCount decrements it.
        if (!m_first)
            StartCoroutine(LoadEnemys2());
        else
        {
            AddNextCount();
            m_first = false;
        }

    }

    /// <summary>
    /// Starts a wave. It runs from StartLoadEnemys and, after a cleared wave, from a timer. It
    /// resets the per-wave state and advances to the next table rows. It then sends NEWLEVEL, or
    /// sends START_BORN directly when NoNextWave holds on a later wave. SetScrollLevelData must
    /// come before GetWaveCount, which reads the new m_levelData.
    /// </summary>
    void Init()
    {
        ClearEnemy();
        m_lastWave = 1;
        m_currentEnemyCount = 0;
        SetScrollLevelData();
        GameModeManager.Instance.SetPvpGameMode(m_level_count);
        if (GlobalLevelData.Instance.NoNextWave())
        {
            if (m_level_wave == 1)
            {
                vp_GlobalEvent.Send(EventName.NEWLEVEL);
            }
            else
            {
                vp_GlobalEvent.Send(EventName.START_BORN);
            }
        }
        else
        {
            vp_GlobalEvent.Send(EventName.NEWLEVEL);
        }
        GetWaveCount();
        if(GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            SingletonCS<SceneItemManager>.Instance.LoadConfigData(GlobalLevelData.Instance.GetLevelConfigData(), this.GetLevelConfigId());
            vp_GlobalEvent.Send(EventName.SCENEITEMCREATE);
        }
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
        {
            // Partners kept from the last wave are told to run into the scene again.
            for (int i = 0; i < m_parnters.Count; ++i)
            {
                vp_TargetEvent.Send(m_parnters[i].transform, EventName.PVE_START_SCENE_RUN, vp_TargetEventOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Pve wave change after a non-boss wave. It works like Init but without NEWLEVEL, the mode
    /// setup or scene-item rebuild, and it always sends START_BORN.
    /// </summary>
    void PveInit()
    {
        ClearEnemy();
        m_lastWave = 1;
        m_currentEnemyCount = 0;
        SetScrollLevelData();
        vp_GlobalEvent.Send(EventName.START_BORN);
        GetWaveCount();
    }

    /// <summary>
    /// Saves the current wave as the scroll level, then moves both counters forward. The level
    /// count rises by one up to m_maxLevel. Once it was already at the maximum, it drops back five,
    /// to no lower than 1. Example with m_maxLevel 10: 9 becomes 10, then 10 becomes 5.
    /// </summary>
    void SetScrollLevelData()
    {
        GlobalLevelData.LEVEL_DATA level_data = GlobalLevelData.Instance.GetCurrentLevelData();
        string level_type = level_data.LEVEL_TYPE;
        GlobalLevelData.Instance.SetScrollLevelCount(m_level_wave);
        SaveManager.Instance.SaveMaxScrollLevel(level_type, m_level_wave);

        m_level_wave = (ObscuredInt)(m_level_wave + 1);
        int old_level_count = m_level_count;
        int max_level_count = m_maxLevel;

        m_level_count = Mathf.Min(m_level_count + 1, max_level_count);
        if (old_level_count == max_level_count)
        {
            m_level_count = max_level_count - 5;
            m_level_count = Mathf.Max(1, m_level_count);
        }
        m_levelData = GetScrollLessLevelData(m_level_count);
    }

    /// <summary>
    /// Builds a reader holding only the rows whose "level" equals level_count. In Adventure, the
    /// row's "fileo" must also equal the adventure level number. The comparison is on strings, so
    /// "05" would not match 5. The "level_module" reader's rows are cleared and refilled, and
    /// RefreshDataDic rebuilds its ID lookup.
    /// </summary>
    CSVReader GetScrollLessLevelData(int level_count)
    {
        CSVReader csv_all = GlobalLevelData.Instance.GetLevelDataData();
        CSVReader csv_out = ConfigManager.GetCsvData("level_module");
        csv_out.DataList.Clear();
        List<string> id_list = new List<string>(csv_all.Datadic.Keys);
        ObscuredInt level_num = GlobalLevelData.Instance.GetAdvenLevelNum();
        for (int i = 0; i < id_list.Count; ++i)
        {
            string id = id_list[i];
            Dictionary<string, string> data;
            if (csv_all.Datadic.TryGetValue(id, out data))
            {
                if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
                {
                    if (data["level"] == level_count.ToString() && data["fileo"] == level_num.ToString())
                    {
                        csv_out.DataList.Add(data);
                    }
                }
                else
                {
                    if (data["level"] == level_count.ToString())
                    {
                        csv_out.DataList.Add(data);
                    }
                }
            }
        }
        csv_out.RefreshDataDic();
        return csv_out;
    }

    /// <summary>
    /// Loads every row's models in one frame. It is used for the starting wave; later waves go
    /// through LoadEnemys2.
    /// </summary>
    void LoadEnemys()
    {
        for (int i = 0; i < m_levelData.num(); i++)
        {
            LoadOneEnemy(i);
        }
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
        {
            vp_GlobalEvent.Send(EventName.START_BORN);
        }
    }

    /// <summary>
    /// Loads one row per couple of frames, yielding before and after each load, then places the
    /// first group.
    /// </summary>
    IEnumerator LoadEnemys2()
    {
        for (int i = 0; i < m_levelData.num(); i++)
        {
            yield return null;
            LoadOneEnemy(i);
            yield return null;
        }
        AddNextCount();
    }

    /// <summary>
    /// Takes a model from the pool for row i and registers it. In Adventure, any old LevelBoosAk is
    /// replaced by a new one configured from the guide data that SetEnemyData has just set. A
    /// hostage is added through the row's "id" into the full level table's pm_ID, and a Pve partner
    /// through partner_ID. A value of "-1" means none.
    /// </summary>
    void LoadOneEnemy(int i)
    {
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden5)
        {
            return;
        }

        string id = m_levelData.get(i, "ID");
        //==========================加载添加敌人
        string enemy_id = m_levelData.getById(id, "enemy_ID");
        if (enemy_id == "-1")
        {
            LogSystem.Logger.LogError("can not find enemy in level_" + GlobalLevelData.Instance.GetCurrentSelectLevelName() + " ID=" + id);
        }
        else
        {
            if (ResoucesLoading.Instance == null)
            {
                return;
            }
            EnemyModel enemy = ResoucesLoading.Instance.GetAndSetEnemy(enemy_id);
            SetEnemyData(id, "enemy", enemy);
            LevelBoosAk boss = enemy.gameObject.GetComponent<LevelBoosAk>();
            if (boss)
            {
                Destroy(boss);
            }
            if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
            {
                LevelBoosAk lb = enemy.gameObject.AddComponent<LevelBoosAk>();
                lb.setEnemyID(enemy.guideId);
                lb.setBlood(enemy.GuidBlood1, enemy.GuidBlood1Guide);

            }
            if (enemy != null)
            {
                m_allenemys.Add(enemy.ID, enemy);
                enemy.BehaviorTree.EnableBehavior();
            }
        }
        //==========================加载添加人质
        if (GameModeManager.Instance.HavePeople())
        {
            CSVReader csv = GlobalLevelData.Instance.GetLevelDataData();
            string level_data_id = m_levelData.getById(id.ToString(), "id");
            string people_id = csv.getById(level_data_id, "pm_ID");
            if (people_id != "-1")
            {
                EnemyModel people = ResoucesLoading.Instance.GetAndSetEnemy(people_id);
                SetEnemyData(id, "people", people);
                if (people != null)
                {
                    m_allenemys.Add(people.ID, people);
                    people.BehaviorTree.EnableBehavior();
                }
            }
        }
        //==========================加载添加伙伴
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
        {
            CSVReader csv = GlobalLevelData.Instance.GetLevelDataData();
            string level_data_id = m_levelData.getById(id.ToString(), "partner_ID");
            if (level_data_id != "-1")
            {
                EnemyModel partner = ResoucesLoading.Instance.GetAndSetEnemy(level_data_id);
                SetEnemyData(id, "partner", partner);
                if (partner != null)
                {
                    m_allenemys.Add(partner.ID, partner);
                    partner.BehaviorTree.EnableBehavior();
                }
            }
        }
    }

    /// <summary>
    /// Counts rows per wave. It takes the last row's wave as the highest, so rows must be sorted by
    /// ascending wave, or the indexer throws on an unseen key. Example: rows with waves 1, 1, 2
    /// give {1: 2, 2: 1}.
    /// </summary>
    void GetWaveCount()
    {
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden5)
        {
            return;
        }

        int num = m_levelData.getInt(m_levelData.num() - 1, "wave");
        for (int i = num; i > 0; --i)
        {
            m_waveCount[i] = 0;
        }
        for (int i = 0; i < m_levelData.num(); ++i)
        {
            int wave = m_levelData.getInt(i, "wave");
            m_waveCount[wave] = m_waveCount[wave] + 1;
        }
    }

    //是否是最后一个怪物
    bool EventIsLastEnemy()
    {
        if (GlobalLevelData.Instance.CurModeType != EN_MODETYPE.E_Adventure)
        {
            return false;
        }
        if (m_level_wave == m_maxLevel && m_enemys.Count == 1 && m_currentEnemyCount >= m_levelData.num() - 1)
        {
            vp_GlobalEvent<bool>.Send(EventName.DISABLE_BATTLEUI, true);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Timer callback that returns a dead model to the loader's cache, 4.5 seconds after death.
    /// </summary>
    void AddModelCache(object o)
    {
        EnemyModel enemy = (EnemyModel)o;
        ResoucesLoading.Instance.AddModelCache(enemy);
    }

    /// <summary>
    /// Handles a death. The next row is placed once few enough of the previous wave are left.
    /// Example: the next row has wave 2 and enemy_number 3. It is released when no more than 3
    /// wave-1 enemies are alive and no more than 3 wave-1 rows are still unplaced. Its whole group
    /// is then placed by AddNextCount.
    /// </summary>
    public virtual void EnemyDieEvent(EnemyModel e)
    {
        m_enemys.Remove(e);
        m_peoples.Remove(e);
        m_parnters.Remove(e);
        TimerUtil.In(4.5f, AddModelCache, e);
        int next_index = m_currentEnemyCount + 1;
        if (next_index <= m_levelData.num() - 1)
        {
            string next_id = m_levelData.get(next_index, "ID");
            int next_enemy_wave = m_levelData.getIntById(next_id, "wave");
            int last_wave = next_enemy_wave - 1;
            if (next_enemy_wave > 1)
            {
                int last_wave_num = GetWaveCont(last_wave);
                int current_wave = m_levelData.getIntById(next_id, "enemy_number");
                int all_wave_num = m_waveCount[last_wave];
                if (last_wave_num <= current_wave && all_wave_num <= current_wave)
                {
                    m_currentEnemyCount++;
                    AddNextCount();
                }
            }
        }

        // A wave is cleared when no enemy is alive and the last row index has been reached.
        if (m_enemys.Count == 0 && m_currentEnemyCount >= m_levelData.num() - 1)
        {
            if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
            {
                int max_level = m_maxLevel;
                if (m_level_wave == max_level)
                {
                    vp_GlobalEvent<EnemyModel>.Send(EventName.GAMESUCESS_MODE, e);
                }
                else
                {
                    BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
                    TimerUtil.In(m_delayInit, Init);
                }
            }
            else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite)
            {
                BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
                TimerUtil.In(2, Init);
            }
            else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
            {
                int max_level = m_maxLevel;
                if (m_level_wave == max_level)
                {
                    vp_GlobalEvent<EnemyModel>.Send(EventName.GAMESUCESS_MODE, e);
                }
                else
                {
                    BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
                    TimerUtil.In(m_delayInit, Init);
                }
            }
            else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
            {
                int max_level = m_maxLevel;
                if (m_level_wave == max_level)
                {
                    vp_GlobalEvent.Send(EventName.PVE_SCENE_RUN_REBORN);
                    for (int i = 0; i < m_parnters.Count; ++i)
                    {
                        vp_TargetEvent.Send(m_parnters[i].transform, EventName.PVE_SCENE_RUN_REBORN, vp_TargetEventOptions.DontRequireReceiver);
                    }
                    ++PveManager.Instance.PveWaveIndex;
                    vp_GlobalEvent<EnemyModel>.Send(EventName.GAMESUCESS_MODE, e);
                    // The partners' PVE_SUCCESS event follows the success event after 0.3 seconds.
                    TimerUtil.In(0.3f, delegate()
                    {
                        for (int i = 0; i < m_parnters.Count; ++i)
                        {
                            vp_TargetEvent.Send(m_parnters[i].transform, EventName.PVE_SUCCESS, vp_TargetEventOptions.DontRequireReceiver);
                        }
                    });
                }
                else
                {
                    // A boss dying before the final Pve wave leads to a full Init. The partners
                    // are sent back, and god mode plus Invincible are set after 0.2 seconds until
                    // PveBorn's timer lifts them. Other waves use PveInit.
                    if (e.IsBoss())
                    {
                        vp_GlobalEvent.Send(EventName.PVE_SCENE_RUN_REBORN);
                        for (int i = 0; i < m_parnters.Count; ++i)
                        {
                            vp_TargetEvent.Send(m_parnters[i].transform, EventName.PVE_SCENE_RUN_REBORN, vp_TargetEventOptions.DontRequireReceiver);
                        }
                        BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
                        TimerUtil.In(0.2f, delegate ()
                        {
                            PlayerDataManager.GetInstance().m_gameState = GameDefine.E_GameState.E_God;
                            for (int i = 0; i < m_parnters.Count; ++i)
                            {
                                m_parnters[i].State = EnemyModel.E_ENEMY_STATE.Invincible;
                            }
                        });
                        TimerUtil.In(m_delayInit, Init);
                    }
                    else
                    {
                        TimerUtil.In(m_delayInit, PveInit);
                    }
                }
            }
            else if (GlobalLevelData.Instance.IsGolden())
            {
                if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden1)
                {
                    int max_level = m_maxLevel;
                    if (m_level_wave == max_level)
                    {
                        vp_GlobalEvent<EnemyModel>.Send(EventName.GAMESUCESS_MODE, e);
                    }
                    else
                    {
                        BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
                        TimerUtil.In(m_delayInit, Init);
                    }
                }
                else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden3 || GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden4 || GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden5)
                {
                    int max_level = m_maxLevel;
                    if (m_level_wave == max_level)
                    {
                        vp_GlobalEvent<EnemyModel>.Send(EventName.GAMESUCESS_MODE, e);
                    }
                    else
                    {
                        TimerUtil.In(m_delayInit, Init);
                    }
                }
                else
                {
                    // Any other golden mode continues only when NoNextWave holds. Otherwise the
                    // wave ends with nothing scheduled here.
                    if (GlobalLevelData.Instance.NoNextWave())
                    {
                        TimerUtil.In(m_delayInit, Init);
                    }
                }
            }
        }
    }

    /// <summary>
    /// In Adventure, it counts the config IDs "&lt;levelNum&gt;_1" to "&lt;levelNum&gt;_5" and
    /// stops at the first one whose "no" reads -1, so the result is at most 5. Other modes use
    /// every config row.
    /// </summary>
    int GetMaxLevelCount()
    {
        int count = 0;
        CSVReader csv = GlobalLevelData.Instance.GetLevelConfigData();
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            for (int i = 1; i <= 5; i++)
            {
                int a = csv.getIntById(GlobalLevelData.Instance.levelNum + "_" + i, "no");
                if (a == -1)
                {
                    break;
                }
                count++;
            }
        }
        else
        {
            count = csv.num();
        }
        return count;
    }

    /// <summary>
    /// Number of living placed enemies whose Wave equals lastWave.
    /// </summary>
    int GetWaveCont(int lastWave)
    {
        int count = 0;
        for (int i = 0; i < m_enemys.Count; ++i)
        {
            if ((int)lastWave == m_enemys[i].Wave)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Places the row at m_currentEnemyCount, then recurses while the following row has the same
    /// wave and enemy_number, so such rows enter together. Example: rows (1,1), (1,1), (1,2) place
    /// rows 0 and 1 and leave the index at 1. Recursion depth equals the group size.
    /// </summary>
    void AddNextCount()
    {
        string id = m_levelData.get(m_currentEnemyCount, "ID");
        AddEnemy(id);
        if (GameModeManager.Instance.HavePeople())
        {
            AddPeople(id);
        }
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
        {
            AddParnter(id);
        }
        int next_element_index = m_currentEnemyCount + 1;
        if (next_element_index <= m_levelData.num() - 1)
        {
            string next_id = m_levelData.get(next_element_index, "ID");
            if (m_levelData.getIntById(next_id, "wave") == m_levelData.getIntById(id, "wave") && m_levelData.getIntById(next_id, "enemy_number") == m_levelData.getIntById(id, "enemy_number"))
            {
                m_currentEnemyCount++;
                AddNextCount();
            }
        }
    }

    /// <summary>
    /// Places a pre-loaded enemy for row id. Nothing is placed once the game is over. spawn_delay
    /// is read as an integer and becomes the activation delay. In the test mode no timer is set,
    /// and PEOPLE_ARRIVED activates it through ActiveEnemys instead.
    /// </summary>
    void AddEnemy(string id)
    {
        if (PlayerDataManager.GetInstance().GetIsGameOver())
        {
            return;
        }
        int wave = m_levelData.getIntById(id, "wave");
        if (wave > m_lastWave)
        {
            m_lastWave = wave;
        }
        m_waveCount[wave] = m_waveCount[wave] - 1;
        string spawn_pos = m_levelData.getById(id, "spawn_pos");
        string[] attack_pos = m_levelData.getArrayById(id, "attack_pos");

        float active_delay = m_levelData.getIntById(id, "spawn_delay");

        EnemyModel enemy = GetEnemy(id);
        if (enemy == null)
        {
            LogSystem.Logger.LogError("can not find currentEnemyCount id=" + id);
            return;
        }
        enemy.Wave = wave;
        enemy.spawn_pos = spawn_pos;
        enemy.attack_pos = attack_pos;

        // The spawn point is found by the name "spawnPoint_" plus spawn_pos under BornPoint.
        Transform tf = Instance.BornPoint.Find("spawnPoint_" + spawn_pos);
        if (!tf)
        {
            LogSystem.Logger.LogError("can not find spawnPoint_" + enemy.spawn_pos);
        }

        enemy.transform.position = tf.position;
        enemy.transform.rotation = tf.rotation;
        enemy.DelayActive = active_delay;
        if (GameModeManager.GameMode != GameModeManager.ModeType.FOOLISHMANTEST)
        {
            TimerUtil.In(active_delay, ActiveEnemy, enemy);
        }
        vp_TargetEvent<EnemyModel>.Send(enemy.m_namep, EventName.ENEMY_NAME_CREATE, enemy, vp_TargetEventOptions.DontRequireReceiver);
        m_enemys.Add(enemy);
    }

    /// <summary>
    /// Places a row's hostage using the full level table, reached through the row's "id". It does
    /// not change m_waveCount, so hostages do not hold back wave progress.
    /// </summary>
    void AddPeople(string id)
    {
        EnemyModel people = GetPeople(id);
        if (people == null)
        {
            return;
        }
        CSVReader csv = GlobalLevelData.Instance.GetLevelDataData();
        string level_data_id = m_levelData.getById(id.ToString(), "id");
        string pm_spawn = csv.getById(level_data_id, "pm_spawn");
        int wave = csv.getIntById(level_data_id, "wave");
        float pm_delay = csv.getIntById(level_data_id, "pm_delay");

        string[] pm_move = csv.getArrayById(level_data_id, "pm_move");

        people.Wave = wave;
        people.spawn_pos = pm_spawn;
        people.attack_pos = pm_move;

        Transform tf = Instance.BornPoint.Find("spawnPoint_" + pm_spawn);
        if (!tf)
        {
            LogSystem.Logger.LogError("can not find spawnPoint_" + pm_spawn);
        }

        people.transform.position = tf.position;
        people.transform.rotation = tf.rotation;
        TimerUtil.In(pm_delay, ActiveEnemy, people);
        m_peoples.Add(people);
    }

    /// <summary>
    /// Places a Pve partner. Only models whose type is ET_partner are used. Like enemies, it
    /// decrements m_waveCount for its wave, and it moves the model onto the Partner layer.
    /// </summary>
    void AddParnter(string id)
    {
        if (PlayerDataManager.GetInstance().GetIsGameOver())
        {
            return;
        }
        EnemyModel parter = GetPartner(id);
        if (parter == null || parter.enemy_type != (int)Protocol.EnemyType.EN_ENEMY_TYPE.ET_partner)
        {
            return;
        }
        int wave = m_levelData.getIntById(id, "wave");
        if (wave > m_lastWave)
        {
            m_lastWave = wave;
        }
        m_waveCount[wave] = m_waveCount[wave] - 1;
        string spawn_pos = m_levelData.getById(id, "partner_spawn");
        string[] attack_pos = m_levelData.getArrayById(id, "partner_move");

        float active_delay = m_levelData.getIntById(id, "partner_delay");

        if (parter == null)
        {
            LogSystem.Logger.LogError("can not find currentEnemyCount id=" + id);
            return;
        }
        parter.Wave = wave;
        parter.spawn_pos = spawn_pos;
        parter.attack_pos = attack_pos;
        parter.gameObject.layer = Layers.Partner;
        Transform tf = Instance.BornPoint.Find("spawnPoint_" + spawn_pos);
        if (!tf)
        {
            LogSystem.Logger.LogError("can not find spawnPoint_" + spawn_pos);
        }

        parter.transform.position = tf.position;
        parter.transform.rotation = tf.rotation;
        TimerUtil.In(active_delay, ActiveEnemy, parter);
        m_parnters.Add(parter);
    }

    /// <summary>
    /// PEOPLE_ARRIVED handler for the test mode. It schedules activation, with each enemy's own
    /// delay, for enemies not yet loaded.
    /// </summary>
    void ActiveEnemys()
    {
        for (int i = 0; i < m_enemys.Count; i++)
        {
            EnemyModel enemy = m_enemys[i];
            if (!enemy.Loaded)
            {
                TimerUtil.In(enemy.DelayActive, ActiveEnemy, enemy);
            }

        }
    }

    /// <summary>
    /// Activation timer callback. It sets current HP to full, marks the model loaded, turns on its
    /// animator with culling off, and starts its update. Borndelay holds a guide ID and a delay in
    /// seconds, and that guide is started after the delay.
    /// </summary>
    void ActiveEnemy(object m)
    {
        if (PlayerDataManager.GetInstance().GetIsGameOver())
        {
            return;
        }
        EnemyModel enemy = (EnemyModel) m;
        enemy.Enemy_CurrentHp = enemy.enemy_HP;
        enemy.Loaded = true;
        // The skill guide fires on the first activation from wave 2 on. Clearing the field makes
        // it fire once.
        if (m_skillGuid && enemy.Wave > 1)
        {
            m_skillGuid = null;
            vp_GlobalEvent<string>.Send(EventName.GUIDSKILL, GuideConst.BtnBigSkill);
        }
        // 第15关的 boss 血量过半时送枪(Level15BoosAk)
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure && GlobalLevelData.Instance.levelNum == 15 && enemy.IsBoss() && !enemy.GetComponent<Level15BoosAk>())
        {
            enemy.gameObject.AddComponent<Level15BoosAk>();
        }
		enemy.Animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
		enemy.Animator.gameObject.SetActive(true);
        if (enemy.Borndelay.Length > 0)
        {
            float tm = 0;
            float.TryParse(enemy.Borndelay[1], out tm);
            TimerUtil.In(tm, SendGuid, enemy.Borndelay[0]);
        }
        enemy.m_isUpdate = true;
        if (enemy.enemy_type == (int)Protocol.EnemyType.EN_ENEMY_TYPE.ET_tank || enemy.enemy_type == (int)Protocol.EnemyType.EN_ENEMY_TYPE.ET_bosstank)
        {
            enemy.SetTankDeadState(Color.white);
        } 
        enemy.EnemyDead = false;
    }

    /// <summary>
    /// Starts the guide whose ID the string holds. Negative IDs such as -1 are skipped.
    /// </summary>
    void SendGuid(object guid)
    {
        string temp = (string)guid;
        int integuide = -1;
        int.TryParse(temp, out integuide);
        if (integuide > -1)
        {
            vp_GlobalEvent<int>.Send("GUIDE_START", integuide);
        }
    }

    /// <summary>
    /// Gives a model its prefixed ID and row ID. In Adventure, its guide row is
    /// "&lt;configId&gt;_&lt;rowId&gt;", plus "_1" for bosses, and the guide fields are copied from
    /// that row. Other modes get -1 and an empty Borndelay, so no guides run.
    /// </summary>
    void SetEnemyData(string id, string pre, EnemyModel m)
    {
        m.ID = pre + id;
        m.Level_ID = id;
        vp_TargetEvent.Send(m, EventName.SET_DROP_ITEM, vp_TargetEventOptions.DontRequireReceiver);
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            string select_level_config_id = "";
            if (m.enemy_type == (int)Protocol.EnemyType.EN_ENEMY_TYPE.ET_boss)
            {
                select_level_config_id = GetLevelConfigId() + "_" + id + "_1";
                m.gameObject.name = GetLevelConfigId() +"_"+ m.ID + "_1";
            }
            else
            {
                select_level_config_id = GetLevelConfigId() + "_" + id;
                m.gameObject.name = GetLevelConfigId() + "_" + m.ID;
            }

            string enemyname = levelGuide.Instance().getById(select_level_config_id, "enemyname");

            string GuideArrived = levelGuide.Instance().getById(select_level_config_id, "arrived");
            m.Arrived = GuideArrived;

            string GuideKilled = levelGuide.Instance().getById(select_level_config_id, "killed");
            m.Killed = GuideKilled;

            string GuideFire = levelGuide.Instance().getById(select_level_config_id, "fire");
            m.GuidFire = GuideFire;

            int blood1 = levelGuide.Instance().getIntById(select_level_config_id, "blood1");
            m.GuidBlood1 = blood1;

            int guideKilled = levelGuide.Instance().getIntById(select_level_config_id, "guideKilled");
            m.guideKilled = guideKilled;

            int blood1_guide = levelGuide.Instance().getIntById(select_level_config_id, "blood1_guide");
            m.GuidBlood1Guide = blood1_guide;

            string[] born_delay = levelGuide.Instance().getArrayById(select_level_config_id, "born_delay");
            m.Borndelay = born_delay;

            m.guideId = select_level_config_id;

        }
        else
        {
            m.Arrived = "-1";
            m.Killed = "-1";
            m.GuidFire = "-1";
            m.guideKilled = -1;
            m.GuidBlood1 = -1;
            m.Borndelay = new string[] { };
            m.gameObject.name = GetLevelConfigId() + "_" + m.ID;
        }
    }

    /// <summary>
    /// The three lookups below build the same prefixed key that SetEnemyData stores.
    /// </summary>
    public EnemyModel GetEnemy(string id)
    {
        EnemyModel enemy = null;
        m_allenemys.TryGetValue("enemy" + id, out enemy);
        return enemy;
    }

    public EnemyModel GetPeople(string id)
    {
        EnemyModel people = null;
        m_allenemys.TryGetValue("people" + id, out people);
        return people;
    }

    public EnemyModel GetPartner(string id)
    {
        EnemyModel partner = null;
        m_allenemys.TryGetValue("partner" + id, out partner);
        return partner;
    }

    /// <summary>
    /// Stops only models that have been activated.
    /// </summary>
    public void StopAllEnemys()
    {
        foreach (KeyValuePair<string, EnemyModel> kv in m_allenemys)
        {
            EnemyModel enemy = kv.Value;
            if (enemy && enemy.Loaded)
            {
                enemy.Stop();
            }
        }
    }
    /// <summary>
    /// Stops, resets and hides every registered model, whether placed or not, then removes the
    /// decal effects.
    /// </summary>
    public void DisappearAllEnemys()
    {
        foreach (KeyValuePair<string, EnemyModel> kv in m_allenemys)
        {
            EnemyModel enemy = kv.Value;
            if (enemy)
            {
                enemy.Stop();
                enemy.ResetState();
                enemy.Disappear();
            }
        }
        DecalManager.Instance.RemoveAllEffect();
    }

    /// <summary>
    /// Answers ENEMY_TYPE_COUNT. It counts models of the given type with HP above zero in
    /// m_allenemys, including ones not placed yet.
    /// </summary>
    public int GetEnemyCount(int enemy_type)
    {
        int count = 0;
        foreach (KeyValuePair<string, EnemyModel> kv in m_allenemys)
        {
            EnemyModel enemy = kv.Value;
            if (enemy && enemy.enemy_type == enemy_type && enemy.Enemy_CurrentHp > 0)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Includes placed enemies still waiting on their activation delay.
    /// </summary>
    public int GetAvtiveEnemyCount()
    {
        return m_enemys.Count;
    }
    /// <summary>
    /// Only activated enemies with HP above zero are returned, in the shared buffer.
    /// </summary>
    public List<Transform> GetActiveEnemys()
    {
        m_activeEnemys.Clear();
        for (int i = 0; i < m_enemys.Count; i++)
        {
            EnemyModel enemy = m_enemys[i];
            if (enemy && enemy.Enemy_CurrentHp > 0 && enemy.Loaded)
            {
                m_activeEnemys.Add(enemy.transform);
            }
        }
        return m_activeEnemys;
    }
    /// <summary>
    /// Uses each qualifying enemy's first BodyPoint and skips enemies with none.
    /// </summary>
    public List<Transform> GetActiveEnemysBodyPoint()
    {
        m_activeEnemyshitPoint.Clear();
        for (int i = 0; i < m_enemys.Count; i++)
        {
            EnemyModel enemy = m_enemys[i];
            if (enemy && enemy.Enemy_CurrentHp > 0 && enemy.Loaded && enemy.BodyPoint.Length > 0)
            {
                m_activeEnemyshitPoint.Add(enemy.BodyPoint[0].transform);
            }
        }
        return m_activeEnemyshitPoint;
    }

    /// <summary>
    /// Sends the status to every living, activated enemy except type ET_2B. An EffectOnEnemy
    /// component is added first when the enemy lacks one.
    /// </summary>
    public void SetActiveEnemyStatu(int statu)
    {
        foreach (EnemyModel enemy in m_enemys)
        {
            if (enemy.enemy_type != (int)Protocol.EnemyType.EN_ENEMY_TYPE.ET_2B && enemy.Loaded && enemy.Enemy_CurrentHp > 0)
            {
                EffectOnEnemy effect = enemy.transform.transform.GetComponent<EffectOnEnemy>();
                if (effect == null)
                {
                    effect = enemy.gameObject.AddComponent<EffectOnEnemy>();
                }
                vp_TargetEvent<EnemyModel, int>.Send(effect.transform, EventName.ENEMY_EFFECT_INVICCIBLE, enemy, statu, vp_TargetEventOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Config ID for the current table level, m_level_count.
    /// </summary>
    public string GetLevelConfigId()
    {
        return GlobalLevelData.Instance.GetLevelConfigId(m_level_count);
    }

    /// <summary>
    /// Returns every registered model to the pool. The dictionary itself is emptied later by
    /// ClearEnemy.
    /// </summary>
    void RemoveAllEnemy()
    {
        foreach (KeyValuePair<string, EnemyModel> kv in m_allenemys)
        {
            EnemyModel enemy = kv.Value;
            if (enemy)
            {
                ResoucesLoading.Instance.AddModelCache(enemy);
            }
        }
    }

    /// <summary>
    /// PLAYER_DOWN_ACTION handler. It stops firing, hides the event mask and makes the player
    /// crouch.
    /// </summary>
    public void playerDownAction()
    {
        vp_GlobalEvent.Send(EventName.GIVEUPFIRE);
        BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
        vp_GlobalEvent<bool>.Send(EventName.CROUCH, true);
    }

    /// <summary>
    /// Reverses the mask call made in playerDownAction.
    /// </summary>
    public void playerUNLock()
    {
        BattleUIManager.Instance.HideEventMask(true, BattleUIManager.HideMaskType.E_commom);
    }

    /// <summary>
    /// Static, and reset to true in Awake, so showFade runs once per scene.
    /// </summary>
    public static bool isFade = true;
    public void showFade()
    {
        if (isFade)
        {
            isFade = false;
            GuideSystem.Instance().GuideLevelPass(true);
            addFade("盾王逃跑了，继续追击!");
        }
    }

    /// <summary>
    /// Plays a voice line, creates the fade prefab on the UI camera, and fades its image to full
    /// alpha over 2 seconds. fadeOver then shows textContent.
    /// </summary>
    public void addFade(string textContent)
    {
        AudioMusicManager.PlayEffectByID("C_Famale_A_Speak073_CHT");
        m_textContent = textContent;
        m_fade = Instantiate(Resources.Load("items/fadeSystem")) as GameObject;
        
        Canvas fadeCanvas = m_fade.transform.Find("fadeCanvas").GetComponent<Canvas>();
        fadeCanvas.worldCamera = m_sceneUI.transform.Find("UICamera").gameObject.GetComponent<Camera>();
        UnityEngine.UI.Image fadeImage = fadeCanvas.transform.Find("fadeImage").GetComponent<UnityEngine.UI.Image>();
        Sequence txt_seq = DOTween.Sequence().Append(fadeImage.DOFade(1, 2f)).OnComplete(fadeOver);
        
    }

    /// <summary>
    /// Shows the stored text on the fade image and reports level event 5.
    /// </summary>
    public void fadeOver()
    {
        TextPopEffect _textfadeEffect = m_fade.transform.Find("fadeCanvas/fadeImage").GetComponent<TextPopEffect>();
        _textfadeEffect.ShowTextContent(m_textContent);
        DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 5);
    }

    public GameObject m_fade;
    /// <summary>
    /// GAME_END handler. It cancels the timers TimerUtil keeps under the name "ActiveEnemy".
    /// ActiveEnemy itself also returns early once the game is over.
    /// </summary>
    void StopBorn()
    {
        TimerUtil.CancelAll("ActiveEnemy");
    }

    /// <summary>
    /// Returns a new list of every registered model of any kind whose Pve team matches.
    /// </summary>
    public List<EnemyModel> GetEnemiesByETeam(EnemyModel.E_PVP_TEAM team)
    {
        List<EnemyModel> list = new List<EnemyModel>();
        if (m_allenemys == null)
        {
            return list;
        }
        foreach (KeyValuePair<string, EnemyModel> kv in m_allenemys)
        {
            EnemyModel enemy = kv.Value;
            if (enemy.PveRoleData.m_team == team)     
            {
                list.Add(enemy);
            }
        }
        return list;
    }
    /// <summary>
    /// Uniform random pick from that list, or null when no model matches.
    /// </summary>
    public EnemyModel GetRamdonEnemyByETeam(EnemyModel.E_PVP_TEAM team)
    {
        EnemyModel enemy = null;
        List<EnemyModel> list = GetEnemiesByETeam(team);
        int count = list.Count;
        if (count == 0) 
        {
            return enemy;
        }
        System.Random random = new System.Random();
        int pick = random.Next(0, count);
        enemy = list[pick];
        return enemy;
    }
    /// <summary>
    /// Matches on full prefixed IDs such as "enemy3". Each model scans ids, so the cost is models
    /// times IDs.
    /// </summary>
    public List<EnemyModel> GetModels(List<string> ids)
    {
        List<EnemyModel> list = new List<EnemyModel>();
        if (m_allenemys == null)
        {
            return list;
        }
        foreach (KeyValuePair<string, EnemyModel> kv in m_allenemys)
        {
            EnemyModel enemy = kv.Value;
            string id = enemy.ID;
            if (ids.Exists(x => x == id))
            {
                list.Add(enemy);
            }
        }
        return list;
    }
    /// <summary>
    /// Returns the live partner list, not a copy.
    /// </summary>
    public List<EnemyModel> GetPveRobots()
    {
        return m_parnters;
    }
    public List<EnemyModel> GetPveRobots(List<string> ids)
    {
        List<EnemyModel> list = new List<EnemyModel>();
        if (m_parnters == null)
        {
            return list;
        }
        foreach (EnemyModel enemy in m_parnters)
        {
            string id = enemy.ID;
            if (ids.Exists(x => x == id))
            {
                list.Add(enemy);
            }
        }
        return list;
    }
    /// <summary>
    /// Living registered models that are not partners. Hostages and models not placed yet are
    /// included.
    /// </summary>
    public List<EnemyModel> GetPveEnemies()
    {
        List<EnemyModel> list = new List<EnemyModel>();
        foreach (KeyValuePair<string, EnemyModel> kv in m_allenemys)
        {
            EnemyModel enemy = kv.Value;
            if (enemy.enemy_type == (int)Protocol.EnemyType.EN_ENEMY_TYPE.ET_partner || enemy.IsDead())
            {
                continue;
            }
            list.Add(enemy);
        }
        return list;
    }
}
