/*
 * Keeps one energy stone's level, table row ID, owned stones and upgrade cost; SetData refreshes
 * all of these from server data and the local item count.
 */
using System.Collections.Generic;
using pvp;

/// <summary>
/// 基地的一块能量石（进攻或防守）：当前等级对应的 PVP_energy_promote 行、升级所需的基石与已有数量。
/// 进攻石的行ID为等级（1、2…），防守石为 100+等级（101、102…）。
/// </summary>
public class BaseEnergyData
{
    // 升级能量石消耗的道具：基石（items 表 8012）
    public const int STONE_ITEM_ID = (int)GameDefine.itemIDs.E_BaseStoneItem;

    public BaseManager.EnergyType Type;
    public int Level;
    public string EnergyID = string.Empty;
    public int MaterialID = STONE_ITEM_ID;
    public float MaterialNum;
    public float CostNum;

    public BaseEnergyData(BaseManager.EnergyType _type)
    {
        Type = _type;
    }

    public static string GetEnergyID(BaseManager.EnergyType _type, int _level)
    {
        // Example: a defense stone at level 3 gives "103", while an attack stone at level 3 gives
        // "3".
        return ((_type == BaseManager.EnergyType.DefenseEnergy ? 100 : 0) + _level).ToString();
    }

    /// <summary>
    /// _stone 为服务器上的能量石，_costList 为服务器下发的各档升级花费，以本级的 cost_id（从1起）取第 cost_id 项。
    /// </summary>
    public void SetData(StoneInfo _stone, List<int> _costList)
    {
        Level = _stone.level;
        EnergyID = GetEnergyID(Type, Level);
        // The owned count comes from the local item store, not from the server reply.
        MaterialNum = ItemManager.instance.getItemNumById(MaterialID);
        int costID = PVP_energy_promote.Instance().getIntById(EnergyID, "cost_id");
        if (costID >= 1 && _costList != null && costID <= _costList.Count)
        {
            // Example: cost_id 2 with a list of [50, 80, 120] gives CostNum 80.
            CostNum = _costList[costID - 1];
        }
        else
        {
            // 已满级（cost_id 为 -1）或没有花费档：不可升级
            CostNum = float.MaxValue;
        }
    }
}
