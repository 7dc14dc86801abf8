/*
 * Shows details for one weapon and lists the owned guns of the current type. m_type picks the tab,
 * m_weaponID and m_gun record what the panel shows, and Refresh rebuilds the list and then redraws
 * the panel from that state. The GunData overload of SetUiData shows the equip state and the id
 * overload clears it. ChangeType resets the shown weapon so Refresh falls back to the equipped gun
 * of that type, and Equip acts only while an owned gun is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 武器详情界面：显示一把枪的名字、图标、介绍和星级。页签（wp_change_button_N）按武器类型列出拥有的枪，
/// 点一把显示它；装备按钮把显示中的已拥有的枪换上（GunDataManager.UseGun）。WEAPONUIREFRESH 刷新界面。
/// </summary>
public class WeaponCanvasUI : MonoBehaviour
{
    private int m_type = 1;                 //当前页签的武器类型（1 起）
    private int m_weaponID;                 //显示中的武器，0 为还没有显示
    private GunData m_gun;                  //显示中的已拥有的枪，未拥有为 null
    private GameObject m_gunItem;           //拥有的枪一行的模板
    private List<GameObject> m_gunItems = new List<GameObject>();

    void Awake()
    {
        // The row template stays under the list's parent and is only cloned by Refresh; it is
        // never filled in as a row itself.
        m_gunItem = transform.Find("gunList/grid/gunItem").gameObject;
        // 界面藏起时也要收到刷新（再次打开时刷新请求先于界面显示）
        vp_GlobalEvent.Register(EventName.WEAPONUIREFRESH, Refresh);
        // 界面存为隐藏，第一次显示时才到这里，错过了打开时的刷新请求
        Refresh();
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.WEAPONUIREFRESH, Refresh);
    }

    /// <summary>
    /// 已拥有的枪。
    /// </summary>
    public void SetUiData(GunData gun)
    {
        // The id overload sets m_gun to null, so m_gun has to be assigned after this call, not
        // before it.
        SetUiData(gun.WeaponID, gun.WeaponStar);
        m_gun = gun;
        // P_weaponData holds one equipped slot per weapon type, indexed by WeaponType - 1. The gun
        // counts as equipped when that slot's unique id matches its own.
        bool equiped = PlayerDataManager.GetInstance().P_weaponData[gun.WeaponType - 1].m_UniqueID == gun.UniqueID;
        transform.Find("weaponInfoPanel/equip").gameObject.SetActive(!equiped);
        transform.Find("weaponInfoPanel/equiped").gameObject.SetActive(equiped);
    }

    /// <summary>
    /// 按武器 ID 与星级显示（未拥有的枪显示表里的最高星级）。
    /// </summary>
    public void SetUiData(int weaponID, int star)
    {
        m_weaponID = weaponID;
        m_gun = null;
        string id = weaponID.ToString();
        transform.Find("weaponInfoPanel/name").GetComponent<Text>().text = wpnConfig.Instance().getById(id, "wpn_name");
        transform.Find("weaponInfoPanel/introduce").GetComponent<Text>().text = wpnConfig.Instance().getById(id, "wpn_introduce");
        transform.Find("weaponInfoPanel/icon").GetComponent<Image>().sprite =
            IconManager.Instance.GetSpriteByImgName(wpnConfig.Instance().getById(id, "wpn_config"));
        transform.Find("weaponInfoPanel/star").GetComponent<Text>().text = star.ToString();
        // Both buttons are hidden here, so a gun shown by id alone can never be equipped from the
        // panel.
        transform.Find("weaponInfoPanel/equip").gameObject.SetActive(false);
        transform.Find("weaponInfoPanel/equiped").gameObject.SetActive(false);
    }

    /// <summary>
    /// 切到武器类型 type 的页签并显示该枪（引导用）。
    /// </summary>
    public void ShowGun(int type, int weaponID)
    {
        // m_type changes without rebuilding the gun list; the list follows the new type on the
        // next Refresh.
        m_type = type;
        GunData gun = GunDataManager.Instance.GetGunDataByWeaponID(weaponID);
        if (gun != null)
        {
            SetUiData(gun);
        }
        else
        {
            // An unowned gun takes highest_star straight from the table. m_weaponID stays set, so
            // a later Refresh keeps this gun on show instead of switching to the equipped one.
            SetUiData(weaponID, wpnConfig.Instance().getIntById(weaponID.ToString(), "highest_star"));
        }
    }

    /// <summary>
    /// 页签：显示该类型出战的枪。
    /// </summary>
    public void ChangeType(int type)
    {
        m_type = type;
        // 页签高亮：选中的亮，其余暗
        for (int i = 0; i < WeaponDataManager.WEAPON_TYPE_NUM; i++)
        {
            // Tab buttons are numbered from 0 while type starts at 1, so type 2 highlights
            // wp_change_button_1.
            vp_TargetEvent<bool>.Send(transform.Find("wp_change_button_" + i), EventName.SHOW_BUTTON_HIGHLIGHT, i == type - 1);
        }
        // Clearing both fields makes the Refresh below show this type's equipped gun.
        m_weaponID = 0;
        m_gun = null;
        Refresh();
    }

    /// <summary>
    /// 装备按钮。
    /// </summary>
    public void Equip()
    {
        if (m_gun != null)
        {
            GunDataManager.Instance.UseGun(m_gun);
        }
    }

    /// <summary>
    /// 列出当前类型拥有的枪，重显显示中的枪；还没有显示的时候显示该类型出战的枪。
    /// </summary>
    private void Refresh()
    {
        List<GunData> guns = GunDataManager.Instance.GetTotalGunData().FindAll(g => g.WeaponType == m_type);
        // Runs to the larger of the gun count and the row count, so missing rows are cloned and
        // surplus rows hidden in one pass: 2 guns and 5 rows show rows 0 and 1 and hide rows 2 to
        // 4.
        for (int i = 0; i < guns.Count || i < m_gunItems.Count; i++)
        {
            if (i == m_gunItems.Count)
            {
                GameObject go = Instantiate(m_gunItem);
                go.transform.SetParent(m_gunItem.transform.parent);
                go.transform.localScale = Vector3.one;
                m_gunItems.Add(go);
            }
            m_gunItems[i].SetActive(i < guns.Count);
            if (i < guns.Count)
            {
                // A fresh local on each pass lets every button's handler show its own gun.
                GunData gun = guns[i];
                m_gunItems[i].transform.Find("name").GetComponent<Text>().text = wpnConfig.Instance().getById(gun.WeaponID.ToString(), "wpn_name");
                Button button = m_gunItems[i].GetComponent<Button>();
                // Rows are reused, so the old handler is removed before the new one is added.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() => SetUiData(gun));
            }
        }

        // An owned gun on show is drawn again with its equip state updated. When only an unowned
        // gun is shown by id (m_weaponID set, m_gun null), the panel is left as it is.
        if (m_gun != null)
        {
            SetUiData(m_gun);
        }
        else if (m_weaponID == 0)
        {
            // With nothing shown yet, the equipped gun of m_type is looked up by the slot's unique
            // id; if none is found, nothing is drawn.
            GunData equiped = GunDataManager.Instance.QueryGun(PlayerDataManager.GetInstance().P_weaponData[m_type - 1].m_UniqueID);
            if (equiped != null)
            {
                SetUiData(equiped);
            }
        }
    }
}
