/*
 * Runs one-off numbered guides driven by global events. A GUIDE_START event makes its number
 * current unless guides are switched off or that number was finished before. A GUIDE_FINISH event
 * stores the number as finished in PlayerPrefs. The handlers exist only after the first Instance()
 * call, so starts sent earlier are lost. Only one guide is current at a time, and a newer start
 * replaces it.
 */
using UnityEngine;

/// <summary>
/// 界面/关卡内的单次引导：GUIDE_START(编号) 开始一段引导，GUIDE_FINISH(编号) 结束它。
/// 结束过的引导记入存档，不再开始。第一次取 Instance() 时开始监听（GameStart 里初始化）。
/// </summary>
public class GuideManager
{
    public static bool is_guide_debug = false; //调试：不按版本修正引导步骤

    private static GuideManager m_instance;

    private int m_currStartType = -1; //当前进行中的引导编号，-1 为没有

    public static GuideManager Instance()
    {
        if (m_instance == null)
        {
            m_instance = new GuideManager();
            // Registered once, inside the null check, so repeated Instance() calls never add
            // duplicate handlers.
            vp_GlobalEvent<int>.Register("GUIDE_START", m_instance.StartGuide);
            vp_GlobalEvent<int>.Register("GUIDE_FINISH", m_instance.FinishGuide);
        }
        return m_instance;
    }

    private static string FinishKey(int type)
    {
        return "GuideFinish_" + type;
    }

    private void StartGuide(int type)
    {
        if (!FunctionSwitch.m_isGuide || PlayerPrefs.GetInt(FinishKey(type), 0) == 1)
        {
            return;
        }
        m_currStartType = type;
    }

    private void FinishGuide(int type)
    {
        // Saved even when type is not the current guide; e.g. with 5 current, finishing 3 stores 3
        // and leaves 5 running.
        PlayerPrefs.SetInt(FinishKey(type), 1);
        if (m_currStartType == type)
        {
            m_currStartType = -1;
        }
    }

    public int getCurrStartType()
    {
        return m_currStartType;
    }

    /// <summary>
    /// 打印当前引导编号（调试用）。
    /// </summary>
    public void GetCurrentID()
    {
        LogSystem.Logger.Log("current guide: " + m_currStartType);
    }

    /// <summary>
    /// 回到主界面时跳过正在等待的引导（记为完成）。
    /// </summary>
    public void skipGuideNext()
    {
        if (m_currStartType != -1)
        {
            FinishGuide(m_currStartType);
        }
    }

    /// <summary>
    /// 进入战斗时清掉未完成的引导（战斗内引导不存档）。
    /// </summary>
    public void clearSaveStep()
    {
        // Nothing is saved, so the same guide can start again on a later GUIDE_START.
        m_currStartType = -1;
    }
}
