/*
 * Rebuilds the honor goods list each time the page is enabled. For each goods type it sorts that
 * type's list, then fills rows in order across all types. The prefab is cloned under
 * goodsScoll/content only when more rows are needed, and rows left over from a longer earlier list
 * are hidden.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 荣誉商店页（商店的荣誉页签、主界面/基地/PVP 打开的 PreLoadUI/UIHonorShop）：每次打开按类型（1 武器、2 消耗品）
/// 排序荣誉商品（已拥有的排后），每个商品一行 UIHonorGoods，行由模板 m_goodsPrefab 复制到 goodsScoll/content 下。
/// 购买次数在打开前由 HonorShopManager.SetGoodsBuyNum 写好。
/// </summary>
public class UIHonorShop : MonoBehaviour
{
    public GameObject m_goodsPrefab;

    Transform m_content;
    List<UIHonorGoods> m_rows = new List<UIHonorGoods>();

    void Awake()
    {
        m_content = transform.Find("goodsScoll/content");
    }

    void OnEnable()
    {
        Refresh();
    }

    /// <summary>行按需复制，多出的行隐藏</summary>
    void Refresh()
    {
        int count = 0;
        foreach (int type in HonorShopManager.Instance.GoodsDict.Keys)
        {
            // Sorted right before reading, so each refresh reflects current ownership.
            HonorShopManager.Instance.SortList(type);
            foreach (HonorGoods goods in HonorShopManager.Instance.GetGoddsList(type))
            {
                // count runs across all types, so rows are reused as one continuous sequence: 3
                // weapons and 2 consumables use rows 0 to 4.
                if (count == m_rows.Count)
                {
                    GameObject go = Instantiate(m_goodsPrefab);
                    go.transform.SetParent(m_content);
                    // Reset after parenting, so the clone starts at the content origin with unit
                    // scale whatever the prefab held.
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    m_rows.Add(go.GetComponent<UIHonorGoods>());
                }
                m_rows[count].gameObject.SetActive(true);
                m_rows[count].Refesh(goods);
                count++;
            }
        }
        for (int i = count; i < m_rows.Count; i++)
        {
            m_rows[i].gameObject.SetActive(false);
        }
    }
}
