/*
 * Runs the activity center. Awake finds the close button, the tab template and all pages,
 * including inactive ones, and listens for CHOOSEACTITEM. Refresh builds one tab per open activity
 * through UIActMode.ShowRows, then shows the activity for the remembered mode or else the first
 * one. ShowAct keeps only the pages whose m_modeID matches active and refreshes them. m_isStarted
 * stops OnEnable and early mode choices from refreshing before Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 活动中心（PreLoadUI/ActivityCanvas，主界面 PresentCenter 打开）：左边每个开启的活动一个页签，
/// 右边显示选中活动类型（UDAct.m_mode）的页面；主界面用 CHOOSEACTITEM 指定先显示哪种活动。
/// </summary>
public class UIActivityCenter : MonoBehaviour
{
    private Button m_closeButton;
    private Button m_tabItem;                       // 页签模板
    private List<Button> m_tabList = new List<Button>();
    private UIActMode[] m_pages;                    // 每种活动类型一页
    private int m_curMode;                          // 显示中的活动类型，没有时显示第一个活动
    private bool m_isStarted;

    void Awake()
    {
        m_closeButton = transform.Find("CloseButton").GetComponent<Button>();
        m_tabItem = transform.Find("ActList/Grid/ActTab").GetComponent<Button>();
        m_pages = GetComponentsInChildren<UIActMode>(true);
        m_closeButton.onClick.AddListener(Close);
        // Registered in Awake and removed in OnDestroy, so a mode choice still reaches this object
        // while it is hidden.
        vp_GlobalEvent<int>.Register(EventName.CHOOSEACTITEM, ChooseAct);
    }

    void OnDestroy()
    {
        m_closeButton.onClick.RemoveAllListeners();
        vp_GlobalEvent<int>.Unregister(EventName.CHOOSEACTITEM, ChooseAct);
    }

    // 各页在自己的 Awake 里取节点和类型，所以第一次刷新放在 Start
    void Start()
    {
        m_isStarted = true;
        Refresh();
    }

    // 再次打开时主界面已重新读取了活动任务（MainUIPopGift.OnEnable）
    void OnEnable()
    {
        if (m_isStarted)
        {
            Refresh();
        }
    }

    void ChooseAct(int mode)
    {
        // Stored even before Start, so the first Refresh opens this mode.
        m_curMode = mode;
        if (m_isStarted)
        {
            Refresh();
        }
    }

    void Refresh()
    {
        List<UDAct> acts = UDActMgr.Instance.m_openActList;
        UIActMode.ShowRows(m_tabList, m_tabItem, acts.Count, (tab, i) =>
        {
            // act is fetched per tab inside the callback, so each click handler keeps its own
            // activity.
            UDAct act = acts[i];
            tab.transform.Find("Text").GetComponent<Text>().text = act.m_name;
            // Tabs are reused on every refresh, so old handlers are removed first; otherwise one
            // click would open several activities.
            tab.onClick.RemoveAllListeners();
            tab.onClick.AddListener(delegate
            {
                AudioMusicManager.PlayEffectByID("UI_button");
                ShowAct(act);
            });
        });
        // Falls back to the first open activity when GetActByMode finds nothing for m_curMode.
        // With no open activities, the pages are left as they are.
        UDAct cur = UDActMgr.GetActByMode(m_curMode);
        if (cur == null && acts.Count > 0)
        {
            cur = acts[0];
        }
        if (cur != null)
        {
            ShowAct(cur);
        }
    }

    void ShowAct(UDAct act)
    {
        // Remembered so that reopening the center shows the same activity type.
        m_curMode = act.m_mode;
        for (int i = 0; i < m_pages.Length; i++)
        {
            // Every page is switched, so only the matching pages stay active, and a page is
            // activated before its Refresh is called.
            m_pages[i].gameObject.SetActive(m_pages[i].m_modeID == act.m_mode);
            if (m_pages[i].m_modeID == act.m_mode)
            {
                m_pages[i].Refresh(act);
            }
        }
    }

    void Close()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        // Only hides the canvas; the next OnEnable rebuilds the tabs and the page.
        gameObject.SetActive(false);
    }
}
