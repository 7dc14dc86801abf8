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
    public void SignInBoardPaysTheCumulativeAwardOnceAndTheMenuKeepsTodaySigned()
    {
        StartTitle();
        // Three days signed in (the board's day counter); the menu's sign-in button opens the board.
        AttendanceManager manager = StandIn.Engine.Placeholder("Attendance", typeof(AttendanceManager)).GetComponent<AttendanceManager>();
        manager.OpenAttendance();
        StandIn.Engine.Tick(0.02f);
        StandIn.Engine.Tick(0.02f);
        AttendanceAdd add = UnityEngine.Object.FindObjectOfType<AttendanceAdd>();
        Transform panel = add.transform.parent.parent;
        for (int i = 0; i < 3; i++)
        {
            add.SetAttendanceAddDay();
        }
        Assert.Equal("3", panel.Find("addTitle/addText").GetComponent<Text>().text);

        // sign_in_total row 1 (3 days): 2000 gold, 20 diamonds and 3 grenades (401), claimed once.
        InFrame(() => add.transform.Find("addAward_1").GetComponent<AttendanceAddAward>().OnPointerClick(null));
        GameObject button = panel.Find("addGetAward/addGetAwardButton").gameObject;
        GameObject finish = panel.Find("addGetAward/addGetAwardFinish").gameObject;
        Assert.True(button.activeSelf);
        int grenades = ItemManager.instance.getItemNumById(401);
        InFrame(add.GetAward);
        Assert.Equal(5000 + 2000, Player.GoldMoney);
        Assert.Equal(100 + 20, Player.Diamonds);
        Assert.Equal(grenades + 3, ItemManager.instance.getItemNumById(401));
        Assert.False(button.activeSelf);
        Assert.True(finish.activeSelf);
        // row 2 (7 days) is not reached: no button either
        InFrame(() => add.transform.Find("addAward_2").GetComponent<AttendanceAddAward>().OnPointerClick(null));
        Assert.False(button.activeSelf);
        Assert.True(panel.Find("addGetAward/addGetAwardUnFinish").gameObject.activeSelf);

        // Signed today (saved sign date): the menu asks the server date and keeps today signed, the streak kept.
        DateTime today = DateTime.Now;
        PlayerPrefs.SetInt("m_lastYear", today.Year);
        PlayerPrefs.SetInt("m_lastMonth", today.Month);
        PlayerPrefs.SetInt("m_lastDay", today.Day);
        PlayerPrefs.SetInt("m_signDay", 3);
        PlayerPrefs.SetInt("m_isSignDay", 0);
        StandIn.Engine.Placeholder("MainCanvas", typeof(AnimationPosition), typeof(MainFunc), typeof(MainUi));
        Until(() => PlayerPrefs.GetInt("m_isSignDay") == 1);
        Assert.Equal(1, SignInManager.m_isSignDay);
        Assert.Equal(3, SignInManager.m_signDay);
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

    [Fact]
    public void GrowthFundJoinsFor1000DiamondsAndPaysEachMilestoneOnce()
    {
        StartTitle();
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
        Assert.True(cell.transform.Find("enter").gameObject.activeSelf);
        cell.GetReward();
        Assert.Equal(200, Player.Diamonds);
        Assert.Equal(1, GrowUpActivity.m_isGetReward[0]);
        Assert.False(GrowUpActivity.IsShowTips());
        // claimed: the claim button gives way to the claimed mark
        Assert.False(cell.transform.Find("enter").gameObject.activeSelf);
        Assert.True(cell.transform.Find("enter_gray/enterTextImg_yes").gameObject.activeSelf);
    }
}
