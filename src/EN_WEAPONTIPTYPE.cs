/// <summary>获得武器提示的类型（PushManager.PushWeaponTip）</summary>
public enum EN_WEAPONTIPTYPE
{
    /// <summary>
    /// Zero is also the default of any unset value of this enum.
    /// </summary>
    e_GetSuccess = 0,   //领取成功
}
