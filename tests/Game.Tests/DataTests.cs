using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// The player's saved data (area data), driven through the game's own code.
public class DataTests : IDisposable
{
    // initial_info with the first-run defaults (gold, diamonds, starting weapon 1102, a rifle).
    const string INITIAL_INFO = "ID,guide_finger,init_gold,init_diamond,init_weapon\n1,3,5000,100,1102\n";
    readonly CSVReader m_oldInitialInfo;

    public DataTests()
    {
        StandIn.Engine.Reset();
        PlayerPrefs.DeleteAll();
        ConfigManager.CsvCache.TryGetValue("initial_info", out m_oldInitialInfo);
        ConfigManager.CsvCache["initial_info"] = new CSVReader("initial_info", INITIAL_INFO);
    }

    public void Dispose()
    {
        if (m_oldInitialInfo != null)
        {
            ConfigManager.CsvCache["initial_info"] = m_oldInitialInfo;
        }
        else
        {
            ConfigManager.CsvCache.Remove("initial_info");
        }
        PlayerPrefs.DeleteAll();
    }

    // The data steps of TitleMain.initGameData, in its order.
    static void InitGameData()
    {
        WeaponDataManager.instance.weaponDataInitLocal();
        ItemManager.instance.initItems();
        if ((int)SaveManager.Instance.LoadFirstGame() == 0)
        {
            PlayerDataManager.GetInstance().initDefaultData();
            SaveManager.Instance.SaveFirstGame(1);
            SaveManager.Instance.SaveRole(301);
        }
        else
        {
            PlayerDataManager.GetInstance().LoadPlayerData();
        }
        CurrencyManager.Instance.Init();
        GunDataManager.Instance.Compatible();
        SaveManager.Instance.LoadModeData();
        SaveManager.Instance.TransferRoleData();
        PlayerDataManager.GetInstance().Init();
        PlayerDataManager.GetInstance().SavePlayerData();
        EquipDataManager.Instance.Init();
        RankManager.Instance.Init();
        EnergyMgr.Instance.Init();
    }

    static PlayerDataManager Player
    {
        get { return PlayerDataManager.GetInstance(); }
    }

    [Fact]
    public void FirstRunCreatesDefaultsAndSecondRunLoadsThemBack()
    {
        InitGameData();
        Assert.Equal(1, Player.GetPlayerLevel());
        Assert.Equal(301, (int)Player.P_playerData.m_roleID);
        Assert.Equal(5000, Player.GoldMoney);
        Assert.Equal(100, Player.Diamonds);
        Assert.Equal(1, GunDataManager.Instance.GetTotalGun());
        int unique = Player.P_weaponData[0].m_UniqueID;
        Assert.True(unique > 0);
        Assert.Equal(1102, Player.m_weaponData[0].wpn_ID);
        Assert.Same(GunDataManager.Instance.QueryGun(unique), Player.m_weaponData[0].gunData);

        Player.MoneyChange(250);
        Assert.True(Player.DiamondsChange(-40));

        // Second start: everything comes back from the saves, nothing is created twice.
        PlayerPrefs.Save();
        InitGameData();
        Assert.Equal(1, Player.GetPlayerLevel());
        Assert.Equal(301, SaveManager.Instance.LoadRole());
        Assert.Equal(5250, Player.GoldMoney);
        Assert.Equal(60, Player.Diamonds);
        Assert.Equal(1, GunDataManager.Instance.GetTotalGun());
        Assert.Equal(unique, (int)Player.P_weaponData[0].m_UniqueID);
        Assert.Equal(3, (int)Player.P_weaponData[0].m_weaponStar);
    }

