using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 武器详情界面：显示一把枪的名字、图标、介绍和星级。
/// </summary>
public class WeaponCanvasUI : MonoBehaviour
{
    /// <summary>
    /// 已拥有的枪。
    /// </summary>
    public void SetUiData(GunData gun)
    {
        SetUiData(gun.WeaponID, gun.WeaponStar);
    }

    /// <summary>
    /// 按武器 ID 与星级显示（未拥有的枪显示表里的最高星级）。
    /// </summary>
    public void SetUiData(int weaponID, int star)
    {
        string id = weaponID.ToString();
        transform.Find("weaponInfoPanel/name").GetComponent<Text>().text = wpnConfig.Instance().getById(id, "wpn_name");
        transform.Find("weaponInfoPanel/introduce").GetComponent<Text>().text = wpnConfig.Instance().getById(id, "wpn_introduce");
        transform.Find("weaponInfoPanel/icon").GetComponent<Image>().sprite =
            IconManager.Instance.GetSpriteByImgName(wpnConfig.Instance().getById(id, "wpn_config"));
        transform.Find("weaponInfoPanel/star").GetComponent<Text>().text = star.ToString();
    }

    /// <summary>
    /// 切到武器类型 type 的页签并显示该枪（引导用）。
    /// </summary>
    public void ShowGun(int type, int weaponID)
    {
        GunData gun = GunDataManager.Instance.GetGunDataByWeaponID(weaponID);
        if (gun != null)
        {
            SetUiData(gun);
        }
        else
        {
            SetUiData(weaponID, wpnConfig.Instance().getIntById(weaponID.ToString(), "highest_star"));
        }
    }
}
