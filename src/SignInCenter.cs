/*
 * Runs the daily sign-in flow around the board that AttendanceManager opens. On the first enable
 * it finds the board, wires its buttons and builds one cell per sign_in row. Signing in asks the
 * server for the time, then SignInManager decides whether today is already signed. If not, the
 * next day's reward is granted, the date, monthly count and streak are stored, and the board,
 * cells and main-screen badge are refreshed. The manager's static fields and SaveManager hold the
 * shared state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 签到中心（PreLoadUI/SignInCenter，主界面签到按钮、首次登录和王者跑酷打开）：用 AttendanceManager 打开签到板
/// （items/attendace/attendanceSystem），sign_in 表每天一格。签到按服务器日期每天一次：发当天的奖励，记下签到日期、
/// 本月和累计的天数，累计签到板（AttendanceAdd）加一天，主界面的签到气泡消失。关闭后隐藏，再次显示时重新打开签到板。
/// </summary>
public class SignInCenter : MonoBehaviour
{
    private AttendanceManager m_manager;
    private GameObject m_board;                     // 签到板
    private AttendanceAdd m_attendanceAdd;          // 累计签到
    private List<AttendanceItem> m_items = new List<AttendanceItem>();

    void Awake()
    {
        m_manager = GetComponent<AttendanceManager>();
    }

    void OnEnable()
    {
        // OpenAttendance runs on every enable, while the lookup and button wiring below run only
        // once, because m_board is kept afterwards.
        m_manager.OpenAttendance();
        if (m_board == null)
        {
            // OpenAttendance 把签到板命名为 attendanceSystem
            m_board = GameObject.Find("attendanceSystem");
            m_attendanceAdd = m_board.GetComponentInChildren<AttendanceAdd>();
            m_board.transform.Find("panel/signButton").GetComponent<Button>().onClick.AddListener(SignIn);
            m_board.transform.Find("panel/closeButton").GetComponent<Button>().onClick.AddListener(Close);
            CreateItems();
        }
    }

    // 每天一格，格子名 item_天数（AttendanceItem 从名字取天数）
    void CreateItems()
    {
        GameObject template = m_board.transform.Find("panel/monthPanel/grid/item").gameObject;
        // The row count is read on every loop check, and day numbers start at 1 to match the
        // table's string ids.
        for (int day = 1; day <= sign_in.Instance().num(); day++)
        {
            GameObject go = Instantiate(template);
            go.name = "item_" + day;
            go.transform.SetParent(template.transform.parent);
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            m_items.Add(go.GetComponent<AttendanceItem>());
        }
        RefreshItems();
    }

    // 本月已签的天数之后的格子去掉已签标记
    void RefreshItems()
    {
        for (int i = 0; i < m_items.Count; i++)
        {
            // Cell i shows the row whose id is i+1, so the first cell reads row "1".
            string id = (i + 1).ToString();
            m_items[i].CreateItemStatus(sign_in.Instance().getIntById(id, "items_ID"), sign_in.Instance().getIntById(id, "items_type"),
                sign_in.Instance().getIntById(id, "items_nub"), sign_in.Instance().getIntById(id, "vip"));
        }
    }

    private void SignIn()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        HttpUtility.Instance.HttpRequestTime(3, false, true, OnRquestTime);
    }

    /// <summary>
    /// 日期取服务器时间，改本机时间不能多签；同一天再签被拒绝
    /// </summary>
    private void OnRquestTime(object obj)
    {
        if (obj == null)
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "联网失败\n\n请联网重新签到");
            return;
        }
        DateTime now = HttpUtility.StrToDateTime((string)obj);
        SignInManager.RefreshState(now);
        // RefreshState reloads the saved date and compares it with the server date, so this check
        // follows what is stored, not earlier in-memory values.
        if (SignInManager.m_isSignDay == 1)
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "今日已签到");
            return;
        }
        // 换了月份从第一天签起
        if (SaveManager.Instance.GetLastYear() != now.Year || SaveManager.Instance.GetLastMonth() != now.Month)
        {
            SaveManager.Instance.AttendanceMonthDayClear();
        }
        // With 4 days already signed this month the reward comes from row "5"; after a change of
        // month the count was cleared, so row "1" is used.
        int day = SaveManager.Instance.GetAttendanceMonthDay() + 1;
        GameDefine.ObjectInfo info = new GameDefine.ObjectInfo();
        info.objectId = sign_in.Instance().getIntById(day.ToString(), "items_ID");
        info.objectType = (GameDefine.EN_ObjectType)sign_in.Instance().getIntById(day.ToString(), "items_type");
        info.objectNum = sign_in.Instance().getIntById(day.ToString(), "items_nub");
        AddObjectManager.Instance.AddObjectByObjectInfo(info, (int)DataReportManager.EN_ITEMSOURCE.ITEM_SIGN);

        PlayerPrefs.SetInt("attendanceMonthDays", day);
        SaveManager.Instance.SetLastYear(now.Year);
        SaveManager.Instance.SetLastMonth(now.Month);
        SaveManager.Instance.SetLastDays(now.Day);
        SignInManager.m_lastYear = now.Year;
        SignInManager.m_lastMonth = now.Month;
        SignInManager.m_lastDay = now.Day;
        // The streak wraps within 1..7: 7 becomes 1, 3 becomes 4, and 0 (set by RefreshState after
        // a gap) becomes 1.
        SignInManager.m_signDay = SignInManager.m_signDay % 7 + 1;
        SignInManager.m_isSignDay = 1;
        SaveManager.Instance.saveSignInDate();
        SaveManager.Instance.SaveAttMonthDay();

        m_attendanceAdd.SetAttendanceAddDay();
        m_attendanceAdd.refreshAllAwardStatus();
        RefreshItems();
        // Cells are zero-based while day starts at 1, so day 5 marks m_items[4].
        m_items[day - 1].finishStatus();
        PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomGet, "签到成功");
        vp_GlobalEvent.Send(EventName.UPDATE_SIGNIN_IMG);
    }

    private void Close()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_board.SetActive(false);
        gameObject.SetActive(false);
    }
}
