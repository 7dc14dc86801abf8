/*
 * Caches one CSVReader per table name, so each table is read only once. Entries stay for the whole
 * run and are never removed.
 */
using System.Collections.Generic;

/// <summary>
/// 配置表缓存：每张表只读一次，按表名取用。
/// </summary>
public static class ConfigManager
{
    public static Dictionary<string, CSVReader> CsvCache = new Dictionary<string, CSVReader>();

    public static CSVReader GetCsvData(string fileName)
    {
        CSVReader csv;
        if (!CsvCache.TryGetValue(fileName, out csv))
        {
            csv = new CSVReader(fileName);
            CsvCache.Add(fileName, csv);
        }
        return csv;
    }
}
