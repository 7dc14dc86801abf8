/// <summary>配置表 boss_skill（Resources/boss_skill.csv）</summary>
public static class boss_skill
{
    /// <summary>
    /// Looks up "boss_skill" through ConfigManager each time it is called.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("boss_skill"); }
}
