/// <summary>配置表 PVP_points（Resources/PVP_points.csv）</summary>
public static class PVP_points
{
    /// <summary>
    /// Returns the PVP_points table from ConfigManager on each call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("PVP_points"); }
}
