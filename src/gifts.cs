/// <summary>配置表 gifts（Resources/gifts.csv）</summary>
public static class gifts
{
    /// <summary>
    /// Looks up "gifts" through ConfigManager each time; this class stores nothing.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("gifts"); }
}
