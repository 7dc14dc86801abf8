/*
 * Sends the shared back button's click to whichever menu should handle it, using a state that
 * other UI sets through the global CHANGEBUTTONTOBACK event.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主界面共用的返回按钮（MainFunc、SelectModeUI 等用 CHANGEBUTTONTOBACK 切换它的状态）：
/// 0 为“返回”，点击向当前界面发 MAINMENUBACK；1 为主界面状态，点击向主界面发 MAINMENUBACKFROMMAIN
/// （主界面按自己的状态收起子界面或打开设置）。
/// </summary>
public class BackButton : MonoBehaviour
{
    /// <summary>
    /// Starts at 1, so until a state event arrives, clicks go to the main menu.
    /// </summary>
    private int m_state = 1;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClickBack);
        vp_GlobalEvent<int>.Register(EventName.CHANGEBUTTONTOBACK, ChangeButton);
    }

    void OnDestroy()
    {
        // Matches the Awake registration, so a destroyed button is no longer called back.
        vp_GlobalEvent<int>.Unregister(EventName.CHANGEBUTTONTOBACK, ChangeButton);
    }

    private void ChangeButton(int state)
    {
        m_state = state;
    }

    private void OnClickBack()
    {
        if (m_state == 0)
        {
            // Targets whatever MainFunc.m_currentMenu holds at click time.
            vp_TargetEvent.Send(MainFunc.m_currentMenu.transform, EventName.MAINMENUBACK);
        }
        else
        {
            vp_TargetEvent.Send(MainFunc.m_mainMenu.transform, EventName.MAINMENUBACKFROMMAIN);
        }
    }
}
