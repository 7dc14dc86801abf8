/// <summary>配置表 enemy（Resources/enemy.csv）</summary>
public static class enemy
{
    /// <summary>
    /// Each call asks ConfigManager for the "enemy" table; no reference is kept.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("enemy"); }
}
