/// <summary>配置表 goods（Resources/goods.csv）</summary>
public static class goods
{
    /// <summary>
    /// Returns ConfigManager's reader for "goods", looked up on every call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("goods"); }
}
