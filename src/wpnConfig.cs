/// <summary>配置表 wpnConfig（Resources/wpnConfig.csv）</summary>
public static class wpnConfig
{
    /// <summary>
    /// Looks up the wpnConfig table through ConfigManager.GetCsvData on each call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("wpnConfig"); }
}
