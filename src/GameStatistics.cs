/*
 * Static per-run counters for kills, weak-point hits, combos, items used and time, filled by
 * gameplay calls and read by MissionInfo to judge level objectives. Several adders also push to
 * persistent player data, daily statistics and UDActMgr. ResetData clears the counters for a new
 * run, while SaveLevelData and LoadLevelData copy most of them to and from PlayerPrefs under a
 * per-level key.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Text;
using System.Collections.Generic;

public class GameStatistics
{
    #region 局内数据

    //击杀所有敌人
    private static bool m_killAllEnemy = false;
    
    //击杀敌人总数
    private static int m_killEnemyCount = 0;

    //最大连击数
    private static int m_maxCommboCount = 0;

    //要害攻击敌人数
    private static int m_hitHeadCount = 0;
    //手雷兵要害数
    private static int m_grenadeHitHeadCount = 0;
    //狙击兵要害数
    private static int m_snipeHitHeadCount = 0;
    //医疗兵要害数
    private static int m_addHPHitHeadCount = 0;
    //火箭兵要害数
    private static int m_rpgHitHeadCount = 0;
    //机枪兵要害数
    private static int m_MACHI_HitHeadCount = 0;

    //击破补给箱个数
    private static int m_crateCount = 0;

    //剩余血量比例
    private static int m_hpPercent = 0;

    //完成关卡所花时间
    private static int m_costTime = 0;

    //扔出手雷总数
    private static int m_grenadeCount = 0;

    //使用治疗总数
    private static int m_hpItemCount = 0;

    // 火箭弹命中总数
    private static int m_rpgCount = 0;

    /// <summary>
    /// One flag per weapon type 1 to 3, indexed by type minus one; ResetData does not touch it.
    /// </summary>
    private static bool[] m_only_weapon = new bool[3];//只使用某把枪

    public static int PlayerRebornCount;

    private static int m_catDogScore = 0;

    /// <summary>
    /// The guide check reads the count before this call's kills are added, so with 10 already
    /// counted it does not fire yet, and from 11 on it fires on every call.
    /// </summary>
    public static void addKillEnemyCount(int enemyCount)
    {
        if (m_killEnemyCount > 10)
        {
            vp_GlobalEvent<int>.Send("GUIDE_START", 15);
        }

        m_killEnemyCount += enemyCount;
        // Besides the per-run counter, the kills are added to the saved lifetime total and to the
        // daily kill count.
        PlayerDataManager.GetInstance().P_gameData.m_KillNum += enemyCount;
        var value = PlayerDataManager.GetInstance().P_gameData;
        SaveManager.Instance.SaveGameData(value);

        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_killNum, enemyCount);
        UDActMgr.Instance.StatisticsData(EN_CDTYPE.KillEnemy, enemyCount);

        // Each weapon type other than the one equipped at this kill loses its only-weapon flag;
        // with type 2 equipped, the flags for types 1 and 3 become false.
        var data = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        for (var i = 1; i <= 3; i++)
        {
            if ((int)data.WeaponData.wpn_type != i)
            {
                setOnlyUseWeapon(i, false);
            }
        }
    }

    public static int GetKillEnemyCount()
    {
        return m_killEnemyCount;
    }

    /// <summary>
    /// type is 1-based; 0 or anything above 3 falls outside the array and throws.
    /// </summary>
    public static void setOnlyUseWeapon(int type, bool isOnly)
    {
        m_only_weapon[type - 1] = isOnly;
    }

    public static bool[] getIsOnlyWeapon()
    {
        return m_only_weapon;
    }

    //设置击杀所有敌人
    public static void SetKillAllEnemy()
    {
        m_killAllEnemy = true;
    }

    //获取击杀所有敌人
    public static bool GetKillAllEnemy()
    {
        return m_killAllEnemy;
    }

    /// <summary>
    /// Keeps the highest combo of the run and saves only when it is beaten, so 5 followed by 3
    /// leaves 5.
    /// </summary>
    public static void setMaxCommboCount(int commboCount)
    {
        if (commboCount > m_maxCommboCount)
        {
            m_maxCommboCount = commboCount;
            SaveManager.saveCommboNum(m_maxCommboCount);
        }
    }

    public static int GettMaxCommboCount()
    {
        return m_maxCommboCount;
    }

    public static void addCrateCount(int crateCount)
    {
        m_crateCount += crateCount;  
    }

    public static int GetCrateCount()
    {
        return m_crateCount;
    }

    /// <summary>
    /// Every weak-point hit adds to the total; enemyType 2, 3, 4, 5 and 6 also feed their own
    /// counter, and any other type feeds only the total. The lifetime total, daily statistics and
    /// UDActMgr are updated as well.
    /// </summary>
    public static void addHitHeadCount(int hitEnemyCount, int enemyType)
    {
        m_hitHeadCount += hitEnemyCount;
        if (enemyType == 2)
        {
            m_addHPHitHeadCount += hitEnemyCount;
        }
        else if (enemyType == 3)
        {
            m_snipeHitHeadCount += hitEnemyCount;
        }
        else if (enemyType == 4)
        {
            m_grenadeHitHeadCount += hitEnemyCount;
        }
        else if (enemyType == 6)
        {
            m_rpgHitHeadCount += hitEnemyCount;
        }
        else if (enemyType == 5)
        {
            m_MACHI_HitHeadCount += hitEnemyCount;
        }
        PlayerDataManager.GetInstance().P_gameData.m_HeadShootNum += hitEnemyCount;
        var value = PlayerDataManager.GetInstance().P_gameData;
        SaveManager.Instance.SaveGameData(value);
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_headShoot, hitEnemyCount);
        UDActMgr.Instance.StatisticsData(EN_CDTYPE.HeadShoot, hitEnemyCount);
    }

    public static int GetHitHeadCount()
    {
        return GetHitHeadCount(MissionInfo.MissionType.HitHeadCount);
    }

    /// <summary>
    /// MissionType values are static fields rather than constants, so they are matched with an if
    /// chain; an unmatched type yields 0.
    /// </summary>
    public static int GetHitHeadCount(int missionType)
    {
        if (missionType == MissionInfo.MissionType.HitHeadCount)
        {
            return m_hitHeadCount;
        }
        if (missionType == MissionInfo.MissionType.GrenadeHitHead)
        {
            return m_grenadeHitHeadCount;
        }
        if (missionType == MissionInfo.MissionType.SnipeHitHead)
        {
            return m_snipeHitHeadCount;
        }
        if (missionType == MissionInfo.MissionType.AddHpHitHead)
        {
            return m_addHPHitHeadCount;
        }
        if (missionType == MissionInfo.MissionType.RPGHitHead)
        {
            return m_rpgHitHeadCount;
        }
        if (missionType == MissionInfo.MissionType.MACHIHitHead)
        {
            return m_MACHI_HitHeadCount;
        }
        else
        {
            return 0;
        }
    }

    public static void setHpPercent(int hpPercent)
    {
        m_hpPercent = hpPercent;
    }

    public static int GetHpPercent()
    {
        return m_hpPercent;
    }

    public static void setCostTime(int time)
    {
        m_costTime = time;
    }

    public static int GetCostTime()
    {
        return m_costTime;
    }

    /// <summary>
    /// Also reported to UDActMgr, as is addHpItemCount below.
    /// </summary>
    public static void addGreanadeCount(int grenadeCount)
    {
        m_grenadeCount += grenadeCount;
        UDActMgr.Instance.StatisticsData(EN_CDTYPE.Grenade, grenadeCount);
    }

    public static int GetGreanadeCount()
    {
        return m_grenadeCount;
    }

    public static void addHpItemCount(int hpItemCount)
    {
        m_hpItemCount += hpItemCount;
        UDActMgr.Instance.StatisticsData(EN_CDTYPE.CureBag, hpItemCount);
    }

    public static int GetHpItemCount()
    {
        return m_hpItemCount;
    }
    
    public static void addRPGCount(int rpgCount)
    {
        m_rpgCount += rpgCount;
    }

    public static int GetRPGCount()
    {
        return m_rpgCount;
    }

    public static void addCatDogScore(int _score)
    {
        m_catDogScore += _score;
    }

    public static int GetCatDogScore()
    {
        return m_catDogScore;
    }

    //重置数据
    public static void ResetData()
    {
        // Clears every per-run counter above, including PlayerRebornCount and m_catDogScore;
        // m_only_weapon keeps its flags.
        m_killAllEnemy = false;
        m_killEnemyCount = 0;
        m_maxCommboCount = 0;
        m_hitHeadCount = 0;
        m_grenadeHitHeadCount = 0;
        m_snipeHitHeadCount = 0;
        m_addHPHitHeadCount = 0;
        m_rpgHitHeadCount = 0;
        m_MACHI_HitHeadCount = 0;
        m_crateCount = 0;
        m_hpPercent = 0;
        m_costTime = 0;
        m_grenadeCount = 0;
        m_hpItemCount = 0;
        m_rpgCount = 0;
        PlayerRebornCount = 0;
        m_catDogScore = 0;
    }

    #endregion

    #region 存储关卡历史数据

    /// <summary>
    /// Each run of digits in the stored string becomes one number in order, so a string starting
    /// "1,25,7" gives kill-all true, 25 kills and combo 7. Returns false when nothing is stored
    /// under the level's key.
    /// </summary>
    public static bool LoadLevelData(int _levelNum)
    {
        string levelData = PlayerPrefs.GetString("GameStatistics" + _levelNum.ToString());
        if (!string.IsNullOrEmpty(levelData))
        {
            List<int> _saveData = new List<int>();
            Regex _regex = new Regex("\\d+");
            foreach (Match match in _regex.Matches(levelData))
            {
                _saveData.Add(int.Parse(match.Value));
            }

            // At least 13 numbers are needed or indexing throws; m_addHPHitHeadCount,
            // m_rpgHitHeadCount, m_MACHI_HitHeadCount and m_catDogScore are not in the string and
            // keep their current values.
            m_killAllEnemy = _saveData[0] == 1 ? true : false;
            m_killEnemyCount = _saveData[1];
            m_maxCommboCount = _saveData[2];
            m_hitHeadCount = _saveData[3];
            m_grenadeHitHeadCount = _saveData[4];
            m_snipeHitHeadCount = _saveData[5];
            m_crateCount = _saveData[6];
            m_hpPercent = _saveData[7];
            m_costTime = _saveData[8];
            m_grenadeCount = _saveData[9];
            m_hpItemCount = _saveData[10];
            m_rpgCount = _saveData[11];
            PlayerRebornCount = _saveData[12];
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Writes 13 comma-separated integers, the kill-all flag as 1 or 0, in the exact order
    /// LoadLevelData reads them; changing one side means changing the other.
    /// </summary>
    public static void SaveLevelData(int _levelNum)
    {
        var m_killAll = m_killAllEnemy == true ? 1 : 0;
        string data = new StringBuilder().Append(m_killAll)
            .Append(",")
            .Append(m_killEnemyCount)
            .Append(",")
            .Append(m_maxCommboCount)
            .Append(",")
            .Append(m_hitHeadCount)
            .Append(",")
            .Append(m_grenadeHitHeadCount)
            .Append(",")
            .Append(m_snipeHitHeadCount)
            .Append(",")
            .Append(m_crateCount)
            .Append(",")
            .Append(m_hpPercent)
            .Append(",")
            .Append(m_costTime)
            .Append(",")
            .Append(m_grenadeCount)
            .Append(",")
            .Append(m_hpItemCount)
            .Append(",")
            .Append(m_rpgCount)
            .Append(",")
            .Append(PlayerRebornCount)
            .ToString();
        // The key is "GameStatistics" followed by the level number, e.g. GameStatistics3 for level
        // 3, the same key LoadLevelData reads.
        PlayerPrefs.SetString("GameStatistics" + _levelNum.ToString(), data);
    }

    #endregion


}
