/*
 * Keeps the current level's mode as a static number read from level tables, and turns global
 * battle events into end-of-battle handling: failure checks per mode, success boards per play
 * type, and target and cover selection for enemies and robots. Awake registers every handler on
 * the global event bus and OnDestroy removes the same set, so handlers live only as long as the
 * component. Init or SetPvpGameMode has to run before any mode check, since m_gameMode starts at
 * 0, which matches no E_MODE value. Most success paths go through GameEnd, which stops enemies,
 * hides battle controls and broadcasts the game-end events before a board is shown.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using RoleManager;
using System.Collections.Generic;

public class GameModeManager : MonoBehaviour
{
    /// <summary>
    /// The private constructor keeps code from using new; within this class instances come only
    /// from Instance, which adds the component to a fresh GameObject.
    /// </summary>
    private GameModeManager()
    {
    }

    private static GameModeManager m_instance;
    /// <summary>
    /// Static, so GameMode and every instance read the same value; only Init and SetPvpGameMode
    /// write it.
    /// </summary>
    private static int m_gameMode;

    /// <summary>
    /// Lazily creates a GameObject carrying this component on first access; Unity's overloaded null
    /// check also treats a destroyed instance as missing, so a new one is built then.
    /// </summary>
    public static GameModeManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject tmpObj = new GameObject("GameModeManager");
                m_instance = tmpObj.AddComponent<GameModeManager>();
            }
            return m_instance;
        }
    }

    public static int GameMode
    {
        get { return m_gameMode; }
    }

    // 测试模式: 敌人等人质到达(PEOPLE_ARRIVED)才激活, 不在 E_MODE 中, 关卡表不用它
    public static class ModeType { public const int FOOLISHMANTEST = 100; }

    public enum E_MODE
    {
        NONE = -1,
        NORMAL = 1, //默认模式
        BUST = 2, //爆破模式
        SAVE_PEOPLE = 3, //解救人质模式
        DARK_KILL = 4, //暗杀模式
        GUARD = 5, //保护人物模式
        BOSS = 6, //BOSS模式
    }

    /// <summary>
    /// Reads level_mode from the level table for the adventure level id derived from the current
    /// levelNum, so levelNum has to be set for the adventure stage first.
    /// </summary>
    public void Init()
    {
        m_gameMode =
            level.Instance()
                .getIntById(GlobalLevelData.GetAdventrureLevelId(GlobalLevelData.Instance.levelNum), "level_mode");
    }

    /// <summary>
    /// Acts only in asynchronous PVP: it stores the level number globally and reads level_mode from
    /// the level config by the number's string form; for any other play type the previous mode
    /// stays.
    /// </summary>
    internal void SetPvpGameMode(int levelNum)
    {
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            GlobalLevelData.Instance.levelNum = levelNum;
            m_gameMode = GlobalLevelData.Instance.GetLevelConfigData().getIntById(levelNum.ToString(), "level_mode");
        }
    }

    /// <summary>
    /// Each registration here is paired with an Unregister in OnDestroy using the same event name
    /// and handler; adding one without the other leaves a handler on the bus after the object is
    /// gone.
    /// </summary>
    void Awake()
    {
        vp_GlobalEvent.Register(EventName.POPSUCESSBOARD, ShowSucessBoard);
        vp_GlobalEvent.Register(EventName.POPFAILBOARD, ShowFailBoard);
        vp_GlobalEvent.Register(EventName.GAMEFAIL_NODEAD, EventGameFall);
        vp_GlobalEvent<EnemyModel>.Register(EventName.GAMEFAIL_MODE, EventGameFailMode);
        vp_GlobalEvent<EnemyModel>.Register(EventName.GAMESUCESS_MODE, EventGameSucessMode);
        vp_GlobalEvent<bool>.Register(EventName.DISABLE_BATTLEUI, DisableBattleUI);
        vp_GlobalEvent.Register(EventName.ENDLESS_BOARD, ShowEndLessBoard);
        vp_GlobalEvent.Register(EventName.GOLDEN_BOARD, ShowGoldenSucessBoard);
        vp_GlobalEvent.Register(EventName.END_PVP_BOARD, EndPvpBoard);
        vp_GlobalEvent<ObscuredBool>.Register(EventName.END_PVE_BOARD, ShowPveSucessBoard);
        vp_GlobalEvent<PvpBoardData, int>.Register(EventName.UPDATE_PVP_SUECCESS_HONOR, EventUpdatePvpHonor);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.POPSUCESSBOARD, ShowSucessBoard);
        vp_GlobalEvent.Unregister(EventName.POPFAILBOARD, ShowFailBoard);
        vp_GlobalEvent.Unregister(EventName.GAMEFAIL_NODEAD, EventGameFall);
        vp_GlobalEvent<EnemyModel>.Unregister(EventName.GAMEFAIL_MODE, EventGameFailMode);
        vp_GlobalEvent<EnemyModel>.Unregister(EventName.GAMESUCESS_MODE, EventGameSucessMode);
        vp_GlobalEvent<bool>.Unregister(EventName.DISABLE_BATTLEUI, DisableBattleUI);
        vp_GlobalEvent.Unregister(EventName.ENDLESS_BOARD, ShowEndLessBoard);
        vp_GlobalEvent.Unregister(EventName.GOLDEN_BOARD, ShowGoldenSucessBoard);
        vp_GlobalEvent.Unregister(EventName.END_PVP_BOARD, EndPvpBoard);
        vp_GlobalEvent<ObscuredBool>.Unregister(EventName.END_PVE_BOARD, ShowPveSucessBoard);
        vp_GlobalEvent<PvpBoardData, int>.Unregister(EventName.UPDATE_PVP_SUECCESS_HONOR, EventUpdatePvpHonor);
    }

    /// <summary>
    /// 获取关卡配置人数.
    /// </summary>
    /// <returns>The level target.</returns>
    public int GetLevelTarget(EnemyModel.E_ENEMY_TYPE et)
    {
        // Outside assassination mode the loop is skipped and the count stays 0.
        int cnt = 0;
        CSVReader levelInfo = GlobalLevelData.Instance.GetLevelDataData();

        //如果是暗杀模式,取出暗杀对象的总数..
        if (m_gameMode == (int) GameModeManager.E_MODE.DARK_KILL)
        {
            // Counts rows of the level data whose enemy type matches et and whose level column is
            // one more than the scroll level count; e.g. with GetScrollLevelCount() returning 0,
            // only rows with level 1 are counted.
            for (int i = 0; i < levelInfo.num(); i++)
            {
                string id = levelInfo.get(i, "enemy_ID");
                int enemyType = (int) enemy.Instance().getIntById(id, "enemy_type");
                int wave = levelInfo.getInt(i, "level");
                if (enemyType == (int) et && GlobalLevelData.Instance.GetScrollLevelCount() == (wave - 1))
                {
                    cnt++;
                }
            }
        }

        return cnt;
    }

    /// <summary>
    /// Handles a mode-specific failure: hostage or guard deaths and a target escaping in
    /// assassination mode end the game through their own end boards, bust mode reuses the no-death
    /// failure path, and every other mode ignores the event.
    /// </summary>
    private void EventGameFailMode(EnemyModel enemyModel)
    {
        //人质死亡
        if (m_gameMode == (int) E_MODE.SAVE_PEOPLE || m_gameMode == (int) E_MODE.GUARD)
        {
            // m_IsGameOver is set before the board model, which also makes GetEnemyTargetRoot
            // return null from here on.
            PlayerDataManager.GetInstance().m_IsGameOver = true;
            EndModeF1.Instance.SetModel(enemyModel, "人质死亡,游戏失败");
        }
        //逃跑
        else if (m_gameMode == (int) E_MODE.DARK_KILL)
        {
            PlayerDataManager.GetInstance().m_IsGameOver = true;
            EndModeF2.Instance.SetModel(enemyModel, "暗杀目标到达终点,游戏失败");
        }
        else if (m_gameMode == (int) E_MODE.BUST)
        {
            // Re-sent on the bus, so it reaches EventGameFall through the registration in Awake.
            vp_GlobalEvent.Send(EventName.GAMEFAIL_NODEAD);
        }
    }

    /// <summary>
    /// Success dispatch by play type: only adventure looks at the mode, and only assassination sets
    /// TotalCount from GetLevelTarget before the board model; every branch then calls GameEnd. Play
    /// types that match none of the branches do nothing.
    /// </summary>
    private void EventGameSucessMode(EnemyModel enemyModel)
    {
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            if (m_gameMode == (int) E_MODE.DARK_KILL)
            {
                // The ESCAPEENMEY targets counted for the current wave become the board's total.
                EndModeS1.Instance.TotalCount = GetLevelTarget(EnemyModel.E_ENEMY_TYPE.ESCAPEENMEY);
                EndModeS1.Instance.SetModel(enemyModel);
                GameEnd();
            }
            else if (m_gameMode == (int) E_MODE.BOSS)
            {
                //如果是boss模式, 直接弹出暗杀模式的成功板子..
                EndModeS1.Instance.SetModel(enemyModel);
                GameEnd();
            }
            else
            {
                EndModeS1.Instance.SetModel(enemyModel);
                GameEnd();
            }
        }
        //金狗关/金鸡关
        else if (GlobalLevelData.Instance.IsGolden())
        {
            EndModeS1.Instance.SetModel(enemyModel);
            GameEnd();
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            EndModeS1.Instance.SetModel(enemyModel);
            GameEnd();
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
        {
            EndModeS1.Instance.SetModel(enemyModel);
            GameEnd();
        }
    }

    /// <summary>
    /// 判断是否有人  仅用于通用npc
    /// </summary>
    /// <returns><c>true</c>, if people was haved, <c>false</c> otherwise.</returns>
    public bool HavePeople()
    {
        //如果是解救人质模式,那么敌人是带人的..
        return (GameMode == (int) E_MODE.SAVE_PEOPLE || GameMode == (int) E_MODE.GUARD);
    }

    /// <summary>
    /// Picks a transform to attack: with no team it is PVE, where selfType 29 uses the PVE enemy
    /// picker and any other type the guard or random picker; with a team it goes to the PVP picker.
    /// The result may be null when no target is found.
    /// </summary>
    public Transform GetEnemyTarget(int head, int selfType,
        EnemyModel.E_PVP_TEAM selfTeam = EnemyModel.E_PVP_TEAM.None)
    {
        Transform targetTransform;
        if (selfTeam == EnemyModel.E_PVP_TEAM.None)
        {
            if (selfType != 29)
            {
                targetTransform = PveGetEnemyTarget(head);
            }
            else
            {
                targetTransform = GetPveRobotTarget(head);
            }
        }
        else
        {
            targetTransform = GetPvpEnemyTarget(head, selfTeam);
        }
        return targetTransform;
    }

    /// <summary>
    /// In guard mode the target is always the protected person looked up with id "1", or null if
    /// that lookup fails; otherwise it is a random pick among the player and the PVE robots.
    /// </summary>
    private Transform PveGetEnemyTarget(int head)
    {
        Transform targetTransform = null;
        if (m_gameMode == (int) GameModeManager.E_MODE.GUARD)
        {
            //需要保护的人.id固定值..
            EnemyModel peopleenemy = EnemyBornManager.Instance.GetPeople("1");
            if (peopleenemy != null)
            {
                targetTransform = peopleenemy.GetAttackTrans(head);
            }
        }
        else
        {
            PlayerData playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);

            var randomRobots = EnemyBornManager.Instance.GetPveRobots();
            IGetRoleData targetData = GetRandomEnemyOrPlayer(randomRobots, playerData);
            if (targetData != null)
            {
                targetTransform = targetData.GetAttackTrans(head);
            }
            else
            {
                Debug.LogError("Enemy Target is null");
            }
        }
        return targetTransform;
    }

    /// <summary>
    /// Enemy-team callers pick uniformly among the player and the player-team robots; any other
    /// team gets a random enemy-team member from EnemyBornManager.
    /// </summary>
    private Transform GetPvpEnemyTarget(int head, EnemyModel.E_PVP_TEAM selfType)
    {
        Transform targetTransform = null;
        IGetRoleData targetData;
        if (selfType == EnemyModel.E_PVP_TEAM.Enemy)
        {
            var targetRobots = EnemyBornManager.Instance.GetEnemiesByETeam(EnemyModel.E_PVP_TEAM.Player);
            PlayerData playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
            targetData = GetRandomEnemyOrPlayer(targetRobots, playerData);
        }
        else
        {
            targetData = EnemyBornManager.Instance.GetRamdonEnemyByETeam(EnemyModel.E_PVP_TEAM.Enemy);
        }
        if (targetData != null)
        {
            targetTransform = targetData.GetAttackTrans(head);
        }
        else
        {
            Debug.LogError("Target is null");
        }
        return targetTransform;
    }

    /// <summary>
    /// Returns the cover point tied to a randomly chosen target: enemy type 0 maps to
    /// CoversManager's current item, any other type to the cover entry for that role's team and id.
    /// With no team, PVE looks up the player-team entry by the target's GetId(), and other play
    /// types return the current item directly.
    /// </summary>
    public Transform GetCoverTagert(EnemyModel.E_PVP_TEAM team)
    {
        Transform targetCoverPoint = null;
        EnemyModel enemy = null;
        IGetRoleData targetData = null;
        if (team == EnemyModel.E_PVP_TEAM.None) //pve掩体随机
        {
            if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
            {
                var targetRobots = EnemyBornManager.Instance.GetPveRobots();
                PlayerData playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
                targetData = GetRandomEnemyOrPlayer(targetRobots, playerData);
                CoversManager.CoverPointEntry coverPointEntry;
                if ((int) targetData.GetEnemyType() == 0)
                {
                    coverPointEntry = CoversManager.Instance.getCurItem();
                    targetCoverPoint = coverPointEntry.targetTransform;
                }
                else
                {
                    coverPointEntry =
                        CoversManager.Instance.GetCoverPointEntry(EnemyModel.E_PVP_TEAM.Player, targetData.GetId());
                    targetCoverPoint = coverPointEntry.targetTransform;
                }
                return targetCoverPoint;
            }
            else
            {
                var coverPointEntry = CoversManager.Instance.getCurItem();
                targetCoverPoint = coverPointEntry.targetTransform;
                return targetCoverPoint;
            }
        }
        else if (team == EnemyModel.E_PVP_TEAM.Enemy) //通用pvp,pvpAsync
        {
            var targetRobots = EnemyBornManager.Instance.GetEnemiesByETeam(EnemyModel.E_PVP_TEAM.Player);
            PlayerData playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
            targetData = GetRandomEnemyOrPlayer(targetRobots, playerData);
        }
        else if (team == EnemyModel.E_PVP_TEAM.Player)
        {
            targetData = EnemyBornManager.Instance.GetRamdonEnemyByETeam(EnemyModel.E_PVP_TEAM.Enemy);
        }

        // Team values other than None, Enemy and Player leave targetData null, so the method
        // returns null.
        if (targetData != null)
        {
            if ((int) targetData.GetEnemyType() == 0)
            {
                CoversManager.CoverPointEntry coverPointEntry = CoversManager.Instance.getCurItem();
                targetCoverPoint = coverPointEntry.targetTransform;
            }
            else
            {
                // Non-zero types are cast to EnemyModel to read the team and ID used as the cover
                // lookup key.
                enemy = targetData as EnemyModel;
                targetCoverPoint = CoversManager.Instance
                    .GetCoverPointEntry(enemy.PveRoleData.m_team, (string) enemy.ID).targetTransform;
            }
        }
        return targetCoverPoint;
    }

    /// <summary>
    /// The player's root is returned only while the game is running; after any path sets
    /// m_IsGameOver the result is null.
    /// </summary>
    public Transform GetEnemyTargetRoot()
    {
        if (!PlayerDataManager.GetInstance().m_IsGameOver)
        {
            PlayerData tmpPd = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
            return tmpPd.PlayerRoot.transform;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Chooses uniformly from GetPveEnemies; Random.Next(0, 0) returns 0, so an empty list leaves
    /// the target null and logs a warning.
    /// </summary>
    public Transform GetPveRobotTarget(int head)
    {
        Transform targetTransform = null;
        var robots = EnemyBornManager.Instance.GetPveEnemies();
        int robotListCount = robots.Count;
        System.Random rd = new System.Random();
        int index = rd.Next(0, robotListCount);
        EnemyModel targetEnemyModel = null;
        if (robotListCount > 0)
        {
            targetEnemyModel = robots[index];
        }
        if (targetEnemyModel != null)
        {
            //木桩的目标是玩家,非木桩的目标总是木桩..
            targetTransform = targetEnemyModel.GetAttackTrans(head);
        }
        else
        {
            Debug.LogWarning("Robot's Target is null");
        }
        return targetTransform;
    }

    /// <summary>
    /// Pauses the game, records the failure in the save counters and the daily fight-level tally,
    /// settles async PVP, then shows the failure image under the scene UI canvas.
    /// </summary>
    void ShowFailBoard()
    {
        PauseGameManager.Instance().PauseGame();

        SaveManager.saveFailNum();
        SaveManager.Instance.SaveTodayFaileNum(1);
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_fightLevel, 1);
        //竞技场输了也要结算
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            // 0 is passed on a loss, while ShowPvpSucessBoard passes 1 on a win.
            PVP_Manager.Instance.PvpAccount(0);
        }
        EnemyBornManager.Instance.m_sceneUI.transform.Find("Canvas/resultFail/resultFailImage").gameObject.SetActive(true);
    }

    /// <summary>
    /// disable=true hides the joystick and sends OPENSNIPEGLASS with false; false restores both.
    /// The joystick path under m_sceneUI has to exist, since Find returns null otherwise.
    /// </summary>
    private void DisableBattleUI(bool disable)
    {
        vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, !disable);
        Transform joyStickT = EnemyBornManager.Instance.m_sceneUI.transform.Find("Canvas/joyStickControl");
        joyStickT.gameObject.SetActive(!disable);
    }

    /// <summary>
    /// No-death failure: marks game over, stops enemies, hides controls, sends SETPLAYERHP and then
    /// raises POPFAILBOARD, which reaches ShowFailBoard through Awake's registration.
    /// </summary>
    void EventGameFall()
    {
        PlayerDataManager.GetInstance().m_IsGameOver = true;
        EnemyBornManager.Instance.StopAllEnemys();

        DisableBattleUI(true);
        vp_GlobalEvent.Send(EventName.SETPLAYERHP);
        BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
        vp_GlobalEvent.Send(EventName.POPFAILBOARD);
    }

    /// <summary>
    /// Shared wrap-up for success: marks all enemies killed in statistics, stops enemies, hides
    /// controls and the common mask, then broadcasts GIVEUPFIRE, SETPLAYERHP and GAME_END in that
    /// order.
    /// </summary>
    void GameEnd()
    {
        GameStatistics.SetKillAllEnemy();
        EnemyBornManager.Instance.StopAllEnemys();
        DisableBattleUI(true);

        BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
        vp_GlobalEvent.Send(EventName.GIVEUPFIRE);
        vp_GlobalEvent.Send(EventName.SETPLAYERHP); //游戏完成 直接恢复主角100%HP
                                                    //通知使命系统
        vp_GlobalEvent.Send(EventName.GAME_END);
    }

    /// <summary>
    /// Endless runs skip the pause and save counters and show resultSucessImage2 right after
    /// GameEnd.
    /// </summary>
    void ShowEndLessBoard()
    {
        GameEnd();
        Transform sucessBT = EnemyBornManager.Instance.m_sceneUI.transform.Find("Canvas/resultSucess");

        GameObject go = sucessBT.Find("resultSucessImage2").gameObject;
        go.SetActive(true);
    }

    /// <summary>
    /// Adventure success updates the save counters, runs GameEnd and the chapter statistic, then
    /// shows the board after a 0.1 s timer instead of at once; golden, async PVP and PVE hand off
    /// to their own board methods.
    /// </summary>
    void ShowSucessBoard()
    {
        //冒险关
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            SaveManager.saveSuccessNum();
            SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_fightLevel, 1);

            GameEnd();
            UDActMgr.Instance.StatisticsData(EN_CDTYPE.Act_Chapter, 1);
            TimerUtil.In(0.1f, ShowAdventureSucess);
        }
        //金狗关/金鸡关
        else if (GlobalLevelData.Instance.IsGolden())
        {
            ShowGoldenSucessBoard();
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            ShowPvpSucessBoard();
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve)
        {
            DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 9);
            ShowPveSucessBoard(true);
        }
    }

    void ShowAdventureSucess()
    {
        Transform sucessBT = EnemyBornManager.Instance.m_sceneUI.transform.Find("Canvas/resultSucess");
        GameObject go = sucessBT.Find("resultSucessImage").gameObject;
        go.SetActive(true);
    }

    /// <summary>
    /// Pauses, runs GameEnd, then builds a board under resultSucess from a resource path: the
    /// cat/dog prefab with SucessBoardManager4 for E_Golden5, and the golden prefab with
    /// SucessBoardManager3 for every other golden type.
    /// </summary>
    void ShowGoldenSucessBoard()
    {
        PauseGameManager.Instance().PauseGame();
        GameEnd();
        Transform resultSucess = EnemyBornManager.Instance.m_sceneUI.transform.Find("Canvas/resultSucess");
        RectTransform successBoard = new RectTransform();
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden5)
        {
            successBoard = BattleUIManager.Instance.InitUI(resultSucess, "battleui/CatDogSuccess");
            successBoard.gameObject.name = "CatDogSuccess";
            successBoard.gameObject.AddComponent<SucessBoardManager4>();
            successBoard.GetComponent<SucessBoardManager4>().SetCatDog();
        }
        else
        {
            successBoard = BattleUIManager.Instance.InitUI(resultSucess, "battleui/GoldenSuccess");
            successBoard.gameObject.name = "GoldenSuccess";
            successBoard.gameObject.AddComponent<SucessBoardManager3>();
        }
    }

    void ShowPvpSucessBoard()
    {
        GameEnd();
        PVP_Manager.Instance.PvpAccount(1);
    }

    /// <summary>
    /// Called directly with true from ShowSucessBoard and by any END_PVE_BOARD sender with its own
    /// flag; after GameEnd and the PVE-over popup, END_PVE_SHOW carries the same flag 0.2 s later.
    /// </summary>
    void ShowPveSucessBoard(ObscuredBool _victoryOrDefeat)
    {
        GameEnd();
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_PveOver, true);
        TimerUtil.In(0.2f, () => { vp_GlobalEvent<ObscuredBool>.Send(EventName.END_PVE_SHOW, _victoryOrDefeat); });
    }

    /// <summary>
    /// Each time the event fires, a new PVP success board is built under resultSucess and given
    /// data and _deduct.
    /// </summary>
    void EventUpdatePvpHonor(PvpBoardData data, int _deduct)
    {
        Transform resultSucess = EnemyBornManager.Instance.m_sceneUI.transform.Find("Canvas/resultSucess");
        RectTransform successBoard = BattleUIManager.Instance.InitUI(resultSucess, "battleui/PvpSuccess");
        successBoard.gameObject.name = "PvpSuccess";
        successBoard.gameObject.AddComponent<SucessBoardPvpManager>();
        successBoard.gameObject.GetComponent<SucessBoardPvpManager>().UpdatePvpResult(data, _deduct);
    }

    //PVP对战信息板子
    void EndPvpBoard()
    {
        // Resets statistics and marks the battle exit before loading the loading scene with
        // MenuScene set as the next scene; ResumeGame undoes any pause left by ShowFailBoard or
        // ShowGoldenSucessBoard.
        GameStatistics.ResetData();
        GlobalLevelData.Instance.m_nextScene = "MenuScene";
        GlobalData.m_isExitFormBattle = true;
        Application.LoadLevel("loading");
        PauseGameManager.Instance().ResumeGame();
        AudioMusicManager.ClearPool();
        PlayerDataManager.GetInstance().BattleOver();
    }

    /// <summary>
    /// Builds a fresh list with the player first, followed by every given model, and returns one
    /// entry uniformly; e.g. with two robots each of the three has a 1/3 chance. With an empty list
    /// the player is always returned.
    /// </summary>
    private IGetRoleData GetRandomEnemyOrPlayer(List<EnemyModel> enemyModels, PlayerData playerData)
    {
        List<IGetRoleData> enemyModelsWithPlayerData = new List<IGetRoleData>();
        enemyModelsWithPlayerData.Add(playerData);

        for (int i = 0; i < enemyModels.Count; i++)
        {
            enemyModelsWithPlayerData.Add(enemyModels[i]);
        }

        int listCount = enemyModelsWithPlayerData.Count;
        System.Random rd = new System.Random();
        int index = rd.Next(0, listCount);
        IGetRoleData tmpData = enemyModelsWithPlayerData[index];
        return tmpData;
    }
}
