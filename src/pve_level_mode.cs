/// <summary>配置表 pve_level_mode（Resources/pve_level_mode.csv）</summary>
public static class pve_level_mode
{
    /// <summary>
    /// Returns ConfigManager's "pve_level_mode" reader, fetched on every call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("pve_level_mode"); }
}
