/// <summary>配置表 announcement（Resources/announcement.csv）</summary>
public static class announcement
{
    /// <summary>
    /// Each call fetches the "announcement" reader from ConfigManager; no field holds it.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("announcement"); }
}
