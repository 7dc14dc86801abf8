/*
 * Creates countdown objects and tracks them in a list. It removes them one at a time through
 * Close, which CountDownView also calls when its time runs out, or all at once through CloseAll.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// 倒计时管理：创建倒计时视图，关卡结束时全部关闭（不触发超时）。
/// </summary>
public class CountDownCtrl : SingletonCS<CountDownCtrl>
{
    private readonly List<CountDownView> m_views = new List<CountDownView>();

    public CountDownView Create(ObscuredFloat time, Vector3 position, string name)
    {
        GameObject go = new GameObject("CountDown_" + name);
        go.transform.position = position;
        CountDownView view = go.AddComponent<CountDownView>();
        view.m_time = time;
        m_views.Add(view);
        return view;
    }

    public void Close(CountDownView view)
    {
        m_views.Remove(view);
        if (view != null)
        {
            Object.Destroy(view.gameObject);
        }
    }

    public void CloseAll()
    {
        for (int i = 0; i < m_views.Count; i++)
        {
            if (m_views[i] != null)
            {
                // Destroy only takes effect at the end of the frame. Clearing the callback first
                // stops a view that still updates this frame from firing its timeout.
                m_views[i].m_onTimeover = null;
                Object.Destroy(m_views[i].gameObject);
            }
        }
        m_views.Clear();
    }
}
