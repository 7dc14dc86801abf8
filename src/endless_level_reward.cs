/// <summary>配置表 endless_level_reward（Resources/endless_level_reward.csv）</summary>
public static class endless_level_reward
{
    /// <summary>
    /// Looks up "endless_level_reward" through ConfigManager each time; nothing is cached here.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("endless_level_reward"); }
}
