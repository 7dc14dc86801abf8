/*
 * State codes compared with UDActMission.TasksStates. GOT_STATE is a plain int while the others
 * are ObscuredInt, and comparisons still work by converting to int.
 */
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 活动任务状态（UDActMission.TasksStates 的取值，存档里存的也是这些数）。
/// </summary>
public static class UDTask
{
    public static ObscuredInt CANGET_STATE = 0;     //未开启（前面章节未完成）
    public static ObscuredInt CANGIVING_STATE = 1;  //进行中
    public static ObscuredInt COMPLETE_STATE = 2;   //已完成，可领取
    public static int GOT_STATE = 3;                //已领取
}
