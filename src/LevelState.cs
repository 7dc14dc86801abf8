/// <summary>
/// 关卡打点状态, 数值即 DataReportManager.levelRecord 的 failReason: 5 为通关.
/// </summary>
public enum LevelState
{
    PASS = 5,
}
