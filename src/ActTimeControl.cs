/*
 * Holds a switch, a start and end time, and a rule text for one activity's time window.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ActTimeControl
{
    public ObscuredBool m_isOpen = false;
    public System.DateTime m_startTime = new System.DateTime();
    public System.DateTime m_endTime = new System.DateTime();
    public string m_rule = string.Empty;
}
