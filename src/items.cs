/// <summary>配置表 items（Resources/items.csv）</summary>
public static class items
{
    /// <summary>
    /// Each call looks up the "items" table through ConfigManager anew.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("items"); }
}
