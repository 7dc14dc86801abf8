/*
 * Keeps item counts in memory, backed by one PlayerPrefs int per item ID, and writes every change
 * straight through. initItems preloads IDs from the items table; other IDs are read from
 * PlayerPrefs when first asked for.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// 道具背包：道具ID → 数量。每种道具的数量存为 PlayerPrefs "ItemNum_&lt;id&gt;"；
/// 启动时按 items 表读入，表外的道具（活动道具等）第一次用到时读入。
/// </summary>
public class ItemManager
{
    public static readonly ItemManager instance = new ItemManager();

    private Dictionary<int, ObscuredInt> m_items = new Dictionary<int, ObscuredInt>();

    private ItemManager()
    {
    }

    private static string Key(int id)
    {
        return "ItemNum_" + id.ToString();
    }

    public void initItems()
    {
        m_items.Clear();
        CSVReader table = items.Instance();
        for (int i = 0; i < table.num(); i++)
        {
            int id = table.getInt(i, "ID");
            // Duplicate IDs in the table keep their first entry.
            if (!m_items.ContainsKey(id))
            {
                m_items.Add(id, PlayerPrefs.GetInt(Key(id), 0));
            }
        }
    }

    public int getItemNumById(int id)
    {
        ObscuredInt num;
        if (!m_items.TryGetValue(id, out num))
        {
            // Unknown IDs default to 0 and are cached after the first read.
            num = PlayerPrefs.GetInt(Key(id), 0);
            m_items.Add(id, num);
        }
        return num;
    }

    public void SetItemNum(int id, ObscuredInt num)
    {
        // 数量不会小于 0
        if (num < 0)
        {
            // Negative results clamp to zero: with 3 held, AddItem(id, -5) sets 0.
            num = 0;
        }
        m_items[id] = num;
        PlayerPrefs.SetInt(Key(id), num);
    }

    public void AddItem(int id, int num)
    {
        SetItemNum(id, getItemNumById(id) + num);
    }

    public void removeItem(int id)
    {
        SetItemNum(id, 0);
    }
}
