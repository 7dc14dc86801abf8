/*
 * Drives the mode-selection panel: each time it is enabled it resets masks and button states from
 * save progress or a debug build, wires the five mode buttons, and watches the panel's Animation
 * so the guide is told when the entrance animation ends. The story, infinite and PVP buttons check
 * a mode lock state first, while the infinite, PVE and golden buttons also require a player uid
 * and a network name. A missing uid starts an HTTP request whose reply stores the uid, grants
 * items, uploads statistics and then asks for a nickname if none is set.
 */
using DG.Tweening;
using Network;
using pvp;
using UnityEngine;
using UnityEngine.UI;

public class SelectModeUI : MonoBehaviour
{
    private Button m_sceneButton;

    private Button m_infiniteButton;
    private GameObject m_infiniteImage;

    private Button m_goldenButton;
    private GameObject m_goldenImage;

    private Transform m_caechTrans;

    private GameObject m_gunking;
    private GameObject m_GoldenTag;

    public float duration;

    /// <summary>
    /// Same Animation component as m_ani; this field plays the enter and exit clips, while m_ani is
    /// polled in Update.
    /// </summary>
    private Animation m_anim;

    private Button m_pvpButton;
    private GameObject m_pvpMask;

    private Button m_pveButton;
    private GameObject m_pveMask;

    void Awake()
    {
        m_ani = transform.GetComponent<Animation>();

        m_caechTrans = transform;
        m_sceneButton = m_caechTrans.Find("Mode/SceneButton").GetComponent<Button>();
        m_infiniteButton = m_caechTrans.Find("Mode/InfiniteButton").GetComponent<Button>();
        m_infiniteImage = m_caechTrans.Find("Mode/InfiniteButton/mask").gameObject;
        m_goldenButton = m_caechTrans.Find("Mode/GoldenButton").GetComponent<Button>();
        m_goldenImage = m_caechTrans.Find("Mode/GoldenButton/mask").gameObject;
        m_gunking = m_caechTrans.Find("Mode/InfiniteButton/gunking").gameObject;
        m_GoldenTag = transform.Find("Mode/GoldenButton/GoldenTag").gameObject;
        m_anim = GetComponent<Animation>();


        m_pvpButton = m_caechTrans.Find("Mode/PvpButton").GetComponent<Button>();
        m_pvpMask = m_caechTrans.Find("Mode/PvpButton/mask").gameObject;

        m_pveButton = m_caechTrans.Find("Mode/PveButton").GetComponent<Button>();
        m_pveMask = m_caechTrans.Find("Mode/PveButton/mask").gameObject;
    }

