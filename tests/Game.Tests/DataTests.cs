using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The player's saved data, driven through the game's own code from the title's start.
public class DataTests : GameTest
{
    [Fact]
    public void FirstRunCreatesDefaultsAndSecondRunLoadsThemBack()
    {
        // initial_info: 5000 gold, 100 diamonds, starting weapon 1102 (a rifle); on to the shop's gold pack
        Transform pack = ShopTests.ShopCell(2, "金币 一袋金币");
        Assert.True(GlobalData.m_isNewPlayer);
        Assert.Equal(1, Player.GetPlayerLevel());
        Assert.Equal(PlayerDataManager.DEFAULT_ROLE, (int)Player.P_playerData.m_roleID);
        Assert.Equal(5000, Player.GoldMoney);
        Assert.Equal(100, Player.Diamonds);
        Assert.Equal(1, GunDataManager.Instance.GetTotalGun());
        int unique = Player.P_weaponData[0].m_UniqueID;
        Assert.True(unique > 0);
        Assert.Equal((int)GameDefine.GunID.G_M4A1, Player.m_weaponData[0].wpn_ID);
        Assert.Same(GunDataManager.Instance.QueryGun(unique), Player.m_weaponData[0].gunData);
        Assert.Equal(FunctionSwitch.VERSION, SaveManager.Instance.LoadOldVersion());

        Click(pack, "buy");   // 5000 gold for 20 diamonds

        // Second start: everything comes back from the saves, nothing is created twice.
        StandIn.Engine.Reset();
        StartTitle();
        Assert.False(GlobalData.m_isNewPlayer);
        Assert.Equal(1, Player.GetPlayerLevel());
        Assert.Equal(PlayerDataManager.DEFAULT_ROLE, SaveManager.Instance.LoadRole());
        Assert.Equal(10000, Player.GoldMoney);
        Assert.Equal(80, Player.Diamonds);
        Assert.Equal(1, GunDataManager.Instance.GetTotalGun());
        Assert.Equal(unique, (int)Player.P_weaponData[0].m_UniqueID);
        Assert.Equal(3, (int)Player.P_weaponData[0].m_weaponStar);
    }

    [Fact]
    public void SignInClaimsTodayOnceAndLaterDaysCountTowardTheCumulativeAwardPaidOnce()
    {
        // Played this version yesterday and signed in then.
        SaveManager.Instance.saveGameVersion(FunctionSwitch.VERSION);
        PlayerPrefs.SetString("AttMonthDay", DateTime.Now.AddDays(-1).ToShortDateString());
        StartTitle();
        Transform present = TapStart().Find("PopGift/PanelPresent/PresentAttendance");
        Assert.True(present.Find("TipImg").gameObject.activeSelf);
        Tap(present.GetComponent<Button>());
        StandIn.Engine.Tick(0.02f);
        Transform board = GameObject.Find("attendanceSystem").transform;
        Transform days = board.Find("panel/monthPanel/grid");
        Button sign = board.Find("panel/signButton").GetComponent<Button>();
        Text counted = board.Find("panel/addPanel/addTitle/addText").GetComponent<Text>();

        // sign_in day 1: 1000 gold; the day is marked on the board and the menu's mark clears.
        Tap(sign);
        Until(() => Player.GoldMoney == 5000 + 1000);
        Assert.True(days.Find("item_1/finishPanel").gameObject.activeSelf);
        Assert.False(days.Find("item_2/finishPanel").gameObject.activeSelf);
        Assert.False(present.Find("TipImg").gameObject.activeSelf);
        Assert.Equal("1", counted.text);
        // A second claim the same (server) day is refused.
        Tap(sign);
        Until(() => Shown("今日已签到"));
        Assert.Equal(5000 + 1000, Player.GoldMoney);
        Assert.Equal(1, PlayerPrefs.GetInt("attendanceMonthDays"));

        // The next two server days count toward the cumulative board.
        Transform add = board.Find("panel/addPanel");
        GameObject button = add.Find("addGetAward/addGetAwardButton").gameObject;
        Assert.False(button.activeSelf);
        for (int day = 1; day <= 2; day++)
        {
            DateTime later = DateTime.UtcNow.AddDays(day);
            GameServer.Server.Clock = () => later;
            Tap(sign);
            Until(() => counted.text == (day + 1).ToString());
        }
        Assert.Equal(3, SignInManager.m_signDay);
        Assert.Equal(DateTime.Now.AddDays(2).Day, SaveManager.Instance.GetLastDays());

        // sign_in_total row 1 (3 days): 2000 gold, 20 diamonds and 3 grenades (401), paid once.
        Assert.True(button.activeSelf);
        int gold = Player.GoldMoney, diamonds = Player.Diamonds, grenades = ItemManager.instance.getItemNumById((int)GameDefine.itemIDs.E_Grenades);
        Tap(button.GetComponent<Button>());
        Assert.Equal(gold + 2000, Player.GoldMoney);
        Assert.Equal(diamonds + 20, Player.Diamonds);
        Assert.Equal(grenades + 3, ItemManager.instance.getItemNumById((int)GameDefine.itemIDs.E_Grenades));
        // into the saves
        Assert.Equal(gold + 2000, (int)SaveManager.Instance.LoadPlayerInfo().m_GoldMoney);
        Assert.Equal(grenades + 3, PlayerPrefs.GetInt("ItemNum_401"));
        Assert.False(button.activeSelf);
        Assert.True(add.Find("addGetAward/addGetAwardFinish").gameObject.activeSelf);
        // row 2 (7 days) is not reached yet
        Tap(add.Find("addScroll/addContent/addAward_2").GetComponent<AttendanceAddAward>());
        Assert.False(button.activeSelf);
        Assert.True(add.Find("addGetAward/addGetAwardUnFinish").gameObject.activeSelf);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void WeaponInventoryEquipsAnOwnedGunAndConvertsAnOldSave()
    {
        // An old save: a rifle in slot 0 written as an id with level digits, no owned-gun list; 1000 diamonds.
        SaveManager.Instance.SaveFirstGame(1);
        PlayerPrefs.SetInt("WeaponData_m_weaponID0", 1104003);
        PlayerPrefs.SetInt("WeaponData_m_weaponStar0", 2);
        PlayerPrefs.SetInt("PlayerData_m_level", 4);
        ObscuredPrefs.SetInt("PlayerInfo_m_Diamonds", 1000);
        Transform frf2 = ShopTests.ShopCell(3, "狙击步枪 FRF2");
        Assert.Equal(1, GunDataManager.Instance.GetTotalGun());
        Assert.Equal(1104, (int)Player.P_weaponData[0].m_weaponID);
        Assert.Equal(2, (int)GunDataManager.Instance.GetGunDataByWeaponID(1104).WeaponStar);
        Assert.Equal(4, Player.GetPlayerLevel());

        // the FRF2 bought in the shop, then equipped from the weapon screen's snipers
        Click(frf2, "buy");
        Assert.Equal(2, SaveManager.Instance.LoadGunData().Count);
        Click(GameObject.Find("BackButton").transform, "");
        Click(GameObject.Find("MainCanvas").transform, "PanelBtm/Imagefuc2");
        Run(1f);
        Transform weapons = MainFunc.m_weponMenu.transform;
        Click(weapons, "wp_change_button_1");
        Click(weapons.Find("gunList/grid").GetChild(1), "");
        Click(weapons, "weaponInfoPanel/equip");
        Assert.Equal(1202, Player.m_weaponData[1].wpn_ID);
        Assert.Equal(1202, PlayerPrefs.GetInt("WeaponData_m_weaponID1"));
    }
}
