using UnityEngine;

/// <summary>
/// 换弹按钮: 记住当前选用的子弹(普通/特殊); m_isAddBullet 为 true 时处于换弹状态.
/// </summary>
public class AddBulletButtonPress : BattleButton
{
    public bool m_isAddBullet = false;
    private DamageInfo.BulletType m_curBullet = DamageInfo.BulletType.E_Commom;

    public int getCurrentBullet()
    {
        return (int)m_curBullet;
    }

    /// <summary>
    /// true 选普通子弹, false 选特殊子弹(龙息弹).
    /// </summary>
    public void SelectBullet(bool _common)
    {
        m_curBullet = _common ? DamageInfo.BulletType.E_Commom : DamageInfo.BulletType.E_Dragon;
    }

    public override void SetButtonStatus(bool _enable)
    {
        if (!_enable)
        {
            m_isAddBullet = false;
        }
        base.SetButtonStatus(_enable);
    }
}
