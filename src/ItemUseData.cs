/// <summary>
/// 道具使用数据(item_use 表): 伤害区间, 持续时间与伤害间隔(火地).
/// </summary>
public class ItemUseData
{
    /// <summary>
    /// Empty until LoadDataById runs.
    /// </summary>
    public string Item_id = string.Empty;
    public float Item_damage_lower;
    public float Item_damage_upper;
    public float Shot_time;
    public float Shot_gap;

    /// <summary>
    /// Fills every field from the item_use row with this ID; calling it again reloads them for
    /// another item.
    /// </summary>
    public void LoadDataById(string id)
    {
        Item_id = id;
        CSVReader csv = item_use.Instance();
        Item_damage_lower = csv.getFloatById(id, "item_damage_lower");
        Item_damage_upper = csv.getFloatById(id, "item_damage_upper");
        Shot_time = csv.getFloatById(id, "shot_time");
        Shot_gap = csv.getFloatById(id, "shot_gap");
    }
}
