/// <summary>配置表 online_time_reward（Resources/online_time_reward.csv）</summary>
public static class online_time_reward
{
    /// <summary>
    /// Each call fetches the "online_time_reward" reader from ConfigManager anew.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("online_time_reward"); }
}
