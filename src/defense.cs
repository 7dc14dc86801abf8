/// <summary>配置表 defense（Resources/defense.csv）</summary>
public static class defense
{
    /// <summary>
    /// Each call fetches the "defense" reader from ConfigManager; no reference is stored.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("defense"); }
}
