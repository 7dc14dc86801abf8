/// <summary>配置表 uac（Resources/uac.csv）</summary>
public static class uac
{
    /// <summary>
    /// Looks up the uac table through ConfigManager.GetCsvData on each call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("uac"); }
}
