/// <summary>配置表 pvp_rule（Resources/pvp_rule.csv）</summary>
public static class pvp_rule
{
    /// <summary>
    /// Looks up the pvp_rule table through ConfigManager.GetCsvData on each call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("pvp_rule"); }
}
