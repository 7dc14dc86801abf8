/*
 * Reads every row of the "mission" CSV table into plain MissionData records, casting the integer
 * type and daily_type columns straight to their enums. The list is rebuilt on each call, and
 * MissionManager keeps the only cached copy.
 */
using System.Collections.Generic;

/// <summary>
/// 任务配置：mission 表（ID、type = EN_MissionType、daily_type = GameDefine.DailyDataType、count 需要达到的次数）。
/// </summary>
public class MissionDataManager
{
    /// <summary>
    /// Loaded by a direct cast, so a number in the table that matches no member still loads as an
    /// unnamed enum value.
    /// </summary>
    public enum EN_MissionType
    {
        e_null = 0,         //不限类型
        e_mainLine = 1,     //主线任务
        e_daily = 2,        //每日任务
        e_attMonthDay = 3,  //月签到-每日
        e_attMonthAll = 4,  //月签到-累计
        e_continueSignIn = 5, //连续签到
        e_activeSignIn = 6, //活动签到
    }

    public class MissionData
    {
        public int ID;
        public EN_MissionType Type;
        public GameDefine.DailyDataType DailyType;
        public int Count;
    }

    public static List<MissionData> LoadMissions()
    {
        List<MissionData> list = new List<MissionData>();
        CSVReader table = ConfigManager.GetCsvData("mission");
        // Rows are read in file order with no filtering and no duplicate ID check, so the list
        // mirrors the table exactly.
        for (int i = 0; i < table.num(); i++)
        {
            MissionData data = new MissionData();
            data.ID = table.getInt(i, "ID");
            data.Type = (EN_MissionType)table.getInt(i, "type");
            data.DailyType = (GameDefine.DailyDataType)table.getInt(i, "daily_type");
            data.Count = table.getInt(i, "count");
            list.Add(data);
        }
        return list;
    }
}
