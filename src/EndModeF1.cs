/*
 * Logs the reason, then schedules GAMEFAIL_NODEAD through TimerUtil to fire DELAY seconds later.
 * The instance is created on first access and holds no state of its own.
 */
using UnityEngine;

/// <summary>
/// 失败结局1: 人质(或被保护的人)死亡. 记下原因, 稍后走失败流程(GAMEFAIL_NODEAD -> 失败面板).
/// </summary>
public class EndModeF1
{
    /// <summary>镜头看一会儿死者再弹失败面板</summary>
    public const float DELAY = 1.5f;

    private static EndModeF1 m_instance;
    public static EndModeF1 Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new EndModeF1();
            }
            return m_instance;
        }
    }

    public void SetModel(EnemyModel _model, string _reason)
    {
        LogSystem.Logger.Log(_reason);
        TimerUtil.In(DELAY, Fail);
    }

    void Fail()
    {
        vp_GlobalEvent.Send(EventName.GAMEFAIL_NODEAD);
    }
}
