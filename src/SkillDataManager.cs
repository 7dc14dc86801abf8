/*
 * Keeps one skill record per weapon ID, loaded from the save by Init, and hands out each record's
 * unique ID. The first time a weapon is asked for, it creates a level-1 record from the weapon
 * table's skill_ID. New IDs come from a counter that is incremented before use and, in the saving
 * variant, written back together with the record.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 武器技能管理：每种武器（武器ID）一条技能记录，同种武器的枪共用。存档在 SaveManager 的
/// GunSkillData 系列键里。
/// </summary>
public class SkillDataManager
{
    private static SkillDataManager m_instance;
    /// <summary>存档由启动时的 WeaponDataManager.weaponDataInitLocal 调 Init 读入</summary>
    public static SkillDataManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new SkillDataManager();
            }
            return m_instance;
        }
    }

    private List<SkillData> m_dataList;
    private ObscuredInt m_indexID;

    /// <summary>
    /// 从存档重新读入
    /// </summary>
    public void Init()
    {
        // Init must run before any lookup, because the lookups read m_dataList.
        m_dataList = SaveManager.Instance.LoadGunSkillData();
        m_indexID = SaveManager.Instance.LoadGunSkillDataIndex();
    }

    public SkillData GetSkillData(ObscuredInt uniqueID)
    {
        for (int i = 0; i < m_dataList.Count; i++)
        {
            if (m_dataList[i].UniqueID == uniqueID)
            {
                return m_dataList[i];
            }
        }
        return null;
    }

    private SkillData GetSkillDataByWeapon(int weaponID)
    {
        for (int i = 0; i < m_dataList.Count; i++)
        {
            if (m_dataList[i].WeaponID == weaponID)
            {
                return m_dataList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 武器的技能编号；第一次取时建一条 1 级技能并存档。武器没有技能（skill_ID &lt;= 0）时为 0。
    /// </summary>
    public ObscuredInt GetSkillUniqueID(int weaponID)
    {
        return GetSkillUniqueID(weaponID, true);
    }

    /// <summary>
    /// 同 GetSkillUniqueID，但新建的记录不存档（临时的枪用）
    /// </summary>
    public ObscuredInt GetSkillUniqueIDNoSave(int weaponID)
    {
        return GetSkillUniqueID(weaponID, false);
    }

    private ObscuredInt GetSkillUniqueID(int weaponID, bool save)
    {
        SkillData data = GetSkillDataByWeapon(weaponID);
        if (data != null)
        {
            return data.UniqueID;
        }
        int skillID = wpnConfig.Instance().getIntById(weaponID.ToString(), "skill_ID");
        if (skillID <= 0)
        {
            // Returns 0 without touching the counter or adding a record, so weapons with no skill
            // get no entry.
            return 0;
        }
        // With a saved counter of 5, the new record gets ID 6.
        m_indexID++;
        data = new SkillData();
        data.UniqueID = m_indexID;
        data.SkillID = skillID;
        data.SkillLevel = 1;
        data.WeaponID = weaponID;
        m_dataList.Add(data);
        // In the no-save variant the record and counter change only in memory; a later saving call
        // for another weapon writes the counter and that weapon's record, but not this one.
        if (save)
        {
            SaveManager.Instance.SaveGunSkillDataIndex(m_indexID);
            SaveManager.Instance.SaveGunSkillData(data);
        }
        return data.UniqueID;
    }
}