    /// <summary>
    /// Set by OnEnable and cleared by Update once m_ani stops playing, so the guide completion
    /// below runs once per enable.
    /// </summary>
    private Animation m_ani;
    private bool m_isStartAni = false;
    void Update()
    {
        if (m_isStartAni && m_ani != null && !m_ani.isPlaying)
        {
            m_isStartAni = false;
            GuideStateManager.Instance().isSelectModeOver = true;

            GuideSystem.NoShieldTouch();
            // Guide special type 19 is the only case that also reports the current guide step as
            // finished.
            if (GuideSystem.Instance().getSpecialType() == 19)
            {
                vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "NowGuideFinish", string.Empty);
            }
        }
    }

    void OnEnable()
    {
        m_isStartAni = true;
        // Lock visuals are recomputed on every enable, so progress made elsewhere shows the next
        // time the panel opens.
        UnlockInfinite();
        UnlockPVP();
        UnlockPVE();
        // Listeners are added here and all removed in OnDisable, so repeated enable cycles do not
        // stack handlers on the buttons.
        m_sceneButton.onClick.AddListener(GotoSceneMode);
        m_infiniteButton.onClick.AddListener(GotoinfiniteMode);
        m_goldenButton.onClick.AddListener(ShowGoldenCanvas);
        m_pvpButton.onClick.AddListener(GotoPVPMode);
        m_pveButton.onClick.AddListener(GotoPveMode);
    }

    void OnDisable()
    {
        m_sceneButton.onClick.RemoveAllListeners();
        m_infiniteButton.onClick.RemoveAllListeners();
        m_goldenButton.onClick.RemoveAllListeners();

        m_pvpButton.onClick.RemoveAllListeners();
        m_pveButton.onClick.RemoveAllListeners();
    }

    void UnlockInfinite()
    {
        // The gunking badge is always shown, and the golden tag follows
        // GoldenStatic.IsActiveOpen() in every build.
        m_gunking.SetActive(true);

        m_GoldenTag.SetActive(GoldenStatic.IsActiveOpen());

        //如果是Editor模式或调试版本
        if (Application.platform == RuntimePlatform.WindowsEditor ||
           (Application.platform == RuntimePlatform.OSXEditor) || Debug.isDebugBuild)
        {
            // In the editor or a debug build both masks are hidden and the method returns before
            // any save check.
            m_infiniteImage.SetActive(false);
            m_goldenImage.SetActive(false);
            m_goldenButton.enabled = true;
            return;
        }

        // Outside debug builds, infinite mode unlocks at level 20 of ModeGroup[1] and golden at
        // level 10, and a locked state only shows the mask; with level 10 unlocked but not 20, the
        // golden mask hides while the infinite mask shows.
        if (SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock(20))
        {
            m_infiniteImage.SetActive(false);
        }
        else
        {
            m_infiniteImage.SetActive(true);
        }

        if (SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock(10))
        {
            m_goldenImage.SetActive(false);
            m_goldenButton.enabled = true;
        }
        else
        {
            m_goldenImage.SetActive(true);
        }
    }

    void UnlockPVP()
    {
        // PVP and PVE both unlock at level 25 of ModeGroup[1]; unlike UnlockInfinite, the locked
        // branch also disables the button so clicks are ignored.
        if (Application.platform == RuntimePlatform.WindowsEditor ||
          (Application.platform == RuntimePlatform.OSXEditor) || Debug.isDebugBuild)
        {
            m_pvpMask.SetActive(false);
            m_pvpButton.enabled = true;
            return;
        }
        if (SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock(25))
        {
            m_pvpMask.SetActive(false);
            m_pvpButton.enabled = true;
        }
        else
        {
            m_pvpMask.SetActive(true);
            m_pvpButton.enabled = false;
        }
    }

    void UnlockPVE()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor ||
          (Application.platform == RuntimePlatform.OSXEditor) || Debug.isDebugBuild)
        {
            m_pveMask.SetActive(false);
            m_pveButton.enabled = true;
            return;
        }
        if (SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock(25))
        {
            m_pveMask.SetActive(false);
            m_pveButton.enabled = true;
        }
        else
        {
            m_pveMask.SetActive(true);
            m_pveButton.enabled = false;
        }
    }

    /// <summary>
    /// 进入剧情关卡
    /// </summary>
    void GotoSceneMode()
    {
        // Runs only while ModeGroup[1].LockState is not -1. Touch is shielded, the guide hears the
        // scene-button click, guide 2 is finished and guide 1 started, and only then is the mode
        // set to Adventure and the main UI asked to animate.
        if (SaveManager.Instance.ModeGroup[1].LockState != -1)
        {
            GuideSystem.ShieldTouch();
            vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "SceneButton");
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 2);
            vp_GlobalEvent<int>.Send("GUIDE_START", 1);
            AudioMusicManager.PlayEffectByID("UI_button");
            GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_Adventure);
            vp_GlobalEvent<EN_MODETYPE>.Send(EventName.MAINUI_ANIM, EN_MODETYPE.E_Adventure);
            vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
        }
    }

    /// <summary>
    /// 进入无尽模式
    /// </summary>
    void GotoinfiniteMode()
    {
        // The whole if/else chain below runs only when ModeGroup[2] is not at -1; a missing uid
        // only starts the request, so the player must press again after it completes.
        if (SaveManager.Instance.ModeGroup[2].LockState != -1)
            if (SaveManager.Instance.GetUID() == 0)
            {
                GetUid();
            }
            else
                if (string.IsNullOrEmpty(SaveManager.Instance.GetPlayerNetName()))
                {
                    PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NikeName, true);
                    return;
                }
                else
                {
                    AudioMusicManager.PlayEffectByID("UI_button");
                    vp_GlobalEvent<EN_MODETYPE>.Send(EventName.MAINUI_ANIM, EN_MODETYPE.E_Infinite);
                    vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
                    // Reports the unlocked level of ModeGroup[1] as the endnessPush point.
                    PushManager.Instance.PushPoint("endnessPush", SaveManager.Instance.ModeGroup[1].GetUnlockLevel().ToString());
                }

    }

    /// <summary>
    /// 进入PVP模式
    /// </summary>
    void GotoPVPMode()
    {
        if (SaveManager.Instance.ModeGroup[201].LockState != -1)
        {
            // GlobalData.m_ExitToFrom is set only when the ModeGroup[201] lock check passes.
            GlobalData.m_ExitToFrom = 1;
            AudioMusicManager.PlayEffectByID("UI_button");
            vp_GlobalEvent<EN_MODETYPE>.Send(EventName.MAINUI_ANIM, EN_MODETYPE.E_PvpAsyn);
            vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
        }
        // The guide click is sent even when ModeGroup[201] is locked, so a guide step waiting on
        // PVPButton advances either way.
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "PVPButton");
    }

    /// <summary>
    /// 进入PVE模式
    /// </summary>
    void GotoPveMode()
    {
        // There is no lock-state check here; access rests on UnlockPVE disabling the button, plus
        // the uid and name checks below.
        if (SaveManager.Instance.GetUID() == 0)
        {
            GetUid();
        }
        else if (string.IsNullOrEmpty(SaveManager.Instance.GetPlayerNetName()))
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NikeName, true);
            return;
        }
        else
        {
            AudioMusicManager.PlayEffectByID("UI_button");
            vp_GlobalEvent<EN_MODETYPE>.Send(EventName.MAINUI_ANIM, EN_MODETYPE.E_Pve);
            vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
        }
    }

    /// <summary>
    /// 进入金蛋模式
    /// </summary>
    void ShowGoldenCanvas()
    {
        // Same gate as PVE: no uid starts the request, an empty network name opens the nickname
        // popup, and otherwise E_Golden1 is announced.
        if (SaveManager.Instance.GetUID() == 0)
        {
            GetUid();
        }
        else
        {
            if (string.IsNullOrEmpty(SaveManager.Instance.GetPlayerNetName()))
            {
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NikeName, true);
                return;
            }
            AudioMusicManager.PlayEffectByID("UI_button");
            vp_GlobalEvent<EN_MODETYPE>.Send(EventName.MAINUI_ANIM, EN_MODETYPE.E_Golden1);
            vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
        }
    }

    /// <summary>
    /// 模式进入动画
    /// </summary>
    public void PlayEnterAnimation()
    {
        // A missing or destroyed Animation converts to false, so a panel without the component
        // just skips the clip.
        if (m_anim)
        {
            m_anim.Play("SelectMode");
        }
    }

    /// <summary>
    /// 模式退出动画
    /// </summary>
    public void PlayExitAnimation(TweenCallback action = null)
    {
        if (m_anim)
        {
            m_anim.Play("SelectMode_tui");
        }
    }
    /// <summary>
    /// 获取UID
    /// </summary>
    private void GetUid()
    {
        // Command 100000 is sent with a GetUidReq, and ShowUid receives the raw reply bytes.
        uint commID = 100000u;
        GetUidReq pc = new GetUidReq();
        HttpUtility.Instance.HttpRequest(3, false, true, commID, pc, ShowUid);
    }
    /// <summary>
    /// 获得uid
    /// </summary>
    private void ShowUid(uint cmd, byte[] content)
    {
        GetUidRes gpr = PackCodec.Deserialize<GetUidRes>(content);

        if (gpr != null && gpr.status == 0)
        {
            // Only the uid is stored, and the item grants and statistics upload follow only when
            // the reply decodes with status 0.
            PlayerPrefs.SetInt("UID", gpr.uid);
            NetWorkUtil.Log("" + gpr.uid);
            //UID-->3套随机皮肤
            ItemManager.instance.SetItemNum(404, 3);
            ItemManager.instance.SetItemNum(8012, 2);


            CommitStatistics();
        }
        else
        {
            // A reply that fails to decode is reported as error -2; a non-zero status is reported
            // as itself.
            PopUiManager.GetInstance().ShowNetError((gpr == null) ? -2 : gpr.status);
        }
    }

    private void CommitStatistics()
    {
        // The statistics upload takes RegisterName as its callback, so the nickname check runs
        // only after the upload returns.
        NetUtil.Instance.UploadStatistics(RegisterName);
    }

    private void RegisterName()
    {
        // The popup appears only if no network name is saved yet, which ends the chain of uid,
        // items, statistics and nickname.
        if (string.IsNullOrEmpty(SaveManager.Instance.GetPlayerNetName()))
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NikeName, true);
        }
    }
}
