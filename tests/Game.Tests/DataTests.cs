using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The player's saved data (area data), driven through the game's own code from the title's start.
public class DataTests : GameTest
{
    // A tap handled inside a frame, as the event system does (Destroy is then deferred to the frame's end).
    static void InFrame(Action tap)
    {
        StandIn.Engine.Post(tap);
        StandIn.Engine.Tick(0.02f);
    }

    [Fact]
    public void FirstRunCreatesDefaultsAndSecondRunLoadsThemBack()
    {
        // initial_info: 5000 gold, 100 diamonds, starting weapon 1102 (a rifle)
        StartTitle();
        Assert.True(GlobalData.m_isNewPlayer);
        Assert.Equal(1, Player.GetPlayerLevel());
        Assert.Equal(301, (int)Player.P_playerData.m_roleID);
        Assert.Equal(5000, Player.GoldMoney);
        Assert.Equal(100, Player.Diamonds);
        Assert.Equal(1, GunDataManager.Instance.GetTotalGun());
        int unique = Player.P_weaponData[0].m_UniqueID;
        Assert.True(unique > 0);
        Assert.Equal(1102, Player.m_weaponData[0].wpn_ID);
        Assert.Same(GunDataManager.Instance.QueryGun(unique), Player.m_weaponData[0].gunData);
        Assert.Equal(FunctionSwitch.VERSION, SaveManager.Instance.LoadOldVersion());

        Player.MoneyChange(250);
        Assert.True(Player.DiamondsChange(-40));

        // Second start: everything comes back from the saves, nothing is created twice.
        StandIn.Engine.Reset();
        StartTitle();
        Assert.False(GlobalData.m_isNewPlayer);
        Assert.Equal(1, Player.GetPlayerLevel());
        Assert.Equal(301, SaveManager.Instance.LoadRole());
        Assert.Equal(5250, Player.GoldMoney);
        Assert.Equal(60, Player.Diamonds);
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
        StandIn.Engine.SceneTable = Host.Scenes.Build;
        StartTitle();
        Application.LoadLevel("MenuScene");
        StandIn.Engine.Tick(0.02f);
        Transform present = GameObject.Find("MainCanvas").transform.Find("PopGift/PanelPresent/PresentAttendance");
        Assert.True(present.Find("TipImg").gameObject.activeSelf);
        present.GetComponent<Button>().onClick.Invoke();
        StandIn.Engine.Tick(0.02f);
        Transform board = GameObject.Find("attendanceSystem").transform;
        Transform days = board.Find("panel/monthPanel/grid");
        Button sign = board.Find("panel/signButton").GetComponent<Button>();
        Text counted = board.Find("panel/addPanel/addTitle/addText").GetComponent<Text>();

        // sign_in day 1: 1000 gold; the day is marked on the board and the menu's mark clears.
        sign.onClick.Invoke();
        Until(() => Player.GoldMoney == 5000 + 1000);
        Assert.True(days.Find("item_1/finishPanel").gameObject.activeSelf);
        Assert.False(days.Find("item_2/finishPanel").gameObject.activeSelf);
        Assert.False(present.Find("TipImg").gameObject.activeSelf);
        Assert.Equal("1", counted.text);
        // A second claim the same (server) day is refused.
        sign.onClick.Invoke();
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
            sign.onClick.Invoke();
            Until(() => counted.text == (day + 1).ToString());
        }
        Assert.Equal(3, SignInManager.m_signDay);
        Assert.Equal(DateTime.Now.AddDays(2).Day, SaveManager.Instance.GetLastDays());

        // sign_in_total row 1 (3 days): 2000 gold, 20 diamonds and 3 grenades (401), paid once.
        Assert.True(button.activeSelf);
        int gold = Player.GoldMoney, diamonds = Player.Diamonds, grenades = ItemManager.instance.getItemNumById(401);
        InFrame(button.GetComponent<Button>().onClick.Invoke);
        Assert.Equal(gold + 2000, Player.GoldMoney);
        Assert.Equal(diamonds + 20, Player.Diamonds);
        Assert.Equal(grenades + 3, ItemManager.instance.getItemNumById(401));
        Assert.False(button.activeSelf);
        Assert.True(add.Find("addGetAward/addGetAwardFinish").gameObject.activeSelf);
        // row 2 (7 days) is not reached yet
        InFrame(() => add.Find("addScroll/addContent/addAward_2").GetComponent<AttendanceAddAward>().OnPointerClick(null));
        Assert.False(button.activeSelf);
        Assert.True(add.Find("addGetAward/addGetAwardUnFinish").gameObject.activeSelf);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void RewardsFromBoardsGoThroughAddObjectManagerIntoTheSaves()
    {
        StartTitle();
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
        StartTitle();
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
}
