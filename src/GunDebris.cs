/// <summary>配置表 GunDebris（Resources/GunDebris.csv）：武器碎片的名称、星级、图标、出售单价（荣誉）与合成出的武器</summary>
public static class GunDebris
{
    /// <summary>
    /// Returns ConfigManager's reader for the GunDebris table on each call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("GunDebris"); }
}
