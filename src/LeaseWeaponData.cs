/// <summary>
/// 商店里可租赁的一把武器（shop 表 type 为 GoodLease 的行，data_ID 为武器ID）
/// </summary>
public class LeaseWeaponData
{
    public int shopID;
    /// <summary>租赁武器的武器ID</summary>
    public int wpnStarID;
}
