/*
 * Reuses EndModeF1's logging and delayed failure. The hiding Instance keeps its own field, so it
 * returns an EndModeF2 that is a different object from EndModeF1.Instance.
 */
using UnityEngine;

/// <summary>
/// 失败结局2: 暗杀目标逃到了终点. 记下原因, 稍后走与结局1相同的失败流程(GAMEFAIL_NODEAD -> 失败面板).
/// </summary>
public class EndModeF2 : EndModeF1
{
    private static EndModeF2 m_instance2;
    public static new EndModeF2 Instance
    {
        get
        {
            if (m_instance2 == null)
            {
                m_instance2 = new EndModeF2();
            }
            return m_instance2;
        }
    }
}
