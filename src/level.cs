/// <summary>配置表 level（Resources/level.csv）</summary>
public static class level
{
    /// <summary>
    /// Returns the "level" reader from ConfigManager, fetched on every call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("level"); }
}
