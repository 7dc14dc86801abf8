/// <summary>
/// 成功结局: 最后一个敌人(或暗杀模式下最后一个目标, 共 TotalCount 个)被消灭. 记下它, 稍后弹出成功面板(POPSUCESSBOARD).
/// </summary>
public class EndModeS1
{
    /// <summary>慢镜头播完再弹成功面板</summary>
    public const float DELAY = 1.5f;

    private static EndModeS1 m_instance;
    public static EndModeS1 Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new EndModeS1();
            }
            return m_instance;
        }
    }

    /// <summary>暗杀模式本关的目标总数</summary>
    public int TotalCount;
    public EnemyModel m_model;

    public void SetModel(EnemyModel _model)
    {
        m_model = _model;
        TimerUtil.In(DELAY, Success);
    }

    void Success()
    {
        vp_GlobalEvent.Send(EventName.POPSUCESSBOARD);
    }
}
