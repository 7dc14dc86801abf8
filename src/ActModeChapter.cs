using System.Collections.Generic;

/// <summary>
/// Event page for the chapter mode (限时章节, mode 1 set in the view): one chapter card (UIChapterItem) for each two tasks.
/// </summary>
public class ActModeChapter : UIActMode
{
    List<UIChapterItem> m_chapterList = new List<UIChapterItem>();//已生成的章节

    public override void Refresh(UDAct act)
    {
        ShowRows(m_chapterList, m_trans.Find("ScrollRect/Grid/UIChapterItem").GetComponent<UIChapterItem>(), act.m_mission.m_tasks.Length / 2, (item, i) => item.Refresh(act, i));
    }
}
