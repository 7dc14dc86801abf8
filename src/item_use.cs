/// <summary>配置表 item_use（Resources/item_use.csv）</summary>
public static class item_use
{
    /// <summary>
    /// Fetches "item_use" from ConfigManager each time; this class caches nothing.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("item_use"); }
}
