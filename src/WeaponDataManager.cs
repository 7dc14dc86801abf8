/*
 * Keeps weapon-level data next to GunDataManager, which holds the owned guns themselves. At
 * start-up weaponDataInitLocal sets up skills, then guns, then has SaveManager fill m_parts.
 * Unlock records are read and written by loadWeaponData and saveWeaponData under the weaponUnlock
 * key. Ownership, star and power queries scan GunDataManager's guns and fall back to wpnConfig
 * values, and GetMaxCeWithLeaseWeapon scans the shop table for lease goods.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// 武器数据管理：武器部件等级（m_parts，由 SaveManager.loadWeaponData 读写）、解锁过的武器，
/// 以及按武器ID查询拥有情况、星级、战力。拥有的枪本身由 GunDataManager 管理。
/// </summary>
public class WeaponDataManager
{
    /// <summary>
    /// Created once by the static initializer; the private constructor keeps it the only instance.
    /// </summary>
    public static readonly WeaponDataManager instance = new WeaponDataManager();

    /// <summary>武器类型数（突击、狙击、机枪），也是出战槽位数</summary>
    public static int WEAPON_TYPE_NUM = 3;
    /// <summary>每把武器的部件数</summary>
    public static int WEAPONPARTALLNUM = 7;
    /// <summary>旧版 "weaponLevel" 数组的长度</summary>
    public static int WEAPONALLNUM = System.Enum.GetValues(typeof(GameDefine.GunID)).Length;

    /// <summary>
    /// 一把基础武器的部件存档：m_level[j] = 武器ID*1000 + (j+1)*100 + 等级
    /// </summary>
    public struct ST_SAVEPARTS
    {
        public int m_weaponUniteID;
        public int m_weaponUniteCount;
        /// <summary>
        /// The number of valid entries in m_level; IsWeaponTypeUp loops only this far.
        /// </summary>
        public int m_count;
        /// <summary>
        /// Encoding example: weapon 11, second part (j = 1), level 35 gives 11000 + 200 + 35 =
        /// 11235, and % 100 recovers 35. This holds only while the level stays below 100.
        /// </summary>
        public ObscuredInt[] m_level;
        public int m_gunLevel;
    }

    public ST_SAVEPARTS[] m_parts = new ST_SAVEPARTS[0];
    /// <summary>武器界面当前选中的武器序号</summary>
    public int m_currentDataIndex;

    private List<int> m_unlocked = new List<int>();

    private WeaponDataManager()
    {
    }

    /// <summary>
    /// 启动时读入本地武器数据：技能、拥有的枪、部件等级
    /// </summary>
    public void weaponDataInitLocal()
    {
        // Skills are set up before guns, and SaveManager loads the part data last.
        SkillDataManager.Instance.Init();
        GunDataManager.Instance.InitData();
        SaveManager.Instance.loadWeaponData();
    }

    /// <summary>
    /// 读解锁过的武器（部件数组已由 SaveManager 填好）
    /// </summary>
    public void loadWeaponData()
    {
        // Replaces the in-memory list with the saved array instead of merging the two.
        m_unlocked = new List<int>(SaveUtilty.GetIntArray("weaponUnlock"));
    }

    public void saveWeaponData()
    {
        SaveUtilty.SetIntArray("weaponUnlock", m_unlocked.ToArray());
    }

    /// <summary>
    /// 解锁（获得）一把武器：加一把该武器的枪并记下解锁
    /// </summary>
    public void weaponUnLock(int weaponID)
    {
        // A gun is added on every call, even for an id already unlocked; only the unlock record is
        // deduplicated and saved once.
        GunDataManager.Instance.AddGun(weaponID, GetConfigStar(weaponID));
        if (!m_unlocked.Contains(weaponID))
        {
            m_unlocked.Add(weaponID);
            saveWeaponData();
        }
    }

    public bool IsNoHaveGunById(int weaponID)
    {
        // Counts as not owned when GetSameGun returns zero or less.
        return GunDataManager.Instance.GetSameGun(weaponID) <= 0;
    }

    /// <summary>
    /// 武器的星级：拥有时取拥有的枪中最高星，否则取配置星级
    /// </summary>
    public int getWeaponStarLevel(int weaponID)
    {
        // Starting at -1 lets an owned gun with star 0 still count. Guns of this id at stars 2 and
        // 4 give 4, and no gun gives the config star.
        int star = -1;
        List<GunData> guns = GunDataManager.Instance.GetTotalGunData();
        for (int i = 0; i < guns.Count; i++)
        {
            if (guns[i].WeaponID == weaponID && guns[i].WeaponStar > star)
            {
                star = guns[i].WeaponStar;
            }
        }
        return star >= 0 ? star : GetConfigStar(weaponID);
    }

    /// <summary>
    /// 新得到的枪的星级（wpnConfig highest_star，没填时为 1）
    /// </summary>
    public static int GetConfigStar(int weaponID)
    {
        int star = wpnConfig.Instance().getIntById(weaponID.ToString(), "highest_star");
        // Values of 0 or below are raised to 1, so a new gun never starts below one star.
        return star > 0 ? star : 1;
    }

    /// <summary>
    /// 是否已有枪升过星（星级高于配置星级）
    /// </summary>
    public bool IsFirstStarAdvance()
    {
        List<GunData> guns = GunDataManager.Instance.GetTotalGunData();
        for (int i = 0; i < guns.Count; i++)
        {
            // Each gun is compared with its own config star, and the first higher one ends the
            // scan.
            if (guns[i].WeaponStar > GetConfigStar(guns[i].WeaponID))
            {
                return true;
            }
        }
        return false;
    }

    public ST_SAVEPARTS GetParts(int weaponID)
    {
        for (int i = 0; i < m_parts.Length; i++)
        {
            if (m_parts[i].m_weaponUniteID == weaponID)
            {
                return m_parts[i];
            }
        }
        // No match returns a default struct whose m_count is 0 and m_level is null, so callers
        // that loop to m_count read nothing.
        return new ST_SAVEPARTS();
    }

    /// <summary>
    /// 类型序号 typeIndex（0 起）里是否有拥有的武器还能升级部件：部件等级不能超过玩家等级
    /// </summary>
    public bool IsWeaponTypeUp(int typeIndex)
    {
        int playerLevel = PlayerDataManager.GetInstance().GetPlayerLevel();
        List<GunData> guns = GunDataManager.Instance.GetTotalGunData();
        for (int i = 0; i < guns.Count; i++)
        {
            // typeIndex starts at 0 and WeaponType at 1, hence the + 1.
            if (guns[i].WeaponType != typeIndex + 1)
            {
                continue;
            }
            ST_SAVEPARTS parts = GetParts(guns[i].WeaponID);
            for (int j = 0; j < parts.m_count; j++)
            {
                // One part below the player level is enough: at player level 20, a part at level
                // 19 returns true.
                if ((int)parts.m_level[j] % 100 < playerLevel)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public int GetAllWeaponUpCount()
    {
        return SaveManager.Instance.loadWeaponUpNum();
    }

    public ST_WEAPON GetWeaponDataByUniqueID(ObscuredInt uniqueID)
    {
        GunData gun = GunDataManager.Instance.QueryGun(uniqueID);
        if (gun == null)
        {
            // An unknown unique id gives an empty ST_WEAPON rather than null.
            return new ST_WEAPON();
        }
        return GetMaxStarWeaponMaxData((int)gun.WeaponID);
    }

    /// <summary>
    /// 武器配置里的名字和战力
    /// </summary>
    public ST_WEAPON GetMaxStarWeaponMaxData(object weaponID)
    {
        // weaponID is formatted with ToString to form the wpnConfig row key, so any id type with a
        // matching text form works.
        string id = weaponID.ToString();
        ST_WEAPON weapon = new ST_WEAPON();
        weapon.Name = wpnConfig.Instance().getById(id, "wpn_name");
        weapon.CE = wpnConfig.Instance().getFloatById(id, "wpn_combat");
        return weapon;
    }

    /// <summary>
    /// 商店可租赁、玩家还没有的武器中战力最高的一把；没有时为 null
    /// </summary>
    public LeaseWeaponData GetMaxCeWithLeaseWeapon()
    {
        LeaseWeaponData best = null;
        // Starting below every real value lets the first qualifying row win. Later rows replace it
        // only with strictly higher power, so ties keep the earlier shop row.
        float bestCE = float.MinValue;
        CSVReader table = shop.Instance();
        for (int i = 0; i < table.num(); i++)
        {
            if (table.getInt(i, "type") != (int)GameDefine.EN_GoodType.GoodLease)
            {
                continue;
            }
            int weaponID = table.getInt(i, "data_ID");
            // Skips rows with no weapon id and weapons the player already owns.
            if (weaponID <= 0 || !IsNoHaveGunById(weaponID))
            {
                continue;
            }
            float ce = GetMaxStarWeaponMaxData(weaponID).CE;
            if (ce > bestCE)
            {
                bestCE = ce;
                // A new result object is built for each improvement, and only the last one is
                // returned.
                best = new LeaseWeaponData();
                best.shopID = table.getInt(i, "ID");
                best.wpnStarID = weaponID;
            }
        }
        return best;
    }
}
