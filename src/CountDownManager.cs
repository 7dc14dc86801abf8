/*
 * Runs an on-screen countdown that a global event starts. It shows whole-second digits and
 * optional instruction text, and it can hide the joystick control while it runs. StartPlaying arms
 * the timer and Update ticks it each frame. Over then restores the controls, adjusts the death
 * count through PveManager and broadcasts the end event. A rebirth event ends a running countdown
 * on the next frame, while HidePanel stops it without Over and pauses the game.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class CountDownManager : MonoBehaviour {

    private ObscuredBool  isStr = false;
    private ObscuredFloat m_time = 0;
    /// <summary>
    /// Seconds left before Over runs; it falls smoothly each frame while m_time steps down by whole
    /// seconds to drive the digit.
    /// </summary>
    private ObscuredFloat m_waitTime = 0;
    private ObscuredBool m_isInstructions = false;
    private ObscuredString m_instructions = string.Empty;
    private Text m_DigitaFontsText;
    private Text m_instructionsText;

    static TimerUtil.Callback mo;
    private GameObject m_joyStickControl;
    private ObscuredBool m_isReborn = false;

	void Awake () {
        m_DigitaFontsText   = transform.Find("DigitaFonts").GetComponent<Text>();
        m_instructionsText  = transform.Find("instructions").GetComponent<Text>();
        m_joyStickControl   = transform.parent.Find("joyStickControl").gameObject;
	}

    void OnEnable()
    {
        m_instructionsText.gameObject.SetActive(false);
        m_DigitaFontsText.gameObject.SetActive(false);
        // Registered here and removed in OnDisable, so the panel reacts to these events only while
        // it is active.
        vp_GlobalEvent<float, bool,string>.Register(EventName.COUNTDOWNSTR, StartPlaying);
        vp_GlobalEvent.Register(EventName.PVE_SCENE_RUN_REBORN, SceneRunReborn);
        vp_GlobalEvent.Register(EventName.PVE_HIDE_COUNTDOWN, HidePanel);
    }

    void OnDisable()
    {
        vp_GlobalEvent<float, bool, string>.Unregister(EventName.COUNTDOWNSTR, StartPlaying);
        vp_GlobalEvent.Unregister(EventName.PVE_SCENE_RUN_REBORN, SceneRunReborn);
        vp_GlobalEvent.Unregister(EventName.PVE_HIDE_COUNTDOWN, HidePanel);
    }

    void StartPlaying(float time,bool isInstructions ,string instructions)
    {
        isStr = true;
        m_waitTime    = time;
        m_time        = time;
        m_isInstructions = isInstructions;
        m_instructions = instructions;
        if (isInstructions)
        {
            m_joyStickControl.gameObject.SetActive(false);
        }
        if (instructions != null && instructions.Length > 0)
        {
            m_instructionsText.gameObject.SetActive(true);
            m_instructionsText.text = instructions;
        }
        m_DigitaFontsText.gameObject.SetActive(true);
    }

    void Update()
    {
        if (isStr)
        {
            if (!m_isReborn)
            {
                m_waitTime -= Time.deltaTime;
                // m_time starts equal to the wait, so the full value shows on the first frame. For
                // example, time 3 shows 3 at once, then 2 once the wait drops below 2, then 1, and
                // Over runs once it falls below 0.
                if (m_waitTime < m_time)
                {
                    m_DigitaFontsText.text = m_time.ToString();
                    m_time--;
                }

                if (m_waitTime < 0)
                {
                    Over();
                }
            }
            else
            {
                // A rebirth during the countdown skips the remaining seconds and finishes on this
                // frame.
                Over();
            }
        }
    }

    void Over()
    {
        m_DigitaFontsText.gameObject.SetActive(false);
        m_instructionsText.gameObject.SetActive(false);
        m_joyStickControl.gameObject.SetActive(true);
        isStr           = false;
        m_isReborn           = false;
        // Over clears isStr, so each started countdown adjusts the die count by -1 and sends
        // COUNTDOWNEND once, whether it expired or was cut short by a rebirth.
        PveManager.Instance.CountTotalDieNum(-1);
        vp_GlobalEvent.Send(EventName.COUNTDOWNEND);
    }

    void SceneRunReborn()
    {
        // Only flags a countdown that is running; Update consumes the flag by calling Over, which
        // clears it.
        if (isStr && !m_isReborn)
        {
           m_isReborn = true;
        }

    }

    void HidePanel()
    {
        // Clearing isStr without Over leaves the joystick as it was and sends no end event; the
        // pause follows half a second later.
        isStr = false;
        m_DigitaFontsText.gameObject.SetActive(false);
        m_instructionsText.gameObject.SetActive(false);
        TimerUtil.In(0.5f, () => PauseGameManager.Instance().PauseGame());

    }
}
