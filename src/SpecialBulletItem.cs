/// <summary>
/// 武器的特殊弹夹（items 表里 items_type 为 EN_ItemType.ItemSpecialBullet 的道具）：战斗中用金币购买。
/// </summary>
public class SpecialBulletItem
{
    public int item_ID;
    /// <summary>说明文字</summary>
    public string item_word;
    /// <summary>一次购买的子弹数</summary>
    public int item_number;
    /// <summary>金币价格</summary>
    public float item_price;
    public string items_pic;

    /// <summary>
    /// Reads the items table row for itemId, using the id string as the row key for every column.
    /// The description comes from the items_name column, and the bullet count from items_nub.
    /// </summary>
    public SpecialBulletItem(int itemId)
    {
        item_ID = itemId;
        string id = itemId.ToString();
        item_word = items.Instance().getById(id, "items_name");
        item_number = items.Instance().getIntById(id, "items_nub");
        item_price = items.Instance().getFloatById(id, "items_price");
        items_pic = items.Instance().getById(id, "items_pic");
    }
}
