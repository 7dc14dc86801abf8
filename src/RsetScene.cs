/*
 * Handles the buttons that restart or leave a battle, and shows the energy cost of a restart when
 * the panel opens. Most exit paths set the static isPass and report a level record code through
 * DataReportManager. Most of them then end in ReturnMainMenu, which resets statistics, points the
 * loading scene at MenuScene and calls GuideFinish last. GuideFinish reads isPass, so callers must
 * set it before reaching that call. The NEXT_LEVEL global event sets isPass to true and runs
 * GuideFinish without leaving the scene.
 */
using UnityEngine;
using fastJSON;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class RsetScene : MonoBehaviour {

    /// <summary>
    /// Static, so every instance shares it and it keeps its value across scene loads. GuideFinish
    /// passes it to the guide system as the pass result.
    /// </summary>
    public static bool isPass = false;

    private Transform m_energyGo;
    private Transform m_onceImage;
    private Text m_needEnergyText;

    void Awake()
    {
        
        m_energyGo      = transform.Find("Energy");
        m_onceImage     = transform.Find("OnceImage");
        if (m_energyGo != null)
        { 
            m_needEnergyText = m_energyGo.Find("Text").GetComponent<Text>();
        }
        // Paired with the Unregister in OnDestroy so the global event stops calling back into this
        // component once it is destroyed.
        vp_GlobalEvent.Register(EventName.NEXT_LEVEL, nextLevel);
        
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.NEXT_LEVEL, nextLevel);
    }

    public void nextLevel()
    {

        isPass = true;
        GuideFinish();
    }
    void OnEnable()
    {
        // Energy and OnceImage are optional children. The cost is shown only when both exist,
        // which also means Awake has looked up m_needEnergyText.
        if (m_energyGo != null && m_onceImage != null)
        {
            ShowNeedEnergy();
        }

    }

    void ShowNeedEnergy()
    {

        // A table value of -1 is treated as no cost, and ReSetScene charges 0 for it. For example,
        // energy 5 shows "-5", while -1 hides the Energy object and moves OnceImage to the local
        // origin.
        int needNum = level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId(GlobalLevelData.Instance.levelNum), "energy");
        if (needNum == -1)
        {
            m_onceImage.transform.localPosition = Vector3.zero;
            m_energyGo.gameObject.SetActive(false);
        }
        else
        {
            m_needEnergyText.text = string.Format("-{0}", needNum);
        }


    }
    /// <summary>
    /// refresh scene
    /// </summary>
    public void ReSetScene()
    { 
        isPass = false;
        // Record code 3 is reported and statistics are reset before the energy check, so both
        // happen even when UseEnergy refuses and the method returns early.
        DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(),3);
        GameStatistics.ResetData();
        int needNum = 0;
        // Only Adventure mode reads a cost, and -1 becomes 0. Every other mode passes 0 to
        // UseEnergy.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            needNum = level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId(GlobalLevelData.Instance.levelNum), "energy");
            needNum = needNum == -1 ? 0 : needNum;
        }
        // When the energy cannot be spent, nothing is loaded and the battle stays as it is.
        if (!EnergyMgr.Instance.UseEnergy(needNum, "重新开始"))
        {
            return;
        }
        GlobalLevelData.Instance.SetModeType(GlobalLevelData.Instance.CurModeType);  //读取当前模式需要的数据
        // m_nextScene is not changed here, so the loading scene keeps the target it already had.
        // ReturnMainMenu, by contrast, sets MenuScene.
        Application.LoadLevel("loading");
        PauseGameManager.Instance().ResumeGame();
        GuideFinish();
    }
    /// <summary>
    ///  返回关卡选择 有失败记录
    /// </summary>
    public void ReturnChoose()
    {
        isPass = false;
        // For levels 1 to 5, code 1 is reported only while the PlayerPrefs key
        // "event_level_record" plus the level number holds 2. For example, level 3 with 2 stored
        // reports and with 0 stored does not. Levels above 5 always report.
        if (GlobalLevelData.Instance.levelNum <= 5)
        {
            if (PlayerPrefs.GetInt("event_level_record"+GlobalLevelData.Instance.levelNum, 0) == 2)
                DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 1);
        }
        else
             DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 1);
        ReturnMainMenu();
    }
    /// <summary>
    /// 结束后返回
    /// </summary>
    public void EndReturnChoose() 
    {
        isPass = false;
        // Same gate as ReturnChoose, but it reports code 2.
        if (GlobalLevelData.Instance.levelNum <= 5)
        {
            if (PlayerPrefs.GetInt("event_level_record" + GlobalLevelData.Instance.levelNum, 0) == 2)
                DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 2);
        }
        else
             DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 2);
        
        ReturnMainMenu();
    }
    /// <summary>
    /// 成功返回
    /// </summary>
    public void SucessReturnChoose()
    {
        // Set to true before ReturnMainMenu so that GuideFinish tells the guide system the level
        // was passed.
        isPass = true;
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 56);
            vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "exitButtonFirst");
        }
        if (GlobalLevelData.Instance.levelNum <= 5)
        {
            // A stored 3 is changed to 4 before code 9 is reported. A second success on the same
            // level then finds 4 and does not report again.
            if (PlayerPrefs.GetInt("event_level_record" + GlobalLevelData.Instance.levelNum, 0) == 3)
            {
                PlayerPrefs.SetInt("event_level_record" + GlobalLevelData.Instance.levelNum, 4);
                DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 9);
            }
        }
        else
            DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 9);
        // Reports the next level number with action 0 after the record, whatever the level number.
        DataReportManager.instance.LevelAction(GlobalLevelData.Instance.nextLevelNum, 0);
        ReturnMainMenu();
    }
    /// <summary>
    /// 暂停页面 返回
    /// </summary>
    public void PauseReturnChoose()
    {
        isPass = false;
        AudioMusicManager.isPause = false;
        AudioMusicManager.RecoverAllEffect();
        // Branches are tested in order and only the first match runs. IsGolden is checked after
        // Adventure and Infinite, so those modes take precedence. Only the Adventure and Pve
        // branches return to the menu; the Infinite, golden and PvpAsyn branches stay in the scene
        // and send an end-board event.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            if (GlobalLevelData.Instance.levelNum <= 5)
            {
                if (PlayerPrefs.GetInt("event_level_record" + GlobalLevelData.Instance.levelNum, 0) == 2)
                    DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 2);
            }
            else
                DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 2);
            ReturnMainMenu();
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite)  //无尽
        {
            DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 2);
            PauseGameManager.Instance().ResumeGame();
            vp_GlobalEvent.Send(EventName.ENDLESS_BOARD);

        }
        else if (GlobalLevelData.Instance.IsGolden())  // 金币关
        {
            DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 2);
            PauseGameManager.Instance().ResumeGame();
            vp_GlobalEvent.Send(EventName.GOLDEN_BOARD);
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)    // 竞技场
        {
            // Reports a fail exit with both combat powers and the battle type. Unlike the Infinite
            // and golden branches, it does not call ResumeGame.
            DataReportManager.instance.BaseLevel(DataReportManager.EN_LEVELFAIL.FAIL_EXIT, PVPData.Instance.AttackerInfo.m_combatPower, PVPData.Instance.DefenderInfo.m_combatPower,(int) PVPData.Instance.BattleType);
            vp_GlobalEvent.Send(EventName.END_PVP_BOARD);
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Pve) //PVE模式
        {
            DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 2);
            PauseGameManager.Instance().ResumeGame();
            ReturnMainMenu();
        }
    }
    /// <summary>
    /// director return
    /// </summary>
    public void DirectorReturn()
    {
        // Reports no level record, unlike the other return paths.
        isPass = false;
        ReturnMainMenu();
    }

    /// <summary>
    /// return to main menu
    /// </summary>
    void ReturnMainMenu()
    {
        // The shared tail of the menu returns. It sets MenuScene as the loading target and raises
        // the exit-from-battle flag before loading, and GuideFinish reads isPass as the caller
        // left it.
        GameStatistics.ResetData();
        GlobalLevelData.Instance.m_nextScene = "MenuScene";
        GlobalData.m_isExitFormBattle = true;
        Application.LoadLevel("loading");
        PauseGameManager.Instance().ResumeGame();
        AudioMusicManager.ClearPool();
        PlayerDataManager.GetInstance().BattleOver();
        GuideFinish();
    }
    /// <summary>
    /// 武器升级
    /// </summary>
    public void ReturnWeaponIntensify()
    {
        // Goes to MenuScene like ReturnMainMenu, but leaves isPass, the exit flag, the audio pool
        // and BattleOver untouched and does not notify the guide.
        GameStatistics.ResetData();
        GlobalLevelData.Instance.m_nextScene = "MenuScene";
        Application.LoadLevel("loading");
        PauseGameManager.Instance().ResumeGame();
    }
    void GuideFinish()
    {
        // The guide is notified only in Adventure mode, and it receives the current isPass.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            EnterChoose.m_isBattle = true;
            GuideSystem.Instance().GuideLevelPass(isPass);
        }
    }

}
