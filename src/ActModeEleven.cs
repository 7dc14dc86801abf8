/*
 * Shows a mode-11 activity as a date range plus a scrolling list of task rows. Awake finds the row
 * template and calls Create, which clones one row per config entry for this mode ID. Refresh then
 * writes the dates and passes each row the activity together with its list index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ActModeEleven : UIActMode
{
    Text m_timeText;//时间
    Transform m_grid;//成就列表  
    UIOneTaskItem m_item;//“活动”单条
    List<UIOneTaskItem> m_taskList;//当前活动以生成的活动
    public override void Awake()
    {
        base.Awake();
        // This must be set before Create runs, because Create looks up the config by m_modeID.
        this.m_modeID = 11;
        m_timeText = m_trans.Find("TimeText").GetComponent<Text>();
        m_grid = m_trans.Find("ScrollRect/Grid");
        m_item = m_trans.Find("ScrollRect/Grid/UIOneTaskItem").GetComponent<UIOneTaskItem>();

        Create();
    }

    /// <summary>
    /// 生成活动
    /// </summary>
    public void Create()
    {
        ST_ACTTASK[] config = UDActMgr.Instance.GetConfig(m_modeID);
        m_taskList = new List<UIOneTaskItem>();
        for (int i = 0; i < config.Length; i++)
        {
            CreateTaskItem();//调用生成单条活动
        }
    }

    /// <summary>
    /// 生成单条活动
    /// </summary>
    private void CreateTaskItem()
    {
        // The clone is parented under m_grid, and its local position and scale are reset so it
        // lays out like the template; only clones go into m_taskList, so Refresh indexes match
        // config order.
        GameObject go = Instantiate(m_item.gameObject) as GameObject;
        go.transform.SetParent(m_grid);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.SetActive(true);
        UIOneTaskItem ee = go.GetComponent<UIOneTaskItem>();
        m_taskList.Add(ee);
    }

    public override void Refresh(UDAct act)
    {
        m_timeText.text = string.Format("{0:yyyy-MM-dd} - {1:yyyy-MM-dd}", Convert.ToDateTime(act.m_beginTime), Convert.ToDateTime(act.m_endTime));
        for (int i = 0; i < m_taskList.Count; i++)
        {
            m_taskList[i].Refresh(act, i);
        }
    }
}
