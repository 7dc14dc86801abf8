/// <summary>配置表 tips_pvp（Resources/tips_pvp.csv）</summary>
public static class tips_pvp
{
    /// <summary>
    /// Looks up the tips_pvp table through ConfigManager.GetCsvData on each call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("tips_pvp"); }
}