    [Fact]
    public void DailySignInCountsOnceADayAndTheCumulativeAwardLandsInMoneyAndItems()
    {
        InitGameData();
        DateTime today = new DateTime(2026, 3, 10, 9, 0, 0);
        Assert.True(SignInManager.SignIn(today));
        Assert.False(SignInManager.SignIn(today.AddHours(5)));
        Assert.True(SignInManager.SignIn(today.AddDays(1)));
        Assert.True(SignInManager.SignIn(today.AddDays(2)));
        Assert.Equal(3, PlayerPrefs.GetInt("attendanceDays"));
        Assert.Equal(3, SaveManager.Instance.GetAttendanceMonthDay());
        Assert.Equal(3, SignInManager.m_signDay);

        // sign_in_total row 1: after 3 days, 2000 gold, 20 diamonds and 3 grenades (401).
        AttendanceAdd add = new GameObject("addContent").AddComponent<AttendanceAdd>();
        Assert.Equal(3, add.GetAttendanceAddDay());
        Assert.False(add.GetAwardStatus(1));
        typeof(AttendanceAdd).GetField("m_awardID", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(add, 1);
        typeof(AttendanceAdd).GetField("m_checkText", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(add, new GameObject("checkText").transform);
        int grenades = ItemManager.instance.getItemNumById(401);
        try
        {
            add.GetAward();
        }
        catch (Exception)
        {
            // Only the award panel's redraw after the grant needs the board's UI, which is not built here.
        }
        Assert.Equal(5000 + 2000, Player.GoldMoney);
        Assert.Equal(100 + 20, Player.Diamonds);
        Assert.Equal(grenades + 3, ItemManager.instance.getItemNumById(401));
        Assert.True(add.GetAwardStatus(1));
    }

    [Fact]
    public void RewardsFromBoardsGoThroughAddObjectManagerIntoTheSaves()
    {
        InitGameData();
        GameDefine.ObjectInfo info = new GameDefine.ObjectInfo();
        info.objectType = GameDefine.EN_ObjectType.ObjectGold;
        info.objectNum = 300;
        AddObjectManager.Instance.AddObjectByObjectInfo(info, (int)AddObjectManager.objPosType.LevelSuccess);
        info.objectType = GameDefine.EN_ObjectType.ObjectHonor;
        info.objectNum = 12;
        AddObjectManager.Instance.AddObjectByObjectInfo(info, OutputSource.e_Activity);
        info.objectType = GameDefine.EN_ObjectType.ObjectItem;
        info.objectId = 7002;
        info.objectNum = 2;
        AddObjectManager.Instance.AddObjectByObjectInfo(info, OutputSource.e_Activity);
        info.objectType = GameDefine.EN_ObjectType.ObjectWeapen;
        info.objectId = 1104;
        info.objectNum = 1;
        AddObjectManager.Instance.AddObjectByObjectInfo(info, OutputSource.e_Activity);

        Assert.Equal(5300, (int)SaveManager.Instance.LoadPlayerInfo().m_GoldMoney);
        Assert.Equal(12f, (float)SaveManager.Instance.GetHonor());
        Assert.Equal(2, PlayerPrefs.GetInt("ItemNum_7002"));
        Assert.False(WeaponDataManager.instance.IsNoHaveGunById(1104));
        Assert.Equal(2, SaveManager.Instance.LoadGunData().Count);
    }

    [Fact]
    public void WeaponInventoryEquipsAnOwnedGunAndConvertsAnOldSave()
    {
        // An old save: a rifle in slot 0 written as an id with level digits, no owned-gun list.
        SaveManager.Instance.SaveFirstGame(1);
        PlayerPrefs.SetInt("WeaponData_m_weaponID0", 1104003);
        PlayerPrefs.SetInt("WeaponData_m_weaponStar0", 2);
        PlayerPrefs.SetInt("PlayerData_m_level", 4);
        InitGameData();
        Assert.Equal(1, GunDataManager.Instance.GetTotalGun());
        Assert.Equal(1104, (int)Player.P_weaponData[0].m_weaponID);
        Assert.Equal(2, (int)GunDataManager.Instance.GetGunDataByWeaponID(1104).WeaponStar);
        Assert.Equal(4, Player.GetPlayerLevel());

        WeaponDataManager.instance.weaponUnLock(1105);
        GunDataManager.Instance.UseGun(1105);
        Assert.Equal(1105, Player.m_weaponData[0].wpn_ID);
        Assert.Equal(1105, PlayerPrefs.GetInt("WeaponData_m_weaponID0"));
        Assert.Equal(2, GunDataManager.Instance.GetTotalGun());
    }

    [Fact]
    public void GrowthFundJoinsFor1000DiamondsAndPaysEachMilestoneOnce()
    {
        InitGameData();
        GrowUpActivity.m_yet_join = 0;
        GrowUpActivity.m_reward_id = 0;
        Array.Clear(GrowUpActivity.m_isGetReward, 0, GrowUpActivity.m_isGetReward.Length);
        GameObject board = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("MoneyActivity/growUpActivity"));
        GrowUpActivity activity = board.GetComponent<GrowUpActivity>();

        // 100 diamonds: joining is refused and nothing is taken.
        activity.JoinBtn();
        Assert.Equal(0, GrowUpActivity.m_yet_join);
        Assert.Equal(100, Player.Diamonds);

        Player.DiamondsChange(1000);
        activity.JoinBtn();
        Assert.Equal(1, GrowUpActivity.m_yet_join);
        Assert.Equal(100, Player.Diamonds);

        // growUp row 1: level 5 pays 100 diamonds, once.
        Assert.False(GrowUpActivity.IsShowTips());
        Player.P_playerData.m_level = 5;
        Assert.True(GrowUpActivity.IsShowTips());
        GrowUpCell cell = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("MoneyActivity/growUpCell"))).GetComponent<GrowUpCell>();
        cell.SetData(5, 100);
        cell.UpdateUI(0);
        cell.GetReward();
        Assert.Equal(200, Player.Diamonds);
        Assert.Equal(1, GrowUpActivity.m_isGetReward[0]);
        Assert.False(GrowUpActivity.IsShowTips());
    }
}
