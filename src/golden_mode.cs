/// <summary>配置表 golden_mode（Resources/golden_mode.csv）</summary>
public static class golden_mode
{
    /// <summary>
    /// Each call fetches the "golden_mode" reader from ConfigManager anew.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("golden_mode"); }
}
