/*
 * Records which battle buttons the guide has unlocked, writing a PlayerPrefs flag per name when
 * GuideButtonUnblock arrives. init must have run before such events, or they are not caught.
 */
using UnityEngine;

/// <summary>
/// 战斗按钮解锁：引导中战斗道具按钮先锁住，收到 GuideButtonUnblock(按钮名) 后解锁并存档；
/// 引导结束或关闭引导后全部显示。
/// </summary>
public class ButtonUnblock
{
    private static ButtonUnblock m_instance;
    private bool m_isInit = false;

    public static ButtonUnblock Instance()
    {
        if (m_instance == null)
        {
            m_instance = new ButtonUnblock();
        }
        return m_instance;
    }

    public void init()
    {
        // This guard keeps repeated init calls from registering Unblock twice.
        if (m_isInit)
        {
            return;
        }
        m_isInit = true;
        vp_GlobalEvent<string>.Register(GuideConst.GuideButtonUnblock, Unblock);
    }

    private void Unblock(string name)
    {
        PlayerPrefs.SetInt("ButtonUnblock_" + name, 1);
    }

    public bool GetIsShow(string name)
    {
        // Example: while the guide is running, a name with no saved flag reads 0 and stays hidden.
        if (!FunctionSwitch.m_isGuide || !GuideSystem.Instance().isGuideIng())
        {
            return true;
        }
        return PlayerPrefs.GetInt("ButtonUnblock_" + name, 0) == 1;
    }
}
