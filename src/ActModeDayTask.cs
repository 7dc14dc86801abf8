using System.Collections.Generic;

/// <summary>
/// Event page for the weekday login modes (9: 周五到周日, 10: 周一; set in the view): one UIDayTaskItem row for each task.
/// </summary>
public class ActModeDayTask : UIActMode
{
    List<UIDayTaskItem> m_taskList = new List<UIDayTaskItem>();//已生成的任务

    public override void Refresh(UDAct act)
    {
        ShowRows(m_taskList, m_trans.Find("ScrollRect/Grid/UIDayTaskItem").GetComponent<UIDayTaskItem>(), act.m_mission.m_tasks.Length, (item, i) => item.Refresh(act, i));
    }
}
