/*
 * Keeps the local collect activity state in step with the server. When a new activity or collect
 * item ID arrives, it zeroes the held collect items and resets the per-level exchanged flags, and
 * it stores the drop IDs as a comma-joined string that InDropIDRange checks against.
 */
using UnityEngine;
using pvp;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
public class CollectionManager
{
    private static readonly object lockHelper = new object();

    private static CollectionManager m_instance;
    /// <summary>
    /// A lazy singleton with double-checked locking, so only one instance is created even if the
    /// first accesses race.
    /// </summary>
    public static CollectionManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                lock (lockHelper)
                {
                    if (m_instance == null)
                    {
                        m_instance = new CollectionManager();
                    }
                }
            }
            return m_instance;
        }
    }

    pvp.CollectActiveInfo m_collectActivityInfo;
    public pvp.CollectActiveInfo CollectActivityInfo
    {
        get
        {
            return m_collectActivityInfo;
        }
        set
        {
            m_collectActivityInfo = value;
        }
    }



    /// <summary>
    /// Order matters here: the zeroing in SetCollectDropItemZero uses the range list saved by the
    /// previous call, because DropIDRangeJudge stores the new range only at the end.
    /// </summary>
    public void NewActJudge(pvp.GetActiveInfoRes res)
    {
        if (SaveManager.Instance.GetCollectActID() != res.newest_active_id)
        {
            SaveManager.Instance.SaveCollectActID(res.newest_active_id);
            SetCollectDropItemZero(res.collect_info.collect_goods_id);


            // Levels 1 to 5 match the five reward slots; their CollectReward keys go back to 0, so
            // none shows as exchanged.
            for (int i = 1; i <= 5; i++)
            {
                PlayerPrefs.SetInt("CollectReward" + i, 0);
            }
        }
        if (SaveManager.Instance.GetCollectDropID() != res.collect_info.collect_goods_id)
        {
            SetCollectDropItemZero(res.collect_info.collect_goods_id);
        }

        DropIDRangeJudge(res.collect_info.all_goods_id);
    }

    /// <summary>
    /// Zeroes the count of the previously stored drop ID before saving the new one, then zeroes
    /// each ID in the saved range list, or the new ID when that list is empty.
    /// </summary>
    public void SetCollectDropItemZero(int _id)
    {
        ItemManager.instance.SetItemNum(
            SaveManager.Instance.GetCollectDropID(),
            0);

        SaveManager.Instance.SaveCollectDropID(_id);

        List<int> rangeList = SaveManager.Instance.GetCollectDropIDRangeList();


        if (rangeList.Count == 0)
        {
            ItemManager.instance.SetItemNum(
                SaveManager.Instance.GetCollectDropID(),
                0);
        }
        else
        {
            foreach (var v in rangeList)
            {
                ItemManager.instance.SetItemNum(
                    v,
                    0);
            }
        }
    }
    public void DropIDRangeJudge(List<int> _range)
    {
        string _str = string.Empty;
        foreach (var v in _range)
        {
            // Every ID is followed by a comma, so [3, 7] becomes "3,7,"; the string is saved only
            // when it differs from the stored one.
            _str += v + ",";
        }

        if (SaveManager.Instance.GetCollectDropIDRange() != _str)//不一样就记档
        {
            SaveManager.Instance.SaveCollectDropIDRange(_str);//遍历的数据填充
        }
    }

    /// <summary>
    /// A linear search of the saved range; an empty range gives false.
    /// </summary>
    public bool InDropIDRange(int _dropID)
    {
        List<int> rangeList = SaveManager.Instance.GetCollectDropIDRangeList();
        if (rangeList.Count == 0)
        {
            return false;
        }
        else
        {
            foreach (var v in rangeList)
            {
                if (_dropID == v)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
