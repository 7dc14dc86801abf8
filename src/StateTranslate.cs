/// <summary>配置表 StateTranslate（Resources/StateTranslate.csv）：角色动作状态切换表, 每行 BehaveID/EventID/EndBehaveID/ConditionID</summary>
public static class StateTranslate
{
    /// <summary>
    /// Asks ConfigManager for the StateTranslate table on every call; nothing is cached in this
    /// class.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("StateTranslate"); }
}
