/// <summary>配置表 tips（Resources/tips.csv）</summary>
public static class tips
{
    /// <summary>
    /// Looks up the tips table through ConfigManager.GetCsvData on each call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("tips"); }
}
