/*
 * Loads the honorshop table once into per-type lists of HonorGoods and serves them to the shop UI.
 * The first access to Instance runs the constructor, which reads every row in two passes: one to
 * create a list per type, one to fill them. Callers then fetch, reorder, update buy counts on, or
 * search these shared lists. Removals and SortID changes made here persist for every later caller.
 */
using UnityEngine;
using System.Collections.Generic;



/// <summary>
/// One table row copied by GetGoodsConfig, plus two runtime fields: CurBuyNumber, overwritten from
/// server replies, and SortID, the display order key.
/// </summary>
public class HonorGoods
{
    public string ID;
    public int GoodsType;
    public string Name;
    public int GoodsTag;
    public string MaxFire;//满级火力
    public float OriginalPrice;
    public string FrameName;//框的名字
    public string GoodsIcon;
    public string GoodsDes;
    public float Discount;
    public string DataID;
    public int GoodsID;
    public int NoSale;
    public string NoSaleDes;
    public string GoodsTypeDes;

    public uint CurBuyNumber;//当前已购买次数
    public int SortID;//排序标签

}

public class HonorShopManager {

    static HonorShopManager m_instance = null;
    private static readonly object lockHelper = new object();
    /// <summary>
    /// Double-checked locking: the outer test skips the lock once the manager exists, and the inner
    /// test stops two threads that both saw null from each building a manager and reading the table
    /// twice.
    /// </summary>
    public static HonorShopManager Instance {
        get {
            if (m_instance == null)
            {
                
                lock (lockHelper)
                {
                if (m_instance == null)
                {
                    m_instance = new HonorShopManager();
                    }
                }
            }
            return m_instance;
        }
    }


    public Dictionary<int, List<HonorGoods>> GoodsDict;
    

    public HonorShopManager()
    {
        GoodsDict = new Dictionary<int, List<HonorGoods>>();
        GetGoodsConfig();
    }

    void GetGoodsConfig()
    {
        int numbers = honorshop.Instance().num();
        int goodType = 0;
        for (int i = 0; i < numbers; i++)
        {
           int typeOne = honorshop.Instance().getInt(i, "type");
            // A new list opens whenever the type differs from the previous row's, so rows must be
            // grouped by type. A type that reappears later makes Add throw on the repeated key,
            // and rows of type 0 get no list because goodType starts at 0.
            if (typeOne != goodType)
            {
                List<HonorGoods> newList = new List<HonorGoods>();
                goodType = typeOne;
                GoodsDict.Add(typeOne, newList);
            }
        }



        for (int i = 0; i < numbers; i++)
        {
            HonorGoods newData = new HonorGoods();
             newData.ID = honorshop.Instance().get(i, "ID");
             newData.GoodsType = (int)honorshop.Instance().getInt(i,"type");
             newData.Name = honorshop.Instance().get(i, "name");
             newData.GoodsTag = (int)honorshop.Instance().getInt(i,"shop_type");
             newData.MaxFire = honorshop.Instance().get(i, "manjihuoli");
             newData.OriginalPrice = (float)honorshop.Instance().getFloat(i, "price");
             newData.FrameName = honorshop.Instance().get(i, "object_frame");
             newData.GoodsIcon = honorshop.Instance().get(i, "pic");
             newData.GoodsDes = honorshop.Instance().get(i, "describe");
             newData.Discount = (float)honorshop.Instance().getFloat(i, "discount_nub");
             newData.DataID = honorshop.Instance().get(i, "data_ID");
             newData.GoodsID = (int)honorshop.Instance().getInt(i, "goods_ID");
             newData.NoSale = (int)honorshop.Instance().getInt(i, "sell_icon");
             newData.NoSaleDes = honorshop.Instance().get(i, "sell_describe");
             newData.GoodsTypeDes = honorshop.Instance().get(i, "wpn_type_describe");
             // SortID is read after Add, so it is the 1-based position within the type: the third
             // good of type 2 gets 3.
             GoodsDict[newData.GoodsType].Add(newData);
            newData.SortID = GoodsDict[newData.GoodsType].Count;
        }
    }

    /// <summary>
    /// 获取指定类型的礼包列表
    /// </summary>
    public List<HonorGoods> GetGoddsList(int type)
    {
        List<HonorGoods> data = null;

        if (GoodsDict.TryGetValue(type, out data))
        {
            //已购买过成长礼包时  从列表中移除
            for (int i = 0; i < data.Count; i++)
            {
                // Only goods ID 103 is checked. If the save shows it bought, it is removed from
                // the stored list itself, so it stays gone for every later caller, and the loop
                // stops after that one removal.
                if (data[i].GoodsID == 103)
                {
                    SGood sGood = SaveManager.Instance.LoadSGoodById(data[i].GoodsID);
                    if (sGood.m_count > 0)
                    {
                        data.RemoveAt(i);
                        break;
                    }
                }
            }

            return data;
        }

        return null;
    }

    /// <summary>
    /// 排序
    /// </summary>
    public void SortList(int type)
    {
        List<HonorGoods> data = GetGoddsList(type);

        int goodsCount = data.Count;
        
        // Owned goods get SortIDs above goodsCount in the order met, then every SortID drops by t,
        // the owned count. With goods numbered 1 to 4 and the second and fourth owned, these get 5
        // and 6 and t is 2, giving -1, 3, 1, 4, so the order becomes first, third, second, fourth.
        int t = 0;
        for (int i = 0; i < goodsCount; i++)
        {
            bool b = BuyManager.GetInstance().IsHavedByKindId((BuyManager.EN_KindType)data[i].GoodsID);
            if (b)
            {
                t++;
                data[i].SortID = goodsCount + t;
            }
        }
        for (int i = 0; i < goodsCount; i++)
        {
            data[i].SortID -= t;
        }

        data.Sort((left, right) =>
        {
            return left.SortID.CompareTo(right.SortID);
        });
    }

    /// <summary>
    /// 根据协议获取礼包的购买数
    /// </summary>
    public void SetGoodsBuyNum(pvp.QueryPackgeBuyNumRes res)
    {

        // Each good takes the count of the first reply entry with its ID; goods absent from the
        // reply keep their old count.
        foreach (var key in GoodsDict.Keys)
        {

            int listCount = GoodsDict[key].Count;

            List<HonorGoods> dataList = GoodsDict[key];
            for (int i = 0; i < listCount; i++)
            {
                for (int j = 0; j < res.packge_info_list.Count; j++)
                {
                    if (dataList[i].GoodsID == res.packge_info_list[j].packge_ID)
                    {
                        dataList[i].CurBuyNumber = res.packge_info_list[j].cur_buy_num;

                        break;
                    }

                }
            }
        }
    }

    /// <summary>
    /// 通过goodsID获取该礼包数据
    /// </summary>
    public HonorGoods GetDataByGoodsID(BuyManager.EN_KindType id)
    {
        // Linear search over every type in dictionary order; returns the first match, or null when
        // no type holds the ID.
        foreach (var key in GoodsDict.Keys)
        {
            int listCount = GoodsDict[key].Count;

            List<HonorGoods> dataList = GoodsDict[key];
            for (int i = 0; i < listCount; i++)
            {

                if (dataList[i].GoodsID == (int)id)
                {
                    return dataList[i];
                }
            }
        }
        return null;


    }

}
