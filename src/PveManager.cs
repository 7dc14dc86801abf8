/*
 * Holds the state of PVE dungeon runs in a lazily created singleton. The current map and
 * difficulty select the pve_level_mode row through GetModeId, which both InitializeData and
 * WpnDebrisInfo.InitCurInfo read, so both values must be set before either call. Daily challenge
 * counts, best progress, progress rewards and debris are saved through SaveManager per map and
 * difficulty. The team list, the wave and robot counters and the down count exist only for the
 * current fight. A death flows from PlayerDead into CountTotalDieNum, which ends the run once
 * every team member is down at the same time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// PVE 副本: 当前地图(Checkpoint)和难度, 每日挑战次数, 进度(打败几波)与进度奖励, 武器碎片,
/// 以及一场 PVE 战斗中的队伍(玩家 + 机器人队友)、波次和倒地人数.
/// 一个副本(模式)的数值在 pve_level_mode 表里, 行 ID 见 GetModeId.
/// </summary>
public class PveManager
{
    /// <summary>地图, 从 0 起(打点 DataReportManager.m_PVELevel 按它取名)</summary>
    public enum Checkpoint
    {
        city = 0,
        jungle = 1,
    }

    /// <summary>难度, 与 m_CurDifficulty 比较的整数, 从 0 起(打点 DataReportManager.m_modeDifficulty 按它取名)</summary>
    public static class Difficulty
    {
        public const int simple = 0;
        public const int ordinary = 1;
        public const int difficult = 2;
    }

    /// <summary>
    /// 当前副本奖励的武器与其碎片.
    /// </summary>
    public class PevWeaponsDebrisInfo
    {
        /// <summary>
        /// Holds "-1" until InitCurInfo runs; AddDebris compares debris IDs against it as strings.
        /// </summary>
        public ObscuredString m_debrisId = "-1";
        public string m_debrisName = string.Empty;
        public Sprite m_debrisSprite;
        public int m_debrisNeedNum;
        public float m_CurDebrisNum;
        public int m_WeaponsIdInt;
        public string m_WeaponsIdS = string.Empty;
        public string m_WeaponsName = string.Empty;
        public string m_WeaponsTypeName = string.Empty;
        public Sprite m_WeaponsSprite;

        /// <summary>
        /// 按当前副本重新读: pve_level_mode 的 reward(碎片道具ID), reward_wpn(武器ID), debris_num(合成所需碎片数).
        /// </summary>
        public void InitCurInfo()
        {
            string modeId = Instance.GetModeId();
            CSVReader mode = pve_level_mode.Instance();
            m_debrisId = mode.getById(modeId, "reward");
            m_WeaponsIdS = mode.getById(modeId, "reward_wpn");
            m_debrisNeedNum = mode.getIntById(modeId, "debris_num");
            // A non-numeric weapon ID leaves m_WeaponsIdInt at 0, because TryParse writes 0 on
            // failure.
            int.TryParse(m_WeaponsIdS, out m_WeaponsIdInt);
            int debrisId;
            // A bad debris ID likewise becomes 0, and the sprite and saved count are then looked
            // up for item 0.
            int.TryParse(m_debrisId, out debrisId);

            m_debrisName = items.Instance().getById(m_debrisId, "items_name");
            m_debrisSprite = IconManager.Instance.GetSpriteOfItemByItemId(debrisId);
            m_CurDebrisNum = SaveManager.Instance.GetPVEDebris(debrisId);

            m_WeaponsName = wpnConfig.Instance().getById(m_WeaponsIdS, "wpn_name");
            // wpn_introduce 形如 "M4A1：突击步枪", 冒号后是枪种
            string intro = wpnConfig.Instance().getById(m_WeaponsIdS, "wpn_introduce");
            // Only the full-width colon is matched; without one the type name stays empty.
            int colon = intro.IndexOf('：');
            m_WeaponsTypeName = colon >= 0 ? intro.Substring(colon + 1) : string.Empty;
            m_WeaponsSprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectWeapen, m_WeaponsIdInt);
        }
    }

    /// <summary>每个地图每天可挑战的次数</summary>
    public const int DAILY_CHALLENGES = 5;
    /// <summary>玩家倒下后复活倒计时(秒), 与队友相同</summary>
    public const float PLAYER_REBORN_TIME = GameDefine.PveRebornTime;

    private static PveManager m_instance;
    public static PveManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new PveManager();
            }
            return m_instance;
        }
    }

    public Checkpoint m_CurCheckpoint = Checkpoint.city;
    public int m_CurDifficulty = Difficulty.simple;

    /// <summary>本场队伍: [0] 是玩家, 其后是机器人队友</summary>
    public List<PveRoleData> PlayerTeam = new List<PveRoleData>();
    /// <summary>本场已打完的波数(每个BOSS两波)</summary>
    public int PveWaveIndex;
    /// <summary>给本场机器人编号用</summary>
    public int PveEnemyIndex;
    /// <summary>本场玩家最大血量; 机器人血量 = PvePlayerHp * PveCoe</summary>
    public float PvePlayerHp;
    /// <summary>
    /// Starts at 1 so robot HP equals player HP until InitializeData reads the table's coe.
    /// </summary>
    public float PveCoe = 1;
    public PevWeaponsDebrisInfo WpnDebrisInfo = new PevWeaponsDebrisInfo();

    /// <summary>
    /// Number of team members currently down; CountTotalDieNum raises and lowers it.
    /// </summary>
    private int m_totalDieNum;

    /// <summary>
    /// pve_level_mode 的行 ID: 第几个地图 * 10 + 第几个难度(都从 1 数), 如丛林困难 "23".
    /// </summary>
    public string GetModeId()
    {
        // City on simple gives (0+1)*10 + 0+1 = "11"; the ID stays two digits only while
        // difficulty is below 9.
        return (((int)m_CurCheckpoint + 1) * 10 + m_CurDifficulty + 1).ToString();
    }

    /// <summary>
    /// 进入副本前: 清空上一场的队伍与计数, 玩家入队, 读本副本的玩家血量和机器人系数.
    /// </summary>
    public void InitializeData()
    {
        // Clearing before adding keeps the player at index 0, which PlayerDead relies on.
        PlayerTeam.Clear();
        PveWaveIndex = 0;
        PveEnemyIndex = 0;
        m_totalDieNum = 0;
        string modeId = GetModeId();
        PvePlayerHp = pve_level_mode.Instance().getFloatById(modeId, "player_hp");
        PveCoe = pve_level_mode.Instance().getFloatById(modeId, "coe");

        PveRoleData player = new PveRoleData();
        player.m_team = EnemyModel.E_PVP_TEAM.Player;
        player.m_id = 0;
        player.m_name = SaveManager.Instance.GetPlayerNetName();
        player.m_blood = PvePlayerHp;
        PlayerTeam.Add(player);
    }

    /// <summary>
    /// 队伍倒地人数 +1(倒下)/-1(复活). 全队都倒下时本场失败: 收起玩家的复活倒计时, 弹出结算板.
    /// </summary>
    public void CountTotalDieNum(int _num)
    {
        m_totalDieNum += _num;
        // Only a new death triggers the check, so a revival (-1) never ends the run; with a team
        // of 3, the third member going down while the other two are still down ends it. The Count
        // > 0 test keeps an empty team from ending on the first count.
        if (_num > 0 && PlayerTeam.Count > 0 && m_totalDieNum >= PlayerTeam.Count)
        {
            vp_GlobalEvent.Send(EventName.PVE_HIDE_COUNTDOWN);
            vp_GlobalEvent<ObscuredBool>.Send(EventName.END_PVE_BOARD, false);
        }
    }

    /// <summary>
    /// 玩家倒下: 计一次死亡, 开始复活倒计时(CountDownManager, 倒计时结束减回倒地人数并发 COUNTDOWNEND 复活), 计入全队倒地人数.
    /// </summary>
    public void PlayerDead()
    {
        // Requires InitializeData to have run so that index 0 exists.
        PlayerTeam[0].m_dead += 1;
        if (FunctionSwitch.m_isDebug)
        {
            vp_GlobalEvent<PveRoleData>.Send(EventName.REFRESH_PVE_DEBUG, PlayerTeam[0]);
        }
        // If this death downs the whole team, CountTotalDieNum hides the countdown just started
        // here before the board opens.
        vp_GlobalEvent<float, bool, string>.Send(EventName.COUNTDOWNSTR, PLAYER_REBORN_TIME, true, "等待复活");
        CountTotalDieNum(1);
    }

    #region 挑战次数
    /// <summary>
    /// 每天第一次查看时给每个地图补满挑战次数.
    /// </summary>
    void RefreshChallenges()
    {
        // Dates are compared in local time, so the refill happens on the first check after local
        // midnight rather than 24 hours after the last refill.
        DateTime issue = SaveManager.Instance.GetPVEIssueNumTime();
        if (issue.Date != DateTime.Now.Date)
        {
            // Every map is refilled at once, including maps not viewed that day.
            foreach (Checkpoint cp in Enum.GetValues(typeof(Checkpoint)))
            {
                SaveManager.Instance.SavePVENum(cp, DAILY_CHALLENGES);
            }
            // Stamping the time blocks a second refill on the same day.
            SaveManager.Instance.SetPVEIssueNumTime(DateTime.Now);
        }
    }

    public int GetCurNumberChallenges()
    {
        RefreshChallenges();
        return SaveManager.Instance.GetPVENum(m_CurCheckpoint);
    }

    /// <summary>
    /// 用掉一次挑战; 次数用完返回 false.
    /// </summary>
    public bool SetCurNumberChallenges()
    {
        // Goes through GetCurNumberChallenges so a new day refills before a challenge is spent.
        int num = GetCurNumberChallenges();
        // With zero or fewer left, the run is refused and nothing is saved.
        if (num <= 0)
        {
            return false;
        }
        SaveManager.Instance.SavePVENum(m_CurCheckpoint, num - 1);
        return true;
    }
    #endregion

    #region 进度
    public int GetProgress()
    {
        return GetProgress(m_CurCheckpoint, m_CurDifficulty);
    }

    public int GetProgress(Checkpoint _checkpoint, int _difficulty)
    {
        return SaveManager.Instance.GetPveProgress((int)_checkpoint, _difficulty);
    }

    /// <summary>
    /// 只记最好成绩.
    /// </summary>
    public void SetProgress(int _progress)
    {
        // With a best of 4, submitting 3 changes nothing and submitting 6 saves 6.
        if (_progress > GetProgress())
        {
            SaveManager.Instance.SavePveProgress((int)m_CurCheckpoint, m_CurDifficulty, _progress);
        }
    }

    public bool IsProgressReward(int _progress)
    {
        return SaveManager.Instance.IsPveProgressReward((int)m_CurCheckpoint, m_CurDifficulty, _progress);
    }

    public void SetProgressReward(int _progress)
    {
        SaveManager.Instance.SavePveProgressReward((int)m_CurCheckpoint, m_CurDifficulty, _progress);
    }
    #endregion

    /// <summary>
    /// 碎片增减(合成时传负数).
    /// </summary>
    public void AddDebris(int _debrisId, int _num)
    {
        int cur = SaveManager.Instance.GetPVEDebris(_debrisId);
        SaveManager.Instance.SavePVEDebris(_debrisId, cur + _num);
        // Keeps the panel's cached count in step when the changed debris is the current dungeon's
        // reward; any other debris only changes the save.
        if (_debrisId.ToString() == (string)WpnDebrisInfo.m_debrisId)
        {
            WpnDebrisInfo.m_CurDebrisNum = cur + _num;
        }
    }
}
