/// <summary>
/// 发放奖励：按 ObjectInfo 的类型把东西加进存档（金币钻石 → PlayerDataManager，荣誉 → CurrencyManager，
/// 道具 → ItemManager，武器 → WeaponDataManager/GunDataManager，体力 → EnergyMgr，其余见各分支）。
/// reason 是来源编号（DataReportManager.EN_ITEMSOURCE 的值），用于打点。
/// </summary>
public class AddObjectManager
{
    /// <summary>
    /// Created eagerly as the only instance, since the constructor is private.
    /// </summary>
    public static readonly AddObjectManager Instance = new AddObjectManager();

    /// <summary>发放位置（来源编号）</summary>
    public enum objPosType
    {
        /// <summary>
        /// Uses the same value as the enemy-drop source, so it can be cast and passed as reason.
        /// </summary>
        LevelSuccess = DataReportManager.EN_ITEMSOURCE.ITEM_ENEMYFALL,
    }

    private AddObjectManager()
    {
    }

    /// <summary>
    /// Chooses a branch by objectType. Diamonds and gold are reported after the change, so the
    /// logged total already includes the award. Honor and energy pass reason on to their managers,
    /// while items, VIP, models and drones do not use it.
    /// </summary>
    public void AddObjectByObjectInfo(GameDefine.ObjectInfo info, int reason)
    {
        int num = info.objectNum;
        PlayerDataManager pdm = PlayerDataManager.GetInstance();
        switch (info.objectType)
        {
            case GameDefine.EN_ObjectType.ObjectDiamond:
                pdm.DiamondsChange(num);
                DataReportManager.instance.getDiamondNew(reason, num, pdm.Diamonds);
                break;
            case GameDefine.EN_ObjectType.ObjectGold:
                pdm.MoneyChange(num);
                DataReportManager.instance.getGoldNew(reason, num, pdm.GoldMoney);
                break;
            case GameDefine.EN_ObjectType.ObjectHonor:
                CurrencyManager.Instance.AddHonor(num, reason);
                break;
            case GameDefine.EN_ObjectType.ObjectItem:
                ItemManager.instance.AddItem(info.objectId, num);
                break;
            case GameDefine.EN_ObjectType.ObjectWeapen:
                // objectNum 把同一武器发几把
                for (int i = 0; i < num; i++)
                {
                    WeaponDataManager.instance.weaponUnLock(info.objectId);
                    DataReportManager.instance.BuyGun(wpnConfig.Instance().getById(info.objectId.ToString(), "wpn_name"), reason);
                }
                break;
            case GameDefine.EN_ObjectType.ObjectEnergy:
                EnergyMgr.Instance.AddEnergy(num, reason);
                break;
            case GameDefine.EN_ObjectType.ObjectVip:
                // Ignores both objectNum and objectId.
                SaveManager.saveVIPPresent();
                break;
            case GameDefine.EN_ObjectType.ObjectModel:
                // Uses only objectId, so the count is not used.
                SaveManager.Instance.SaveRoleData(info.objectId);
                break;
            case GameDefine.EN_ObjectType.ObjectDrone:
                SaveManager.Instance.IntializeDrone(info.objectId);
                break;
            default:
                // 武器改装满级、实物、其他：本地不存
                break;
        }
    }
}
