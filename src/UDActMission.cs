/*
 * Task progress for one activity. UIOneTaskItem reads all three arrays with one task index, so
 * that index must be valid in each array. The arrays start empty, not null.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 一个活动的任务进度：任务配置、各任务计数与状态（UDTask）、当前章节及其解锁时间。
/// </summary>
public class UDActMission
{
    public ST_ACTTASK[] m_tasks = new ST_ACTTASK[0];
    public ObscuredInt[] m_taskCount = new ObscuredInt[0];
    public ObscuredInt[] TasksStates = new ObscuredInt[0];
    public ObscuredInt m_chapterIndex = 1;
    public DateTime m_chapterTime = DateTime.Now;
}
