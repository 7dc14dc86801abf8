/// <summary>配置表 endless_level（Resources/endless_level.csv）</summary>
public static class endless_level
{
    /// <summary>
    /// Returns ConfigManager's reader for "endless_level", looked up again on every call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("endless_level"); }
}
