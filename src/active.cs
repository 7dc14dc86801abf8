/// <summary>配置表 active（Resources/active.csv）</summary>
public static class active
{
    /// <summary>
    /// Asks ConfigManager for the "active" table on every call; no reference is kept here.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("active"); }
}
