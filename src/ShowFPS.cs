/*
 * Measures frame rate only in debug mode. Update counts frames, and once more than
 * f_UpdateInterval real seconds have passed it stores frames divided by elapsed time, so 30 frames
 * over 0.5 s gives 60. A scheduled callback writes the latest value to the Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowFPS : MonoBehaviour {

    public float f_UpdateInterval = 0.5F;
    
    private float f_LastInterval;
    private int i_Frames = 0;
    private float f_Fps;

    Text text;

	void Start () {
        f_LastInterval = Time.realtimeSinceStartup;
        i_Frames = 0;
        text = GetComponent<Text>();
        TimerUtil.InSchedule(0.1f, () =>
        {
            ShowFps();
        }, 1.0f);
	}

    void ShowFps()
    {
        if (FunctionSwitch.m_isDebug)
        {
            text.text = f_Fps.ToString();
        }
    }
	
	void Update () {
        if (FunctionSwitch.m_isDebug)
        {
            ++i_Frames;
            // realtimeSinceStartup ignores timeScale, so the measurement continues while the game
            // is paused.
            if (Time.realtimeSinceStartup > f_LastInterval + f_UpdateInterval)
            {
                f_Fps = i_Frames / (Time.realtimeSinceStartup - f_LastInterval);
                i_Frames = 0;
                f_LastInterval = Time.realtimeSinceStartup;
            }
        }
	}
}
