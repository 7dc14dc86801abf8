/// <summary>配置表 PVP_energy_promote（Resources/PVP_energy_promote.csv）</summary>
public static class PVP_energy_promote
{
    /// <summary>
    /// Returns ConfigManager's PVP_energy_promote table on every call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("PVP_energy_promote"); }
}
