/*
 * Moves the object to local x = -12 on start and sets its scale from the current weapon data
 * index. It repeats the rescale whenever the weapon-UI refresh event fires, until it is destroyed.
 */
using UnityEngine;

public class SelfRotataion : MonoBehaviour {
    void Start()
    {
        transform.localPosition = new Vector3(-12f, transform.localPosition.y, transform.localPosition.z);
        vp_GlobalEvent.Register(EventName.WEAPONUIREFRESH, SetUiWeaponScale);
        SetUiWeaponScale();
    }
    void Update () {
    }

    public void SetUiWeaponScale()
    {
        // Index 4 gives a uniform scale of 6; indices outside 0–8 match no case and keep the
        // previous scale.
        switch (WeaponDataManager.instance.m_currentDataIndex)
        {
            case 0:
                transform.localScale = new Vector3(9, 9, 9);
                break;
            case 1:
            case 2:
                transform.localScale = new Vector3(8, 8, 8);
                break;
            case 3:
            case 4:
            case 5:
                transform.localScale = new Vector3(6, 6, 6);
                break;
            case 6:
            case 7:
            case 8:
                transform.localScale = new Vector3(7, 7, 7);
                break;
        }

    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.WEAPONUIREFRESH, SetUiWeaponScale);
    }
}
