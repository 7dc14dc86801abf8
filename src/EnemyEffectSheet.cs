/*
 * Builds the id-to-path dictionary from the cached CSV the first time it is accessed and reuses it
 * afterwards. If an ID repeats, the later row's path wins, because the indexer overwrites the
 * earlier one.
 */
using System.Collections.Generic;

/// <summary>
/// 敌人特效表(Resources/EnemyEffectSheet.csv): 特效 id -> 预制体路径. 表里没有的 id 不播特效.
/// </summary>
public static class EnemyEffectSheet
{
    private static Dictionary<string, string> m_sheet;

    public static Dictionary<string, string> EffectSheet
    {
        get
        {
            if (m_sheet == null)
            {
                m_sheet = new Dictionary<string, string>();
                CSVReader csv = ConfigManager.GetCsvData("EnemyEffectSheet");
                for (int i = 0; i < csv.num(); i++)
                {
                    m_sheet[csv.get(i, "ID")] = csv.get(i, "path");
                }
            }
            return m_sheet;
        }
    }
}
