/// <summary>配置表 active_collect_local（Resources/active_collect_local.csv）</summary>
public static class active_collect_local
{
    /// <summary>
    /// Each call looks up "active_collect_local" through ConfigManager; nothing is cached in this
    /// class.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("active_collect_local"); }
}
