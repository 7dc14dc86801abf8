using System;
using BestHTTP;
using UnityEngine;

/// <summary>
/// 每日签到。一天只能签一次：签到把连续签到天数（m_signDay，断签从 1 重新算，满 7 天后下一轮），
/// 本月签到天数（"attendanceMonthDays"，换月清零）和累计签到天数（"attendanceDays"，累计奖励按它判断）
/// 各加一，并记下签到日期。字段由 SaveManager.saveSignInDate/loadSignInDate 存取。
/// </summary>
public static class SignInManager
{
    public static int m_lastYear;
    public static int m_lastMonth;
    public static int m_lastDay;
    /// <summary>连续签到天数（1..7）</summary>
    public static int m_signDay;
    /// <summary>今天是否已签到（1 = 已签）</summary>
    public static int m_isSignDay;
    /// <summary>连续签到第 2 天的武器、第 7 天的武器、第 3 天的模型奖励已到达</summary>
    public static int m_isDay2HaveWpn;
    public static int m_isDay7HaveWpn;
    public static int m_isDay3HaveModel;

    public const int CYCLE_DAYS = 7;

    private static DateTime LastSignDate()
    {
        if (m_lastYear <= 0 || m_lastMonth <= 0 || m_lastDay <= 0)
        {
            return DateTime.MinValue;
        }
        return new DateTime(m_lastYear, m_lastMonth, m_lastDay);
    }

    /// <summary>
    /// 按服务器时间刷新今天的签到状态：同一天为已签，否则未签；隔了一天以上断签
    /// </summary>
    public static void setSignState(HTTPResponse response)
    {
        if (response == null || !response.IsSuccess)
        {
            return;
        }
        RefreshState(HttpUtility.StrToDateTime(response.DataAsText));
    }

    public static void RefreshState(DateTime now)
    {
        SaveManager.Instance.loadSignInDate();
        DateTime last = LastSignDate();
        if (last.Date == now.Date)
        {
            m_isSignDay = 1;
        }
        else
        {
            m_isSignDay = 0;
            if (last == DateTime.MinValue || (now.Date - last.Date).TotalDays > 1)
            {
                m_signDay = 0;
            }
        }
        SaveManager.Instance.saveSignInDate();
    }

    /// <summary>
    /// 签到（now 为当前时间，宜用服务器时间）。今天已签过时拒绝，返回 false。
    /// </summary>
    public static bool SignIn(DateTime now)
    {
        RefreshState(now);
        if (m_isSignDay == 1)
        {
            return false;
        }
        // 连续签到
        m_signDay = m_signDay >= CYCLE_DAYS ? 1 : m_signDay + 1;
        if (m_signDay == 2) m_isDay2HaveWpn = 1;
        if (m_signDay == 3) m_isDay3HaveModel = 1;
        if (m_signDay == 7) m_isDay7HaveWpn = 1;
        m_isSignDay = 1;
        m_lastYear = now.Year;
        m_lastMonth = now.Month;
        m_lastDay = now.Day;
        SaveManager.Instance.saveSignInDate();

        // 月签到：换月清零
        if (SaveManager.Instance.GetLastYear() != now.Year || SaveManager.Instance.GetLastMonth() != now.Month)
        {
            SaveManager.Instance.AttendanceMonthDayClear();
        }
        int monthDays = SaveManager.Instance.GetAttendanceMonthDay() + 1;
        PlayerPrefs.SetInt("attendanceMonthDays", monthDays);
        PlayerPrefs.SetInt("attendanceDays", PlayerPrefs.GetInt("attendanceDays") + 1);
        SaveManager.Instance.SetLastYear(now.Year);
        SaveManager.Instance.SetLastMonth(now.Month);
        SaveManager.Instance.SetLastDays(now.Day);
        SaveManager.Instance.SaveAttMonthDay();

        DataReportManager.instance.MissionComplete(MissionDataManager.EN_MissionType.e_attMonthDay, monthDays.ToString());
        DataReportManager.instance.MissionComplete(MissionDataManager.EN_MissionType.e_continueSignIn, m_signDay.ToString());
        return true;
    }
}
