/// <summary>配置表 tips_first（Resources/tips_first.csv）</summary>
public static class tips_first
{
    /// <summary>
    /// Looks up the tips_first table through ConfigManager.GetCsvData on each call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("tips_first"); }
}
