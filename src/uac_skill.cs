/// <summary>配置表 uac_skill（Resources/uac_skill.csv）</summary>
public static class uac_skill
{
    /// <summary>
    /// Looks up the uac_skill table through ConfigManager.GetCsvData on each call.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("uac_skill"); }
}
