/// <summary>配置表 level_title（Resources/level_title.csv）</summary>
public static class level_title
{
    /// <summary>
    /// Returns the "level_title" reader, looked up through ConfigManager on every call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("level_title"); }
}
