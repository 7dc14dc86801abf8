using UnityEngine;

/// <summary>
/// 失败结局2: 暗杀目标逃到了终点. 记下逃走的目标和原因, 稍后走失败流程(GAMEFAIL_NODEAD -> 失败面板).
/// </summary>
public class EndModeF2
{
    /// <summary>镜头看一会儿逃走的目标再弹失败面板</summary>
    public const float DELAY = 1.5f;

    private static EndModeF2 m_instance;
    public static EndModeF2 Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new EndModeF2();
            }
            return m_instance;
        }
    }

    public EnemyModel m_model;
    public string m_reason = string.Empty;

    public void SetModel(EnemyModel _model, string _reason)
    {
        m_model = _model;
        m_reason = _reason;
        LogSystem.Logger.Log(_reason);
        TimerUtil.In(DELAY, Fail);
    }

    void Fail()
    {
        vp_GlobalEvent.Send(EventName.GAMEFAIL_NODEAD);
    }
}
