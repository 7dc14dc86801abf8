/// <summary>配置表 growUp（Resources/growUp.csv）</summary>
public static class growUp
{
    /// <summary>
    /// Asks ConfigManager for "growUp" each time; no reference is held here.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("growUp"); }
}
