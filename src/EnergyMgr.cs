/*
 * Keeps the energy value and the last settlement time in memory and saves both to PlayerPrefs
 * after every change. Every read or change first calls Recover. Recover adds the whole recovery
 * intervals that have passed, up to MAX_ENERGY, and moves the saved time forward only by the
 * intervals it used.
 */
using System;
using UnityEngine;

/// <summary>
/// 体力：上限 MAX_ENERGY，不满时每 RECOVER_SECONDS 秒恢复 1 点（按本机时间离线也恢复）。
/// 奖励可以超过上限，超过时不再恢复。存在 PlayerPrefs "Energy" 和 "EnergyTime"（上次结算时刻）。
/// </summary>
public class EnergyMgr
{
    public static readonly EnergyMgr Instance = new EnergyMgr();

    public const int MAX_ENERGY = 30;
    public const int RECOVER_SECONDS = 360;

    private long m_energy;
    private DateTime m_lastTime;

    private EnergyMgr()
    {
    }

    /// <summary>
    /// 读档；第一次进游戏时体力为满
    /// </summary>
    public void Init()
    {
        m_energy = PlayerPrefs.GetInt("Energy", MAX_ENERGY);
        long ticks;
        // A missing or unparsable time counts as now, so no offline recovery is granted.
        if (!long.TryParse(PlayerPrefs.GetString("EnergyTime", string.Empty), out ticks))
        {
            ticks = DateTime.Now.Ticks;
        }
        m_lastTime = new DateTime(ticks);
        Recover();
    }

    private void Recover()
    {
        DateTime now = DateTime.Now;
        // At or above the cap, or if the clock has moved backwards, no points are added and the
        // timer restarts from now.
        if (m_energy >= MAX_ENERGY || now < m_lastTime)
        {
            m_lastTime = now;
        }
        else
        {
            long points = (long)((now - m_lastTime).TotalSeconds / RECOVER_SECONDS);
            m_energy = Math.Min(MAX_ENERGY, m_energy + points);
            // Example: 25 energy with 1200 s elapsed gives 3 points, making 28. The time moves
            // forward 1080 s, so the extra 120 s still count toward the next point.
            m_lastTime = m_energy >= MAX_ENERGY ? now : m_lastTime.AddSeconds(points * RECOVER_SECONDS);
        }
        Save();
    }

    private void Save()
    {
        PlayerPrefs.SetInt("Energy", (int)m_energy);
        PlayerPrefs.SetString("EnergyTime", m_lastTime.Ticks.ToString());
    }

    public long getCurrentEnergy()
    {
        Recover();
        return m_energy;
    }

    /// <summary>
    /// 花体力（进关卡、重开关卡）：不够时不扣，弹出“体力不足”并返回 false
    /// </summary>
    public bool UseEnergy(int num, string reason)
    {
        Recover();
        if (m_energy < num)
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "体力不足", false);
            return false;
        }
        m_energy -= num;
        Save();
        DataReportManager.instance.useEnergy(reason, num);
        return true;
    }

    public void AddEnergy(int num, int reason)
    {
        Recover();
        m_energy += num;
        Save();
        DataReportManager.instance.getEnergy(reason, num);
    }
}
