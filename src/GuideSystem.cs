/*
 * Drives the step-by-step tutorial from the guide table, where row m_step-1 describes step m_step.
 * init loads the saved step and subscribes to guide events. Each event whose name matches the
 * current row, and whose argument matches too when the row gives one, advances the step, lifts the
 * touch shield and saves when the row asks. Level code calls ClearLevelData before a level and
 * GuideLevelPass after it, so in-level progress is kept on a pass and rolled back to the saved
 * step otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 新手引导（步骤式）：guide 表按行排列步骤，当前步骤 m_step 从 1 开始。监听 GuideSystemEventName 事件
/// （事件名, 参数），与当前步骤的 EventID/EventIDArg1 一致时进入下一步；save 为 1 的步骤完成后存档。
/// 步骤超出表的行数即引导结束。
/// </summary>
public class GuideSystem
{
    private static GuideSystem m_instance;

    public static bool m_isNoFight = false;          //本关不进入战斗引导
    public static bool m_level1BossIsShow = true;    //第一关盾王逃跑演出还未播放

    private int m_step = 1;
    private bool m_isInit = false;

    public static GuideSystem Instance()
    {
        if (m_instance == null)
        {
            m_instance = new GuideSystem();
        }
        return m_instance;
    }

    private static CSVReader Table()
    {
        return ConfigManager.GetCsvData("guide");
    }

    /// <summary>
    /// 引导 ID 对应的步骤（行号+1），没有该 ID 返回 -1。
    /// </summary>
    public static int getStepByID(int id)
    {
        CSVReader table = Table();
        for (int i = 0; i < table.num(); i++)
        {
            if (table.getInt(i, GuideConst.ID) == id)
            {
                // Step numbers are one-based, so row 0 is step 1.
                return i + 1;
            }
        }
        return -1;
    }

    private static EventSystem s_shieldSystem;       //引导中屏蔽点击时停掉的事件系统

    /// <summary>
    /// 引导中（引导已开始且未完成）屏蔽点击：停掉界面的事件系统，点击到不了按钮，直到 NoShieldTouch（引导进入下一步、
    /// 界面进场完毕），最多一秒（与打开界面时的遮挡一样长）。
    /// </summary>
    public static void ShieldTouch()
    {
        // Skipped before init or outside a guide, so input is not blocked when no guide step is
        // waiting to lift it.
        if (Instance().m_isInit && Instance().isGuideIng() && EventSystem.current != null)
        {
            s_shieldSystem = EventSystem.current;
            s_shieldSystem.enabled = false;
            // Backstop: the event system comes back after one second even if the guide never
            // advances.
            TimerUtil.In(1f, NoShieldTouch);
        }
    }

    public static void NoShieldTouch()
    {
        if (s_shieldSystem != null)
        {
            s_shieldSystem.enabled = true;
            s_shieldSystem = null;
        }
    }

    public void init()
    {
        // Repeated calls return here, which keeps the guide event handler from being registered
        // twice.
        if (m_isInit)
        {
            return;
        }
        m_isInit = true;
        GuideSaveManager.Instance().loadSetp();
        GuideStateManager.Instance().GameStartInit();
        vp_GlobalEvent<string, string>.Register(GuideConst.GuideSystemEventName, OnGuideEvent);
    }

    public int getStep()
    {
        return m_step;
    }

    public void setStep(int step)
    {
        m_step = step;
    }

    public bool isGuideIng()
    {
        // The guide is over once m_step passes the row count; e.g. with 10 rows, step 11 ends it.
        return FunctionSwitch.m_isGuide && m_step >= 1 && m_step <= Table().num();
    }

    /// <summary>
    /// 当前步骤的特殊处理类型（GuideConst.specialType_*），不在引导中为 0。
    /// </summary>
    public int getSpecialType()
    {
        if (!isGuideIng())
        {
            return 0;
        }
        return Table().getInt(m_step - 1, GuideConst.specialType);
    }

    /// <summary>
    /// 当前步骤是否是关卡内（战斗场景）的引导。
    /// </summary>
    public bool isFightScene()
    {
        if (!isGuideIng() || m_isNoFight)
        {
            return false;
        }
        return Table().getInt(m_step - 1, GuideConst.level) > 0;
    }

    /// <summary>
    /// 进关前清理：关卡内的引导从存档的步骤重新开始。
    /// </summary>
    public void ClearLevelData()
    {
        m_isNoFight = false;
        m_level1BossIsShow = true;
        if (m_isInit)
        {
            GuideSaveManager.Instance().loadSetp();
        }
    }

    /// <summary>
    /// 关卡结束：通过则保存关卡内的引导进度，失败则回到存档的步骤。
    /// </summary>
    public void GuideLevelPass(bool isPass)
    {
        if (isPass)
        {
            GuideSaveManager.Instance().saveStep();
        }
        else
        {
            GuideSaveManager.Instance().loadSetp();
        }
    }

    private void OnGuideEvent(string eventId, string arg)
    {
        if (!isGuideIng())
        {
            return;
        }
        CSVReader table = Table();
        int row = m_step - 1;
        if (table.get(row, GuideConst.EventID) != eventId)
        {
            return;
        }
        string needArg = table.get(row, GuideConst.EventIDArg1);
        // An empty or missing argument cell accepts any argument; otherwise the argument must
        // match exactly.
        if (!string.IsNullOrEmpty(needArg) && needArg != CSVReader.MISSING && needArg != arg)
        {
            return;
        }
        m_step++;
        NoShieldTouch();
        // The save flag is read from the step just completed, after m_step has already moved on.
        if (table.getInt(row, GuideConst.saveStep) == 1)
        {
            GuideSaveManager.Instance().saveStep();
        }
    }
}
