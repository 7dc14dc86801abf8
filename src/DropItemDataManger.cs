/*
 * Adds up everything picked up in one battle. Ids equal to the diamond or gold enum values go into
 * a float total per currency, and every other id goes into one DropItem per id. The single static
 * instance also listens for ADDTEMPITEM and counts each one as a single item. ClearItemNum empties
 * both tables. Counts can be read by enum, by id, or as the item table itself.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 本场战斗拾取的掉落：金币（id 99999）和钻石（id 8888）按数值累计，其余是道具，按道具ID累计数量。
/// 开战时清空，结算时按此发放。
/// </summary>
public class DropItemDataManger
{
    public static readonly DropItemDataManger Instance = new DropItemDataManger();

    public enum EN_DropItemType
    {
        e_diamond = 8888,
        e_gold = 99999,
    }

    private Dictionary<int, ObscuredFloat> m_currency = new Dictionary<int, ObscuredFloat>();
    private Dictionary<int, DropItem> m_items = new Dictionary<int, DropItem>();

    private DropItemDataManger()
    {
        // 战斗中捡到的场景道具(SceneItemManager)记一个
        vp_GlobalEvent<int>.Register(EventName.ADDTEMPITEM, AddTempItem);
    }

    private void AddTempItem(int itemId)
    {
        DropItem drop = new DropItem();
        drop.itemId = itemId;
        drop.itemCount = 1;
        AddDropItem(drop);
    }

    public void ClearItemNum()
    {
        m_currency.Clear();
        m_items.Clear();
    }

    /// <summary>
    /// 记下一次拾取（战斗中掉落物被捡起时调用）
    /// </summary>
    public void AddDropItem(DropItem drop)
    {
        if (drop.itemId == (int)EN_DropItemType.e_diamond || drop.itemId == (int)EN_DropItemType.e_gold)
        {
            ObscuredFloat value;
            m_currency.TryGetValue(drop.itemId, out value);
            // A missing key leaves value at its default of zero, so the first pickup starts the
            // total. Example: gold 5, then 3, gives 8.
            m_currency[drop.itemId] = value + (int)drop.itemCount;
            return;
        }
        DropItem have;
        if (m_items.TryGetValue(drop.itemId, out have))
        {
            have.itemCount += drop.itemCount;
        }
        else
        {
            // A copy is stored, so the later += never changes the caller's DropItem, which may be
            // reused on every kill.
            have = new DropItem();
            have.itemId = drop.itemId;
            have.itemCount = drop.itemCount;
            m_items.Add(drop.itemId, have);
        }
    }

    public ObscuredFloat GetDropItemNumByType(EN_DropItemType type)
    {
        ObscuredFloat value;
        m_currency.TryGetValue((int)type, out value);
        return value;
    }

    /// <summary>
    /// 某掉落的整数数量：金币、钻石或道具ID
    /// </summary>
    public ObscuredInt GetDropRealItemNumByType(int id)
    {
        ObscuredFloat value;
        if (m_currency.TryGetValue(id, out value))
        {
            // Casting the float total to int truncates it toward zero.
            return (int)(float)value;
        }
        DropItem item;
        if (m_items.TryGetValue(id, out item))
        {
            return item.itemCount;
        }
        return 0;
    }

    /// <summary>
    /// 拾取的道具（不含金币、钻石）
    /// </summary>
    public Dictionary<int, DropItem> GetItems()
    {
        // Returns the live dictionary, not a copy.
        return m_items;
    }
}
