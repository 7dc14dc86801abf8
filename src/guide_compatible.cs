/// <summary>配置表 guide_compatible（Resources/guide_compatible.csv）</summary>
public static class guide_compatible
{
    /// <summary>
    /// Each call looks up "guide_compatible" through ConfigManager; nothing is cached.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("guide_compatible"); }
}
