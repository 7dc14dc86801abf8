/// <summary>配置表 PVP_base_level（Resources/PVP_base_level.csv）</summary>
public static class PVP_base_level
{
    /// <summary>
    /// Returns ConfigManager's PVP_base_level table each time it is called.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("PVP_base_level"); }
}
