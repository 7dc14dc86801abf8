/// <summary>配置表 DotRecord（Resources/DotRecord.csv）</summary>
public static class DotRecord
{
    /// <summary>
    /// Goes through ConfigManager, so repeated calls return the same cached reader.
    /// </summary>
    public static CSVReader Instance() { return ConfigManager.GetCsvData("DotRecord"); }
}
