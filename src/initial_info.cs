/// <summary>配置表 initial_info（Resources/initial_info.csv）</summary>
public static class initial_info
{
    /// <summary>
    /// Returns ConfigManager's "initial_info" reader, looked up on every call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("initial_info"); }
}
