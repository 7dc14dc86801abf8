/// <summary>配置表 SkillConfig（Resources/SkillConfig.csv）</summary>
public static class SkillConfig
{
    /// <summary>
    /// Fetches the table from ConfigManager on every call instead of holding its own reference.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("SkillConfig"); }
}
