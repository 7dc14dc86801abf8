/*
 * Turns a level's objective configuration into display text and checks objectives against
 * GameStatistics. Objective type and parameter come from the level table by adventure level ID,
 * GetMissionText formats them, and isFinishMission compares the matching per-run counter with the
 * parameter. MissionType holds the numeric codes both sides use.
 */
using System;
using UnityEngine;

public class MissionInfo
{
    /// <summary>
    /// missionCount picks the objective slot, so 2 reads the columns obj_2_type and obj_2_param.
    /// </summary>
    public static string GetMissionInfo(int levelNum, int missionCount)
    {
        int missionType = level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId(levelNum), "obj_" + missionCount + "_type");
        int misssionValue = level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId(levelNum), "obj_" + missionCount + "_param");

        return GetMissionText(missionType, (float)misssionValue);
    }

    /// <summary>
    /// awardType 1 reads reward_coin, 2 reads reward_exp, and any other value returns 0.
    /// </summary>
    public static float GetMissonAward(int levelNum, int awardType)
    {
        if (awardType == 1)
        {
            return level.Instance().getFloatById(GlobalLevelData.GetAdventrureLevelId(levelNum), "reward_coin");
        }
        if (awardType == 2)
        {
            return level.Instance().getFloatById(GlobalLevelData.GetAdventrureLevelId(levelNum), "reward_exp");
        }
        return 0;
    }

    /// <summary>
    /// Unknown types, and SelectWeapon with a parameter other than 1, 2 or 3, yield an empty
    /// string. A whole-number value prints as 5, not 5.0.
    /// </summary>
    private static string GetMissionText(int missionType, float missionValue)
    {
        if (missionType == MissionType.AllEnemyDead)
        {
            return "消灭所有敌人";
        }
        if(missionType == MissionType.CommboKill)
        {
            return "连续消灭" + missionValue + "个敌人";
        }
        if(missionType == MissionType.HitHeadCount)
        {
            return "要害消灭" + missionValue + "个敌人";
        }
        if (missionType == MissionType.PourOilPipe)
        {
            return "击破" + missionValue + "个油桶";
        }
        if (missionType == MissionType.GrenadeHitHead)
        {
            return "要害消灭" + missionValue + "个手雷兵";
        }
        if (missionType == MissionType.SnipeHitHead)
        {
            return "要害消灭" + missionValue + "个狙击兵";
        }
        if (missionType == MissionType.HPFullPass)
        {
            return "血量" + missionValue + "%以上通关";
        }
        if (missionType == MissionType.CostTime)
        {
            return "在" + missionValue + "秒内通关";
        }
        if (missionType == MissionType.Grenade)
        {
            return "使用手雷" + missionValue + "次";
        }
        if (missionType == MissionType.UseMedikit)
        {
            return "使用治疗" + missionValue + "次";
        }
        if (missionType == MissionType.UseHeaven)
        {
            return "使用火箭筒" + missionValue + "次";
        }
        if (missionType == MissionType.AddHpHitHead)
        {
            return "要害消灭" + missionValue + "个医疗兵";
        }
        if (missionType == MissionType.RPGHitHead)
        {
            return "要害消灭" + missionValue + "个火箭兵";
        }
		// 16 is the same value as MissionType.MACHIHitHead.
		if (missionType == 16)
		{
			return "要害消灭" + missionValue + "个机枪兵";
		}
        if (missionType == MissionType.SelectWeapon)
        {
            if (missionValue == 1)
            {
                return "仅使用突击步抢";
            }
            if (missionValue == 2)
            {
                return "仅使用狙击抢";
            }
            if (missionValue == 3)
            {
                return "仅使用机关抢";
            }
        }
        return String.Empty;
    }

    /// <summary>
    /// Returns true only when the counter for missionType reaches missionValue; unmatched types and
    /// counters short of it give false. Player data is fetched on each call but only the
    /// SelectWeapon branch uses it.
    /// </summary>
    public static bool isFinishMission(int missionType, float missionValue)
    {
        var data = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        if (missionType == MissionType.AllEnemyDead)
        {
            return (GameStatistics.GetKillAllEnemy());
        }
        else if (missionType == MissionType.CommboKill)
        {
            if (GameStatistics.GettMaxCommboCount() >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == MissionType.HitHeadCount)
        {
            // The weak-point branches pass missionType itself to GetHitHeadCount, which maps it to
            // the matching counter.
            if (GameStatistics.GetHitHeadCount(missionType) >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == MissionType.PourOilPipe)
        {
            if (GameStatistics.GetCrateCount() >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == MissionType.GrenadeHitHead)
        {
            if (GameStatistics.GetHitHeadCount(missionType) >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == MissionType.SnipeHitHead)
        {
            if (GameStatistics.GetHitHeadCount(missionType) >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == MissionType.HPFullPass)
        {
            // Passes at or above the threshold, e.g. 80 percent left against 70.
            if (GameStatistics.GetHpPercent() >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == MissionType.CostTime)
        {
            // A recorded time of 0 counts as not finished, so only a nonzero time at or under the
            // limit passes, e.g. 45 against 60.
            if (GameStatistics.GetCostTime() != 0 && (GameStatistics.GetCostTime() <= missionValue))
            {
                return true;
            }
        }
        else if (missionType == MissionType.Grenade)
        {
            if (GameStatistics.GetGreanadeCount() >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == MissionType.UseMedikit)
        {
            if (GameStatistics.GetHpItemCount() >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == MissionType.UseHeaven)
        {
            if (GameStatistics.GetRPGCount() >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == MissionType.AddHpHitHead)
        {
            if (GameStatistics.GetHitHeadCount(missionType) >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == MissionType.RPGHitHead)
        {
            if (GameStatistics.GetHitHeadCount(missionType) >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == MissionType.MACHIHitHead)
        {

			if (GameStatistics.GetHitHeadCount(missionType) >= missionValue)
			{
				return true;
			}
        }
        else if (missionType == MissionType.SelectWeapon)
        {
            // The equipped weapon type must match the parameter, then its only-weapon flag
            // decides; parameter 2 with type 2 equipped reads index 1.
            if ((int)data.WeaponData.wpn_type == missionValue)
            {
                return GameStatistics.getIsOnlyWeapon()[(int)missionValue - 1];
            }
        }
		return false;
    }

   /// <summary>
   /// Fields are mutable static ints, not constants, so they cannot serve as switch labels; no
   /// field holds 15.
   /// </summary>
   public struct MissionType
    {
      public static int AllEnemyDead = 1;
      public static int CommboKill = 2;
      public static int HitHeadCount = 3;
      public static int PourOilPipe = 4;
      public static int GrenadeHitHead = 5;
      public static int SnipeHitHead = 6;
      public static int HPFullPass = 7;
      public static int CostTime = 8;
      public static int SelectWeapon = 9;
      public static int Grenade = 10;
      public static int UseMedikit = 11;
      public static int UseHeaven = 12;
      public static int AddHpHitHead = 13;
      public static int RPGHitHead = 14;
      public static int MACHIHitHead = 16;
    }

}
