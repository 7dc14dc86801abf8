/// <summary>配置表 WealthActivity（Resources/WealthActivity.csv）：财富基金每一档（id 从 1 起）的参与条件与钻石范围</summary>
public static class WealthActivity
{
    /// <summary>
    /// Asks ConfigManager for the WealthActivity table on every call; nothing is cached here.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("WealthActivity"); }
}
