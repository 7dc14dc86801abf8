/*
 * Base class for the activity pages that UIActivityCenter switches between by m_modeID. Awake
 * caches the transform for subclasses, Refresh redraws a page for one activity, and ShowRows is a
 * shared helper that grows and reuses a row list from a hidden template.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 活动页的基类：每种活动类型（m_modeID，对应 UDAct.m_mode）一个页面，子类在 Awake 里找自己的节点。
/// 活动中心（UIActivityCenter）选中活动后调 Refresh。
/// </summary>
public abstract class UIActMode : MonoBehaviour
{
    public int m_modeID;
    protected Transform m_trans;

    public virtual void Awake()
    {
        m_trans = transform;
    }

    public abstract void Refresh(UDAct act);

    /// <summary>
    /// 按模板（存为隐藏的一行）显示 count 行：不够时复制模板放进它的格子，多余的隐藏
    /// </summary>
    public static void ShowRows<T>(List<T> rows, T template, int count, System.Action<T, int> refresh) where T : Component
    {
        // A row is cloned only when i reaches the end of the list, so earlier rows are reused.
        // With 2 rows and count 4, two clones are added; a later count of 1 then hides rows 1 to
        // 3.
        for (int i = 0; i < count; i++)
        {
            if (i == rows.Count)
            {
                // A clone copies the template's hidden state, which is why every used row is
                // activated below.
                GameObject go = Instantiate(template.gameObject);
                // Clones go under the template's own parent so they join the same layout; this
                // method never adds the template itself to rows.
                go.transform.SetParent(template.transform.parent);
                go.transform.localScale = Vector3.one;
                rows.Add(go.GetComponent<T>());
            }
            rows[i].gameObject.SetActive(true);
            refresh(rows[i], i);
        }
        for (int i = count; i < rows.Count; i++)
        {
            rows[i].gameObject.SetActive(false);
        }
    }
}
