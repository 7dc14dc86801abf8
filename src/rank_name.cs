/// <summary>配置表 rank_name（Resources/rank_name.csv）</summary>
public static class rank_name
{
    /// <summary>
    /// Looks up the rank_name table through ConfigManager.GetCsvData on each call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("rank_name"); }
}
