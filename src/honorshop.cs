/// <summary>配置表 honorshop（Resources/honorshop.csv）</summary>
public static class honorshop
{
    /// <summary>
    /// Each call asks ConfigManager for the "honorshop" table; no field keeps it.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("honorshop"); }
}
