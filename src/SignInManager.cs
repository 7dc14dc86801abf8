/*
 * Holds the daily sign-in state in static fields and works out from a server time whether today is
 * signed. RefreshState loads the saved date, compares calendar days, resets the streak after a gap
 * and saves again. setSignState is the HTTP entry point that parses the response text into that
 * time.
 */
using System;
using BestHTTP;
using UnityEngine;

/// <summary>
/// 每日签到状态：上次签到日期、连续签到天数（m_signDay）、今天是否已签（m_isSignDay）。
/// 字段由 SaveManager.saveSignInDate/loadSignInDate 存取。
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

    private static DateTime LastSignDate()
    {
        // Any unset date part yields MinValue, which counts as never signed and resets the streak.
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
            // A last sign-in yesterday gives a gap of 1 and keeps the streak, while one two days
            // earlier gives 2 and resets it to 0.
            if (last == DateTime.MinValue || (now.Date - last.Date).TotalDays > 1)
            {
                m_signDay = 0;
            }
        }
        SaveManager.Instance.saveSignInDate();
    }
}
