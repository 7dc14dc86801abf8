/// <summary>配置表 hero_up（Resources/hero_up.csv）</summary>
public static class hero_up
{
    /// <summary>
    /// Looks up "hero_up" through ConfigManager every time it is called.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("hero_up"); }
}
