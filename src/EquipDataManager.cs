/*
 * Reads and repairs the five equipment levels kept in the player data, and turns them into a
 * combat bonus and an upgrade check. Every getter reads P_playerData.m_equipID directly, so
 * changes made elsewhere show up at once.
 */
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 装备管理：角色的 5 个装备部件（眼镜、作战服、靴子、手套、防弹衣，DataReportManager.EN_PART_TYPE 的顺序），
/// 各部件等级存在 P_RoleData.m_equipID 里。部件等级不能超过玩家等级；每升一级战力加 COMBAT_PER_LEVEL。
/// </summary>
public class EquipDataManager : SingletonCS<EquipDataManager>
{
    public const int PART_NUM = 5;
    public const int COMBAT_PER_LEVEL = 10;

    private ObscuredInt[] Levels
    {
        get { return PlayerDataManager.GetInstance().P_playerData.m_equipID; }
    }

    /// <summary>
    /// 旧档没有装备数据时补成 5 个 1 级部件并存档，再刷新角色属性
    /// </summary>
    public void Init()
    {
        PlayerDataManager pdm = PlayerDataManager.GetInstance();
        bool changed = false;
        if (pdm.P_playerData.m_equipID == null || pdm.P_playerData.m_equipID.Length < PART_NUM)
        {
            // A short array is replaced, not extended, so its old levels are lost and every part
            // restarts at level 1.
            pdm.P_playerData.m_equipID = new ObscuredInt[PART_NUM];
            changed = true;
        }
        for (int i = 0; i < PART_NUM; i++)
        {
            if (pdm.P_playerData.m_equipID[i] < 1)
            {
                pdm.P_playerData.m_equipID[i] = 1;
                changed = true;
            }
        }
        if (changed)
        {
            SaveManager.Instance.SavePlayerData(pdm.P_playerData);
        }
        pdm.RefreshHeroData();
    }

    public int GetEquipLevel(int part)
    {
        ObscuredInt[] levels = Levels;
        // A missing array, or an index past its end, reads as level 1.
        return levels == null || part >= levels.Length ? 1 : (int)levels[part];
    }

    public float GetEquipCombatAdd()
    {
        int total = 0;
        for (int i = 0; i < PART_NUM; i++)
        {
            // Level 1 adds nothing. Levels 3,1,2,1,1 give 3 extra levels, which is 30 combat.
            total += GetEquipLevel(i) - 1;
        }
        return total * COMBAT_PER_LEVEL;
    }

    /// <summary>
    /// 有部件等级低于玩家等级时可以升级
    /// </summary>
    public bool EquipCanUpgrade()
    {
        int playerLevel = PlayerDataManager.GetInstance().GetPlayerLevel();
        for (int i = 0; i < PART_NUM; i++)
        {
            // Returns true as soon as any one part is below the player level.
            if (GetEquipLevel(i) < playerLevel)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 累计升级装备的次数
    /// </summary>
    public int GetAllEquipUpCount()
    {
        return SaveManager.Instance.loadEquipUpNum();
    }
}
