/// <summary>配置表 sign_in（Resources/sign_in.csv）：月签到每一天（ID 从 1 起）的奖励，vip 为 -1 时不是会员奖励</summary>
public static class sign_in
{
    public static CSVReader Instance() { return ConfigManager.GetCsvData("sign_in"); }
}
