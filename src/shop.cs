/// <summary>配置表 shop（Resources/shop.csv）</summary>
public static class shop
{
    /// <summary>
    /// Looks up the shop table through ConfigManager.GetCsvData on each call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("shop"); }
}
