using UnityEngine;

/// <summary>
/// 玩家可用的炮(伤害来源之一, 见 DamageInfo.IsPlayerItem). 关卡开始时装上关卡表 cannon_ID 的武器.
/// </summary>
public class Cannon : MonoBehaviour
{
    public bool Loaded = false;
    private WeaponData m_weaponData;

    public void SetNewWeapon(string _weaponId)
    {
        m_weaponData = new WeaponData();
        m_weaponData.LoadDataById(_weaponId);
        Loaded = true;
    }
}
