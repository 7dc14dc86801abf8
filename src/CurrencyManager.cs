/*
 * Holds the player's honor balance in an anti-cheat obscured float, loaded from SaveManager by
 * Init, so Init must run before Honor is read. Every change goes through SetHonor, which saves the
 * new value and broadcasts PLAYERDATACHANGE.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// ////////////////////////////////////////
/// 货币管理类  
/// 参考： 《PlayerDataManager》、《StoreManager》
///////////////////////////////////////////
/// </summary>
public class CurrencyManager
{
    private static CurrencyManager m_instance = null;
    private static readonly object lockHelper = new object();

    private ObscuredFloat m_honor;  //成就点

    /// <summary>
    /// Creates the single instance on first read with double-checked locking, so concurrent first
    /// reads still share one object.
    /// </summary>
    public static CurrencyManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                lock (lockHelper)
                {
                    if (m_instance == null)
                        m_instance = new CurrencyManager();
                }
            }
            return m_instance;
        }
    }

    public ObscuredFloat Honor
    {
        get
        {
            return m_honor;
        }
    }

    public void Init()
    {
        m_honor = SaveManager.Instance.GetHonor();
    }

    public void SetHonor(float value, int reason)
    {
        m_honor = value;
        SaveManager.Instance.SaveHonor(m_honor);
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }

    /// <summary>
    /// The total is updated before the report, so a gain of 5 on 20 reports 5 and 25; zero or
    /// negative values skip the report but are still saved.
    /// </summary>
    public void AddHonor(float value, int reason)
    {
        m_honor += value;
        if (value > 0)
        {
            DataReportManager.instance.GetHonor(reason, (long)value, (long)(float)m_honor);
        }
        SetHonor(m_honor, reason);
    }
}
