/*
 * Fills a mode-5 activity panel the same way as mode 8: Awake finds the tips, title, time and
 * description Text children, and Refresh copies the activity fields into them, with dates shown as
 * yyyy-MM-dd.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ActModeFive : UIActMode
{
    Text m_tipText;//提示框
    Text m_titleText;//标题
    Text m_timeText;//时间
    Text m_describeText;//说明
    public override void Awake()
    {
        base.Awake();
        this.m_modeID = 5;
        this.m_tipText = m_trans.Find("TipsText").GetComponent<Text>();
        this.m_titleText = m_trans.Find("TitleText").GetComponent<Text>();
        this.m_timeText = m_trans.Find("TimeText").GetComponent<Text>();
        // Unlike the other texts, the description is looked up under ScrollRect.
        this.m_describeText = m_trans.Find("ScrollRect/DescribeText").GetComponent<Text>();
    }

    public override void Refresh(UDAct act)
    {
        m_tipText.text = act.m_tips;
        m_titleText.text = act.m_title;
        m_timeText.text = string.Format("{0:yyyy-MM-dd} - {1:yyyy-MM-dd}", Convert.ToDateTime(act.m_beginTime), Convert.ToDateTime(act.m_endTime));
        m_describeText.text = act.m_description;
    }
}
