/// <summary>配置表 hero（Resources/hero.csv）</summary>
public static class hero
{
    /// <summary>
    /// Returns the "hero" reader from ConfigManager, fetched again on each call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("hero"); }
}
