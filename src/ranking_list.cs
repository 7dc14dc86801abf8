/// <summary>配置表 ranking_list（Resources/ranking_list.csv）</summary>
public static class ranking_list
{
    /// <summary>
    /// Looks up the ranking_list table through ConfigManager.GetCsvData on each call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("ranking_list"); }
}
