/*
 * Static helpers for the adventure map: the last page number from MapDataManager's map list,
 * paging constants, level icon sprites, and per-page level data built from the saved adventure
 * progress. GetPageData turns a page number into five consecutive zero-based level indexes. It
 * reads each level's state and stars from slot 1 of the save's mode group, loading the mode data
 * first if it is not yet loaded. Indexes outside the saved arrays count as locked with zero stars.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// 冒险地图的公共数据：章节页数、翻页参数、关卡图标，以及按存档生成每页 5 关的数据。
/// 每章 5 关；第 HardStartIndex 关之后是困难，第 HellStartIndex 关之后是地狱。
/// </summary>
public static class AdventureUIManager
{
    public enum LevelStatus
    {
        lock_level,   //未解锁
        unlock_level, //已解锁未通关
        finish,       //已通关
    }

    public class MapLevelData
    {
        public int level;          //关卡序号（从 0 开始）
        public ObscuredInt star = 0;
        public LevelStatus status;
    }

    public const int LEVEL_PER_PAGE = 5;

    public static int HardStartIndex = 40;
    public static int HellStartIndex = 80;

    public static float MapWidth = 1280f;  //一页地图的宽度
    public static float MapSpeed = 0.3f;   //翻页时长
    /// <summary>
    /// MapVec's x equals MapWidth, but it is a separate field, so changing one does not change the
    /// other.
    /// </summary>
    public static Vector3 MapVec = new Vector3(1280f, 0f, 0f);

    /// <summary>
    /// 最后一页的页号（从 0 开始）。
    /// </summary>
    public static ObscuredInt MaxPageNum
    {
        // With three maps in allMap this returns 2; an empty list gives -1.
        get { return MapDataManager.Instance.allMap.Count - 1; }
    }

    public static Sprite LockIcon { get { return Icon("level_lock"); } }
    public static Sprite BossLockIcon { get { return Icon("level_boss_lock"); } }
    public static Sprite NormalIcon { get { return Icon("level_normal"); } }
    public static Sprite NormalBossIcon { get { return Icon("level_normal_boss"); } }
    public static Sprite HardIcon { get { return Icon("level_hard"); } }
    public static Sprite HardBossIcon { get { return Icon("level_hard_boss"); } }
    public static Sprite HellIcon { get { return Icon("level_hell"); } }
    public static Sprite HellBossIcon { get { return Icon("level_hell_boss"); } }

    private static Sprite Icon(string name)
    {
        // Each icon getter above calls this, so every access does a fresh lookup by the
        // "AdventureUI/"-prefixed name; nothing is cached here.
        return IconManager.Instance.GetSpriteByImgName("AdventureUI/" + name);
    }

    /// <summary>
    /// 关卡（从 1 开始）的玩法，取 level 表 level_mode。
    /// </summary>
    public static GameModeManager.E_MODE GetLevelModeById(int levelNum)
    {
        return (GameModeManager.E_MODE)level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId(levelNum), "level_mode");
    }

    /// <summary>
    /// 第 page 页（从 0 开始）5 关的状态与星数，取自冒险模式的存档（0 锁、1 解锁、2 通关）。
    /// </summary>
    public static List<MapLevelData> GetPageData(int page)
    {
        List<MapLevelData> list = new List<MapLevelData>();
        if (SaveManager.Instance.ModeGroup == null)
        {
            SaveManager.Instance.LoadModeData();
        }
        // Slot 1 of ModeGroup is read as the adventure save.
        ModeData mode = SaveManager.Instance.ModeGroup[1];
        for (int i = 0; i < LEVEL_PER_PAGE; i++)
        {
            // Example: page 2 gives indexes 10 to 14.
            int index = page * LEVEL_PER_PAGE + i;
            MapLevelData data = new MapLevelData();
            data.level = index;
            // The bounds checks let a negative page, or a page past the saved levels, be built
            // without throwing; those levels show as locked.
            int state = index >= 0 && index < mode.LevelStates.Length ? mode.LevelStates[index] : 0;
            // Any stored value other than 1 or 2 maps to locked.
            data.status = state == 2 ? LevelStatus.finish : (state == 1 ? LevelStatus.unlock_level : LevelStatus.lock_level);
            data.star = index >= 0 && index < mode.LevelStars.Length ? mode.LevelStars[index] : 0;
            list.Add(data);
        }
        return list;
    }
}
