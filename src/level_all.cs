/// <summary>配置表 level_all（Resources/level_all.csv）</summary>
public static class level_all
{
    /// <summary>
    /// Each call asks ConfigManager for "level_all"; no reference is kept here.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("level_all"); }
}
