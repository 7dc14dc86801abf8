/*
 * Disables battle HUD controls at start according to the saved status of certain levels, and lets
 * the in-fight guide re-enable some of them one at a time. Start finds each control by its child
 * path and disables it when the status of its level is below 2. unLockUIButton re-enables only the
 * joystick, fire, crouch and add-bullet controls. The direction, item and weapon-change locks have
 * no unlock case here.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class SceneUIManager : MonoBehaviour
{
    Transform m_joystick;
    Transform m_addBulletButton;
    Transform m_fireButton;
    Transform m_crouchButton;
    Transform m_itemRpg; 
    Transform m_itemGrenade;
    Transform m_itemAddHp;
    Transform m_leftDirection;
    Transform m_rightDirection;
    Transform m_wpChange;

    void Start()
    {
        // The joystick is this object itself, so the Joystick component must sit on the same
        // GameObject as this script.
        m_joystick = transform;
        m_addBulletButton = transform.Find("addBulletButton");
        m_fireButton = transform.Find("fireButton");
        m_crouchButton = transform.Find("crouchButton");
        m_itemRpg = transform.Find("itemManager/item_1");
        m_itemGrenade = transform.Find("itemManager/item_2");
        m_itemAddHp = transform.Find("itemManager/item_3");
        m_leftDirection = transform.Find("leftDirection");
        m_rightDirection = transform.Find("rightDirection");
        m_wpChange = transform.Find("wp_change/wp_change_button");
        // Level 1 teaches movement, fire, crouch and reload, so all four stay locked until it is
        // finished, while its in-fight guide runs: only that guide unlocks them (unLockUIButton).
        if (SaveManager.Instance.loadLevelStatusForLevel((ObscuredInt)1) < 2 && GuideSystem.Instance().isFightScene())
        {
            m_joystick.GetComponent<Joystick>().SetButtonStatus(false);
            m_addBulletButton.GetComponent<AddBulletButtonPress>().SetButtonStatus(false);
            m_fireButton.gameObject.GetComponent<FireButtonPress>().SetButtonStatus(false);
            m_crouchButton.gameObject.GetComponent<CrouchButtonPress>().SetButtonStatus(false);
        }
        // Example: if level 2 has status 1, both direction buttons start disabled. At 2 or above,
        // SetButtonStatus is not called and they keep their default state.
        if (SaveManager.Instance.loadLevelStatusForLevel((ObscuredInt)2) < 2)
        {
            m_leftDirection.GetComponent<LeftDirectionButtonPress>().SetButtonStatus(false);
            m_rightDirection.GetComponent<RightDirectionButtonPress>().SetButtonStatus(false);
        }
        if (SaveManager.Instance.loadLevelStatusForLevel((ObscuredInt)3) < 2)
        {
            m_itemGrenade.GetComponent<ThrowGrenades>().SetButtonStatus(false);
        }
        if (SaveManager.Instance.loadLevelStatusForLevel((ObscuredInt)6) < 2)
        {
            m_wpChange.GetComponent<ChangeWeapon>().SetButtonStatus(false);
        }
        if (SaveManager.Instance.loadLevelStatusForLevel((ObscuredInt)7) < 2)
        {
            // The RPG slot uses the same ThrowGrenades component as the grenade slot, but it is
            // gated by level 7 instead of level 3.
            m_itemRpg.GetComponent<ThrowGrenades>().SetButtonStatus(false);
        }
        if (SaveManager.Instance.loadLevelStatusForLevel((ObscuredInt)8) < 2)
        {
            m_itemAddHp.GetComponent<AddHpButton>().SetButtonStatus(false);
        }
    }


    /// <summary>
    /// Uses the fields set in Start, so it must not be called before Start has run. Codes 6 to 9
    /// re-enable the joystick, fire, crouch and add-bullet buttons in that order; any other value
    /// changes nothing.
    /// </summary>
    public void unLockUIButton(int finishConditions)
    {
        if (finishConditions == 6)
        {
            m_joystick.gameObject.GetComponent<Joystick>().SetButtonStatus(true);
        }
        if (finishConditions == 7)
        {
            m_fireButton.gameObject.GetComponent<FireButtonPress>().SetButtonStatus(true);
        }
        if (finishConditions == 8)
        {
            m_crouchButton.gameObject.GetComponent<CrouchButtonPress>().SetButtonStatus(true);
        }
        if (finishConditions == 9)
        {
            m_addBulletButton.GetComponent<AddBulletButtonPress>().SetButtonStatus(true);
        }
    }
}
