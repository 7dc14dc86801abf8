using System;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one world per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What every game test starts from: a fresh process (its own save folder, the game-server stand-in, an empty
// world, no saves, the game's statics as a new run has them), and the frame loops the tests drive it with.
public abstract class GameTest : IDisposable
{
    protected static readonly string s_url = GameServer.Server.Start();
    protected readonly string m_dataDir = Path.Combine(Path.GetTempPath(), "game_tests_" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_dataDir);
        Environment.SetEnvironmentVariable("GAME_SERVER", s_url);
        GameServer.Server.Clock = () => DateTime.UtcNow;
        StandIn.Engine.Reset();
        StandIn.Engine.SceneTable = null;
        ColliderCache.Instance.Clear();
        PlayerPrefs.DeleteAll();
        EndProcess();
        // no pause counted (a fail board may have left its pause open); today's activities not yet opened
        typeof(PauseGameManager).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // the guide not started (the title starts it)
        typeof(GuideSystem).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        GlobalData.m_dropRatio = 1f;
        // no battle counted, none left, the first login, no month card; the activities, the rounds' schedule and the golden
        // trials' tries not read yet, no server request or retry in flight; no pop-up shown yet; the PVE lobby on its first map
        GameStatistics.ResetData();
        GlobalData.m_firstLogin = true;
        GlobalData.m_isExitFormBattle = false;
        GlobalData.m_exitToEquip = GlobalData.m_exitToWeapon = GlobalData.m_exitToShop = false;
        typeof(VipManage).GetField("m_vipManager", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(PopGiftManager).GetField("internals", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        SaveManager.Instance.GoldenTimesDict.Clear();
        typeof(GoldenStatic).GetField("request", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(PopUiManager).GetField("m_popUiManager", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(PveManager).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(NetUtil).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // the device's offers and the channel's SMS cap not read yet, no login tapped
        typeof(SdkManager).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(NewPayManager).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        TitleMain.isOnClickLogin = false;
        GameDefine.TURN_ACT = new UDAct();
        GlobalData.m_collectionActivityIsOpen = false;
        GlobalData.m_turnActivityIsOpen = false;
    }

    public virtual void Dispose()
    {
        GameServer.Server.Clock = () => DateTime.UtcNow;
        PlayerPrefs.DeleteAll();
        StandIn.Engine.Reset();
        StandIn.Engine.SceneTable = null;
        ColliderCache.Instance.Clear();
        try { Directory.Delete(m_dataDir, true); } catch (IOException) { }
    }

    // A start of the game as the host makes it: the title scene's roots from the host's scene table; TitleMain.Awake
    // runs initGameData.
    protected static TitleMain StartTitle()
    {
        EndProcess();
        TitleMain.m_isInit = true;
        Host.Scenes.Build("TitleScene");
        Assert.False(TitleMain.m_isInit, string.Join("\n", StandIn.Engine.Errors));
        return TitleMain.Instance;
    }

    // The title runs once per process (GlobalLevelData.Init and GlobalData.InitializeActTime add their keys once):
    // the next start is a new process.
    protected static void EndProcess()
    {
        typeof(GlobalLevelData).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        GlobalData.m_actTime.Clear();
    }

    // An earlier run's save: the first story levels passed, the next one open.
    protected static void SavedLevels(int cleared)
    {
        for (int i = 0; i <= cleared; i++) PlayerPrefs.SetInt("Mode0LevelStates" + i, i < cleared ? 2 : 1);
    }

    // The data steps of TitleMain.initGameData a battle reads.
    protected static void InitData()
    {
        WeaponDataManager.instance.weaponDataInitLocal();
        ItemManager.instance.initItems();
        PlayerDataManager.GetInstance().initDefaultData();
        SaveManager.Instance.SaveRole(PlayerDataManager.DEFAULT_ROLE);
        SaveManager.Instance.LoadModeData();
        PlayerDataManager.GetInstance().Init();
        EquipDataManager.Instance.Init();
    }

    // Runs frames until done() holds (HTTP replies arrive on the main thread in Tick).
    protected static void Until(Func<bool> done)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(20);
        while (!done() && DateTime.UtcNow < end)
        {
            StandIn.Engine.Tick(0.02f);
            Thread.Sleep(2);
        }
        Assert.True(done(), string.Join("\n", StandIn.Engine.Errors));
    }

    // The servers can no longer be reached: the game's addresses point at a port nothing listens on.
    protected static void ServersUnreachable()
    {
        System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port);
        probe.Stop();
    }

    protected static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.1f)
        {
            StandIn.Engine.Tick(0.1f);
        }
    }

    // A popup with this text is on screen.
    protected static bool Shown(string text)
    {
        foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Text)))
        {
            if (((Text)o).text == text) return true;
        }
        return false;
    }

    protected static void Click(Transform root, string path)
    {
        Tap(root.Find(path).GetComponent<Button>());
    }

    // A player's tap: it reaches only a shown, interactable button, through the current event system.
    protected static void Tap(Button button)
    {
        InFrame(() =>
        {
            Assert.True(button.IsActive() && button.IsInteractable(), button.name + " can't be tapped");
            button.OnPointerClick(new PointerEventData(EventSystem.current));
        });
    }

    // A player's tap on a shown object whose own handler takes it (no Button: the title's start, the HUD's item buttons).
    protected static void Tap(MonoBehaviour target)
    {
        InFrame(() =>
        {
            Assert.True(target.isActiveAndEnabled, target.name + " can't be tapped");
            ((IPointerClickHandler)target).OnPointerClick(new PointerEventData(EventSystem.current));
        });
    }

    // A player's finger on a shown control: pressed down on it (the fire button) or lifted again.
    protected static void Press(MonoBehaviour target, bool down)
    {
        InFrame(() =>
        {
            Assert.True(target.isActiveAndEnabled, target.name + " can't be pressed");
            if (down) ((IPointerDownHandler)target).OnPointerDown(new PointerEventData(EventSystem.current));
            else ((IPointerUpHandler)target).OnPointerUp(new PointerEventData(EventSystem.current));
        });
    }

    // A player's drag across a shown control (the battle view's stick) by this much, or its drop there.
    protected static void Drag(MonoBehaviour target, Vector2 delta, bool drop = false)
    {
        InFrame(() =>
        {
            Assert.True(target.isActiveAndEnabled, target.name + " can't be dragged");
            PointerEventData data = new PointerEventData(EventSystem.current) { delta = delta };
            if (drop) ((IDropHandler)target).OnDrop(data);
            else ((IDragHandler)target).OnDrag(data);
        });
    }

    // The event system hands a tap on within a frame (a Destroy then waits for the frame's end); what it throws fails the test.
    protected static void InFrame(Action tap)
    {
        Exception thrown = null;
        StandIn.Engine.Input(() => { try { tap(); } catch (Exception e) { thrown = e; } });
        StandIn.Engine.Tick(0.02f);
        if (thrown != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(thrown).Throw();
    }

    // The title's start button once the title shows it (after its warning), then loading into the menu: its main canvas.
    protected static Transform TapStart()
    {
        StandIn.Engine.SceneTable = Host.Scenes.Build;
        Run(6f);    // the title's warning stays up for about 5.5 s
        Tap(TitleMain.Instance.transform.Find("TitleCanvas/MainPanel/startGame").GetComponent<EnterGame>());
        Until(() => Application.loadedLevelName == "MenuScene");
        Run(0.5f);
        return GameObject.Find("MainCanvas").transform;
    }

    protected static PlayerDataManager Player
    {
        get { return PlayerDataManager.GetInstance(); }
    }
}
