/// <summary>配置表 enemyAI（Resources/enemyAI.csv）</summary>
public static class enemyAI
{
    /// <summary>
    /// Returns the "enemyAI" reader, fetched from ConfigManager on every call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("enemyAI"); }
}
