/// <summary>配置表 mode（Resources/mode.csv）</summary>
public static class mode
{
    /// <summary>
    /// Looks up "mode" through ConfigManager each time; nothing is cached.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("mode"); }
}
