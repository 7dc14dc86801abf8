/// <summary>配置表 sign_in_total（Resources/sign_in_total.csv）</summary>
public static class sign_in_total
{
    /// <summary>
    /// Looks up the sign_in_total table through ConfigManager.GetCsvData on each call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("sign_in_total"); }
}
