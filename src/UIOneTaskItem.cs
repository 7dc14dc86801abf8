/*
 * Fills one task row from the activity's mission arrays at the given index.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 活动页里的一条任务：名称、描述、进度和状态。
/// </summary>
public class UIOneTaskItem : MonoBehaviour
{
    public void Refresh(UDAct act, int index)
    {
        ST_ACTTASK task = act.m_mission.m_tasks[index];
        // The ObscuredInt entries are read into plain ints before they are compared and formatted.
        int count = act.m_mission.m_taskCount[index];
        int state = act.m_mission.TasksStates[index];
        transform.Find("Name").GetComponent<Text>().text = task.m_Name;
        transform.Find("Desc").GetComponent<Text>().text = task.m_Desciption;
        // Progress is capped at the target, so a count of 7 against a target of 5 shows 5/5.
        transform.Find("Progress").GetComponent<Text>().text = string.Format("{0}/{1}", Mathf.Min(count, task.m_cdtCount), task.m_cdtCount);
        // The completion marker shows for both finished and claimed tasks.
        transform.Find("Complete").gameObject.SetActive(state == UDTask.COMPLETE_STATE || state == UDTask.GOT_STATE);
    }
}
