/// <summary>配置表 tips_enter（Resources/tips_enter.csv）</summary>
public static class tips_enter
{
    /// <summary>
    /// Looks up the tips_enter table through ConfigManager.GetCsvData on each call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("tips_enter"); }
}
