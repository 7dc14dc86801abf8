/*
 * Owns the player's persistent records and the stats derived from them. At startup,
 * initDefaultData builds fresh records or LoadPlayerData reads saved ones. Init then applies the
 * saved role and derives m_playerData and m_weaponData. After any change to level, equipment or
 * weapon slots, the matching Refresh call must run before battle code reads the derived values.
 * Currency, experience and slot changes write their own record through SaveManager straight away,
 * and most also send PLAYERDATACHANGE so the UI can redraw. The battle flags live here too:
 * PlayerData resets them when a battle starts, and BattleOver resets them when it ends.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// 玩家数据管理：金币钻石与设置（P_playerinfo）、角色等级经验装备（P_playerData）、三个出战武器槽
/// （P_weaponData，槽位 = 武器类型-1）、累计战绩（P_gameData），经 SaveManager 存取；
/// 以及由它们算出的角色属性（m_playerData）和出战武器属性（m_weaponData），和本场战斗的状态。
/// 荣誉在 CurrencyManager，道具在 ItemManager，拥有的枪在 GunDataManager。
/// </summary>
public class PlayerDataManager
{
    private static PlayerDataManager m_instance;

    /// <summary>
    /// Created lazily on first call, with no locking.
    /// </summary>
    public static PlayerDataManager GetInstance()
    {
        if (m_instance == null)
        {
            m_instance = new PlayerDataManager();
        }
        return m_instance;
    }

    /// <summary>新玩家的角色</summary>
    public const int DEFAULT_ROLE = (int)GameDefine.CHARACTER.C_Wolf;

    public GameDefine.P_PlayerInfo P_playerinfo;
    public GameDefine.P_RoleData P_playerData;
    /// <summary>
    /// One entry per weapon type; a weapon of wpn_type n lives at index n - 1.
    /// </summary>
    public GameDefine.P_WeaponData[] P_weaponData = new GameDefine.P_WeaponData[WeaponDataManager.WEAPON_TYPE_NUM];
    public GameDefine.P_GameData P_gameData;

    /// <summary>当前角色在当前等级的属性</summary>
    public HeroData m_playerData;
    /// <summary>三个槽位的出战武器（空槽的 wpn_ID 为 0）</summary>
    public List<WeaponData> m_weaponData = new List<WeaponData>();

    // 本场战斗的状态
    public bool m_IsGameOver;
    public bool m_IsPlayerShoot;
    public GameDefine.E_GameState m_gameState = GameDefine.E_GameState.E_UI;

    /// <summary>
    /// Read-only. Changes go through DiamondsChange, which checks the balance, caps and saves.
    /// </summary>
    public int Diamonds
    {
        get { return P_playerinfo.m_Diamonds; }
    }

    public int GoldMoney
    {
        get { return P_playerinfo.m_GoldMoney; }
    }

    /// <summary>战斗中是否弹出购买确认框（玩家可在框里勾掉）</summary>
    public bool IsPopBuyUI
    {
        get { return P_playerinfo.m_IsPopBuyUI; }
        set
        {
            P_playerinfo.m_IsPopBuyUI = value;
            // Each assignment saves the whole player info record at once.
            SaveManager.Instance.SavePlayerInfo(P_playerinfo);
        }
    }

    public bool IsAssistAim
    {
        get { return SaveManager.Instance.GetAssistAim(); }
        set { SaveManager.Instance.SaveAssistAim(value); }
    }

    /// <summary>
    /// 第一次进游戏：建默认数据并存档。初始金币、钻石和武器取自 initial_info 表第一行
    /// （init_gold、init_diamond、init_weapon）。
    /// </summary>
    public void initDefaultData()
    {
        P_playerinfo = new GameDefine.P_PlayerInfo();
        // Negative table values are raised to 0.
        P_playerinfo.m_GoldMoney = Mathf.Max(0, initial_info.Instance().getInt(0, "init_gold"));
        P_playerinfo.m_Diamonds = Mathf.Max(0, initial_info.Instance().getInt(0, "init_diamond"));
        P_playerinfo.m_IsPopBuyUI = true;

        P_playerData = new GameDefine.P_RoleData();
        P_playerData.m_roleID = DEFAULT_ROLE;
        P_playerData.m_level = 1;
        P_playerData.m_curExp = 0;
        P_playerData.m_equipID = new ObscuredInt[EquipDataManager.PART_NUM];
        for (int i = 0; i < P_playerData.m_equipID.Length; i++)
        {
            // Every equipment part starts at ID 1.
            P_playerData.m_equipID[i] = 1;
        }

        P_weaponData = new GameDefine.P_WeaponData[WeaponDataManager.WEAPON_TYPE_NUM];
        int weaponID = initial_info.Instance().getInt(0, "init_weapon");
        int type = wpnConfig.Instance().getIntById(weaponID.ToString(), "wpn_type");
        // The starting weapon is placed only when its ID is positive and its wpn_type names an
        // existing slot; for example, type 2 goes to index 1. Otherwise every slot stays empty.
        if (weaponID > 0 && type >= 1 && type <= P_weaponData.Length)
        {
            P_weaponData[type - 1].m_weaponID = weaponID;
            P_weaponData[type - 1].m_weaponStar = WeaponDataManager.GetConfigStar(weaponID);
            P_weaponData[type - 1].m_level = 1;
        }

        P_gameData = new GameDefine.P_GameData();
        // Saves all four records, so later starts can go through LoadPlayerData.
        SavePlayerData();
    }

    public void LoadPlayerData()
    {
        // The records are replaced wholesale. Derived stats keep their old values until Init or a
        // Refresh method runs.
        P_playerinfo = SaveManager.Instance.LoadPlayerInfo();
        P_playerData = SaveManager.Instance.LoadPlayerData();
        P_weaponData = SaveManager.Instance.LoadWeapondata();
        P_gameData = SaveManager.Instance.LoadGameData();
    }

    public void SavePlayerData()
    {
        SaveManager.Instance.SavePlayerInfo(P_playerinfo);
        SaveManager.Instance.SavePlayerData(P_playerData);
        SaveManager.Instance.SaveWeaponData(P_weaponData);
        SaveManager.Instance.SaveGameData(P_gameData);
    }

    /// <summary>
    /// 数据读入（并兼容转换）之后调用：角色取当前选用的角色，算出角色和出战武器属性
    /// </summary>
    public void Init()
    {
        // The separately saved role replaces whatever role the loaded record held, and a level
        // below 1 is raised to 1 before stats are built.
        P_playerData.m_roleID = SaveManager.Instance.LoadRole();
        if (P_playerData.m_level < 1)
        {
            P_playerData.m_level = 1;
        }
        RefreshHeroData();
        RefreshWeaponData();
    }

    public void RefreshHeroData()
    {
        m_playerData = GetHeroDataByLevel(P_playerData.m_level);
        // Carries the saved experience into the freshly built stats.
        m_playerData.hero_cur_EXP = P_playerData.m_curExp;
    }

    public void RefreshWeaponData()
    {
        // Rebuilt from scratch with one entry per slot, in slot order, so an index into
        // m_weaponData is also a slot index. Slots with no unique ID get a WeaponData built from a
        // null gun.
        m_weaponData.Clear();
        for (int i = 0; i < P_weaponData.Length; i++)
        {
            GunData gun = P_weaponData[i].m_UniqueID > 0 ? GunDataManager.Instance.QueryGun(P_weaponData[i].m_UniqueID) : null;
            m_weaponData.Add(new WeaponData(gun));
        }
    }

    public int GetPlayerLevel()
    {
        return P_playerData.m_level;
    }

    public HeroData GetHeroDataByLevel(int level)
    {
        // Stats come from the role and level, plus the current equipment combat bonus.
        HeroData data = new HeroData(P_playerData.m_roleID, level);
        data.hero_Equip_combat_add = EquipDataManager.Instance.GetEquipCombatAdd();
        return data;
    }

    /// <summary>
    /// 加经验，满经验升级（到 GameDefine.MaxLevel 为止）并存档
    /// </summary>
    public void AddExp(ObscuredFloat exp)
    {
        int level = P_playerData.m_level;
        // Example: level 3 with 40 experience gains 100, making 140. If level 3 needs 80 and level
        // 4 needs 120, the loop pays 80 to reach level 4; the remaining 60 is below 120, so it
        // stops at level 4 with 60.
        float cur = (int)P_playerData.m_curExp + (float)exp;
        while (level < GameDefine.MaxLevel)
        {
            float need = new HeroData(P_playerData.m_roleID, level).hero_MaxEXP;
            // A requirement of 0 or less ends the loop, so a bad table row cannot keep levelling
            // forever.
            if (need <= 0 || cur < need)
            {
                break;
            }
            cur -= need;
            level++;
        }
        // Reaching the maximum level discards any leftover experience.
        if (level >= GameDefine.MaxLevel)
        {
            level = GameDefine.MaxLevel;
            cur = 0;
        }
        P_playerData.m_level = level;
        P_playerData.m_curExp = (int)cur;
        RefreshHeroData();
        SaveManager.Instance.SavePlayerData(P_playerData);
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }

    /// <summary>
    /// 金币增减（上限 GameDefine.MONEY_UP_LINE，不低于 0）
    /// </summary>
    public void MoneyChange(int num)
    {
        // Example: 100 gold with num -150 clamps to 0; unlike DiamondsChange, it does not refuse
        // the change.
        P_playerinfo.m_GoldMoney = Mathf.Clamp((int)P_playerinfo.m_GoldMoney + num, 0, GameDefine.MONEY_UP_LINE);
        SaveManager.Instance.SavePlayerInfo(P_playerinfo);
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }

    /// <summary>
    /// 钻石增减；扣减时钻石不够返回 false，什么也不改
    /// </summary>
    public bool DiamondsChange(int num)
    {
        int value = (int)P_playerinfo.m_Diamonds + num;
        // Example: 30 diamonds with num -50 returns false and nothing is saved. Going over the cap
        // is trimmed without a failure.
        if (value < 0)
        {
            return false;
        }
        P_playerinfo.m_Diamonds = Mathf.Min(value, GameDefine.MONEY_UP_LINE);
        SaveManager.Instance.SavePlayerInfo(P_playerinfo);
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        return true;
    }

    /// <summary>
    /// 把槽位 slot 换成这把枪（调用方已写好 m_UniqueID）
    /// </summary>
    public void ChangeWeaponInPackage(int slot, ObscuredInt weaponID, ObscuredInt star)
    {
        // slot indexes P_weaponData directly. An existing level is kept, and a slot that was empty
        // starts at level 1.
        P_weaponData[slot].m_weaponID = weaponID;
        P_weaponData[slot].m_weaponStar = star;
        if (P_weaponData[slot].m_level < 1)
        {
            P_weaponData[slot].m_level = 1;
        }
        // The derived list is refreshed before saving, so battle code sees the new gun at once.
        RefreshWeaponData();
        SaveManager.Instance.SaveWeaponData(P_weaponData);
    }

    public bool GetIsGameOver()
    {
        return m_IsGameOver;
    }

    /// <summary>
    /// 一场战斗结束（离开战斗场景）：战斗状态回到界面状态，存下本场改动的数据
    /// </summary>
    public void BattleOver()
    {
        // Leaves m_IsGameOver as it is; PlayerData.Awake clears it when the next battle starts.
        m_IsPlayerShoot = false;
        m_gameState = GameDefine.E_GameState.E_UI;
        SavePlayerData();
    }
}
