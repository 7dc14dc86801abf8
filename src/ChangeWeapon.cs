/*
 * Keeps a remaining-ammo count for each bullet type and shows the count of the type most recently
 * set or fired in the child Text. Reload progress sets the button Image's fill. When enabled, a
 * click sends a swap-weapon action for role 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// 换枪按钮上的弹药显示: 各子弹类型的剩余数, 换弹进度条. 第6关通过后解锁.
/// 点击时主角(角色 1)做换枪动作.
/// </summary>
public class ChangeWeapon : BattleButton, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!m_isEnable)
        {
            return;
        }
        vp_GlobalEvent<GameDefine.RoleActionType, int>.Send(EventName.ACTIONBYID, GameDefine.RoleActionType.E_SwapWeapon, 1);
    }

    private int m_curBullet;
    /// <summary>
    /// Maps bullet type to remaining count. A type that was never set reads as 0.
    /// </summary>
    private Dictionary<int, int> m_bulletNum = new Dictionary<int, int>();

    /// <summary>
    /// 换弹进度, 0~100.
    /// </summary>
    public void SetImageProgress(int _progress)
    {
        Image img = GetComponent<Image>();
        if (img != null)
        {
            // Clamped to the 0..1 fill range: 50 gives 0.5, 150 gives 1 and -20 gives 0.
            img.fillAmount = Mathf.Clamp01(_progress / 100f);
        }
    }

    public void SetBulletNum(int _bulletType, int _num)
    {
        m_curBullet = _bulletType;
        m_bulletNum[_bulletType] = _num;
        RefreshText();
    }

    public int GetBulletNum(int _bulletType)
    {
        int num;
        return m_bulletNum.TryGetValue(_bulletType, out num) ? num : 0;
    }

    /// <summary>
    /// 打出一发, 该类型子弹数减一(不低于0).
    /// </summary>
    public void Fire(int _bulletType)
    {
        m_curBullet = _bulletType;
        // Example: 3 left becomes 2. At 0 it stays 0 instead of going negative.
        m_bulletNum[_bulletType] = Mathf.Max(GetBulletNum(_bulletType) - 1, 0);
        RefreshText();
    }

    void RefreshText()
    {
        Text txt = GetComponentInChildren<Text>();
        if (txt != null)
        {
            txt.text = GetBulletNum(m_curBullet).ToString();
        }
    }
}
