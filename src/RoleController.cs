using UnityEngine;

/// <summary>
/// 主角控制: 动作(BaseAction 系列)回调它来换枪, 切第三人称镜头, 处理胜利.
/// </summary>
public class RoleController : MonoBehaviour
{
    /// <summary>当前用的是第几把枪(主枪 0, 副枪 1)</summary>
    public int m_curWeaponIndex = 0;
    public bool m_isSwapping = false;
    public Vector3 m_thirdCameraPos = new Vector3(0, 1.2f, -3f);

    public void SwapWeapon()
    {
        m_isSwapping = true;
        m_curWeaponIndex = 1 - m_curWeaponIndex;
        ChangeWeaponByCurID();
    }

    public void SwapWeaponEnd()
    {
        m_isSwapping = false;
    }

    /// <summary>
    /// 只显示当前那把枪的模型(weapons 下第 m_curWeaponIndex 个).
    /// </summary>
    public void ChangeWeaponByCurID()
    {
        Transform weapons = transform.Find("weapons");
        if (weapons == null)
        {
            return;
        }
        for (int i = 0; i < weapons.childCount; i++)
        {
            weapons.GetChild(i).gameObject.SetActive(i == m_curWeaponIndex);
        }
    }

    /// <summary>
    /// 胜利时镜头拉到角色身后.
    /// </summary>
    public void CameraMoveThird()
    {
        Camera cam = Camera.main;
        if (cam != null)
        {
            cam.transform.localPosition = m_thirdCameraPos;
        }
    }

    public void GameSucessHandle()
    {
        vp_GlobalEvent.Send(EventName.GAMESUCESS);
    }
}
