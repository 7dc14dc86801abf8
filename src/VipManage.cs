/*
 * Holds a VIP flag in a lazily created single instance and turns it into bonus rates. With the
 * flag set, each getter returns its field; without it, the getter returns the neutral value. The
 * flag starts false and this class keeps it only in memory.
 */
using UnityEngine;

public class VipManage
{
    #region Members
    private bool m_isBuyVip;
    private static VipManage m_vipManager;
    private float m_diamondDiscount = 1.0f;
    private float m_expAdd          = 0.5f;
    private float m_goldAdd         = 0.2f;
    private float m_diamondAdd      = 1.0f;
    private float m_scoreAdd        = 0.1f;
    #endregion
    #region System
    /// <summary>
    /// Created on the first call and reused afterwards.
    /// </summary>
    public static VipManage GetInstance()
    {
        if (m_vipManager == null)
        {
            m_vipManager = new VipManage();
        }

        return m_vipManager;
    }
    #endregion

    #region Methods
    public void SetIsBuyVip(bool isBuy)
    {
        m_isBuyVip = isBuy;
    }

    // 获取是否购买月卡
    public bool GetIsBuyVip()
    {
        return m_isBuyVip;
    }
    /// <summary>
    /// The neutral value here is 1.0 rather than 0; with m_diamondDiscount also 1.0, the result is
    /// 1.0 either way.
    /// </summary>
    public float GetDiamondDiscount()
    {
        if (GetIsBuyVip())
        {
            return m_diamondDiscount;
        }
        else
        {
            return 1.0f;
        }
    }

    /// <summary>
    /// Example: with the flag set this returns 0.5, otherwise 0.
    /// </summary>
    public float GetExpAdd()
    {
        if (GetIsBuyVip())
        {
            return m_expAdd;
        }
        else
        {
            return 0.0f;
        }
    }

    public float GetGoldAdd()
    {
        if (GetIsBuyVip())
        {
            return m_goldAdd;
        }
        else
        {
            return 0.0f;
        }
    }

    public float GetDiamondAdd()
    {
        if (GetIsBuyVip())
        {
            return m_diamondAdd;
        }
        else
        {
            return 0.0f;
        }
    }

	public float GetScoreAdd()
	{
		if (GetIsBuyVip())
		{
			return m_scoreAdd;
		}
		else
		{
			return 0.0f;
		}
	}
    #endregion
}
