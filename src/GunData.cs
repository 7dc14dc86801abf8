/*
 * Keeps the player's owned guns in a singleton list loaded from SaveManager and hands out unique
 * IDs from a persisted counter. Each add, star change and delete is written back through
 * SaveManager. InitData must run first, because dataList and indexID are loaded only there. UseGun
 * copies a gun into the player's weapon slot chosen by its WeaponType and sends refresh events,
 * including FIGHTNUMCHANGE. Compatible links the first three player weapon slots that have no
 * unique ID to a gun record, creating one if needed.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using LogSystem;
using UnityEngine;

public class GunData
{
    ObscuredInt m_WeaponID;

    public ObscuredInt WeaponID
    {
        get 
        {
            return m_WeaponID; 
        } 
        // Setting the ID also reloads WeaponType from the weapon config's "wpn_type" column, so
        // the two stay in sync. WeaponType itself is a plain int, not obscured.
        set
        {
            m_WeaponID = value;
            WeaponType = wpnConfig.Instance().getIntById(m_WeaponID.ToString(), "wpn_type");
        }
    }
    public ObscuredInt UniqueID;
    public ObscuredInt WeaponStar;
    public ObscuredInt Status;
    public ObscuredInt WeaponBreak;
    public int WeaponType;
    public ObscuredInt SkillUniqueID;
}

public class GunDataManager
{
    private static GunDataManager m_instance;
    private List<GunData> dataList;
    /// <summary>
    /// Last unique ID handed out. Each new gun takes the value after the increment, so IDs continue
    /// one above the loaded value.
    /// </summary>
    private ObscuredInt indexID;

    static readonly object lockHelper = new object();
    public static GunDataManager Instance
    {
        get
        {
            // Double-checked lock: the outer check skips locking once the instance exists, and the
            // inner check stops two threads that both saw null from each creating one.
            if (m_instance == null)
            {
                lock (lockHelper)
                {
                    if (m_instance == null)
                    {
                        m_instance = new GunDataManager();
                    }
                }
            }
            return m_instance;
        }
    }

    public void InitData()
    {
        dataList = SaveManager.Instance.LoadGunData();
        indexID = SaveManager.Instance.LoadGunDataIndex();
    }

    public void AddID()
    {
        indexID++;
        // Saved at once, so the next session continues counting from this value.
        SaveManager.Instance.SaveGunDataIndex(indexID);
    }

    public GunData AddGun(int weaponID, int star)
    {
        AddID();

        GunData gunData = new GunData();

        gunData.UniqueID = indexID;
        gunData.WeaponID = weaponID;
        gunData.WeaponStar = star;
        gunData.Status = 1;
        gunData.WeaponBreak = 0;
        gunData.SkillUniqueID = SkillDataManager.Instance.GetSkillUniqueID((int)gunData.WeaponID);

        dataList.Add(gunData);

        SaveManager.Instance.SaveGunData(gunData);

        return gunData;
    }

    /// <summary>
    /// Differs from AddGun in four ways: the counter and gun stay in memory only, nothing is saved,
    /// WeaponBreak starts at 1 instead of 0, and the skill ID comes from the non-saving
    /// SkillDataManager call.
    /// </summary>
    public GunData AddGunNoSave(int weaponID, int star)
    {
        indexID++;

        GunData gunData = new GunData();

        gunData.UniqueID = indexID;
        gunData.WeaponID = weaponID;
        gunData.WeaponStar = star;
        gunData.Status = 1;
        gunData.WeaponBreak = 1;
        gunData.SkillUniqueID = SkillDataManager.Instance.GetSkillUniqueIDNoSave((int)gunData.WeaponID);

        dataList.Add(gunData);

        return gunData;
    }

    public void UseGun(GunData data)
    {
        // WeaponType counts from 1 and the slot array from 0, so type 1 maps to slot 0.
        PlayerDataManager.GetInstance().P_weaponData[data.WeaponType - 1].m_UniqueID = data.UniqueID;
        PlayerDataManager.GetInstance()
            .ChangeWeaponInPackage(data.WeaponType - 1, data.WeaponID, data.WeaponStar);
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);
        vp_GlobalEvent.Send(EventName.WEAPONEQUIPCHANGE);
        vp_GlobalEvent.Send(EventName.FIGHTNUMCHANGE);
    }

    public void UseGun(int weaponID)
    {
        GunData data = null;

        // Takes the first gun whose weapon ID matches.
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].WeaponID == weaponID)
            {
                data = dataList[i];
                break;
            }
        }

        UseGun(data);
    }

    public GunData QueryGun(int uniqueID)
    {
        int count = dataList.Count;
        for (int i = 0; i < count; i++)
        {
            if (dataList[i].UniqueID == uniqueID)
            {
                return dataList[i];
            }
        }

        return null;
    }
    /// <summary>
    /// 通过武器ID获取武器数据
    /// </summary>
    /// <returns></returns>
    /// <param name="weaponID">武器ID</param>
    public GunData GetGunDataByWeaponID(int weaponID)
    {
        int count = dataList.Count;
        for (int i = 0; i < count; i++)
        {
            if (dataList[i].WeaponID == weaponID)
            {
                return dataList[i];
            }
        }
        return null;
    }

    public void SetGunStar(int id, int star)
    {
        GunData data = QueryGun(id);
        data.WeaponStar = star;
        SaveManager.Instance.SaveGunData(data);
    }

    public void DelGun(int uniqueID)
    {
        GunData data = QueryGun(uniqueID);

        if (data == null)
        {
            Logger.Log("ID:" + uniqueID + " 找不到");
        }
        else
        {
            DelGun(data);
        }
    }

    public void DelGun(GunData data)
    {
        dataList.Remove(data);

        SaveManager.Instance.DelGunData(data);
    }

    public int GetTotalGun()
    {
        return dataList.Count;
    }

    public List<GunData> GetTotalGunData()
    {
        // Returns the manager's own list, so any change a caller makes changes the stored
        // collection.
        return dataList;
    }

    public bool IsHaveGun(GunData data)
    {
        return dataList.Contains(data);
    }

    public int GetSameGun(int weaponID)
    {
        int num = 0;

        int count = dataList.Count;
        for (int i = 0; i < count; i++)
        {
            if (dataList[i].WeaponID == weaponID)
            {
                num += 1;
            }
        }

        return num;
    }

    public bool IsHaveGunByType(int type)
    {
        int count = dataList.Count;
        for (int i = 0; i < count; i++)
        {
            if (dataList[i].WeaponType == type)
            {
                return true;
            }
        }
        return false;
    }

    private GunData CompatibleProccess(int weaponID)
    {
        GunData data = null;

        int count = dataList.Count;
        for (int i = 0; i < count; i++)
        {
            // There is no break, so unlike GetGunDataByWeaponID this returns the last matching
            // gun.
            if (dataList[i].WeaponID == weaponID)
            {
                data = dataList[i];
            }
        }

        return data;
    }

    public void Compatible()
    {
        // Only the first three weapon slots are checked, and a slot is handled only while its
        // m_UniqueID is still 0.
        for (int i = 0; i < 3; i++)
        {
            if (PlayerDataManager.GetInstance().P_weaponData[i].m_UniqueID == 0)
            {
                int weaponID = 0;

                // IDs above 10000 are cut down by integer division, so 12003 becomes 12. Smaller
                // IDs are used as they are, and 0 or less skips the slot.
                if (PlayerDataManager.GetInstance().P_weaponData[i].m_weaponID > 10000)
                {
                    weaponID = PlayerDataManager.GetInstance().P_weaponData[i].m_weaponID/1000;
                }
                else
                {
                    weaponID = PlayerDataManager.GetInstance().P_weaponData[i].m_weaponID;
                }

                if (weaponID > 0)
                {
                    GunData data = CompatibleProccess(weaponID);

                    if (data == null)
                    {
                        data = AddGun(weaponID,
                            PlayerDataManager.GetInstance().P_weaponData[i].m_weaponStar);
                    }
                    // The slot's ID and star are rewritten from the gun record, so an existing
                    // gun's star replaces the slot's own star.
                    PlayerDataManager.GetInstance().P_weaponData[i].m_UniqueID = data.UniqueID;
                    PlayerDataManager.GetInstance().P_weaponData[i].m_weaponID = data.WeaponID;
                    PlayerDataManager.GetInstance().P_weaponData[i].m_weaponStar = data.WeaponStar;
                }
            }
        }
    }

    public bool IsNeedTurnSave()
    {
        // True only when no guns are loaded.
        return dataList.Count == 0;
    }

    public uint GetMglibValue()
    {
        uint path = 0;
        try
        {
            // Passes the app's data path and "classes.dex" to MgLib.CheckCrcInAPK. Any exception
            // yields 0.
            path = MgLib.CheckCrcInAPK(Application.dataPath, "classes.dex");
            return path;
        }
        catch(Exception exception)
        {
            return path;
        }
    }
}
