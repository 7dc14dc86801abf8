/// <summary>配置表 active_mission（Resources/active_mission.csv）</summary>
public static class active_mission
{
    /// <summary>
    /// Returns the reader ConfigManager gives for "active_mission", fetched anew on each call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("active_mission"); }
}
