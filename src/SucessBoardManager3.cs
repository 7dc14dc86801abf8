/*
 * Fills the golden-level result panel and records the run. Start finds the reward texts, the
 * reward groups and the exit button, then closes all countdowns. It shows a fixed lucky value and,
 * depending on the mode, either the gold group or the diamond group with its drop count. It runs
 * the golden level-end step and a push point straight away. After that, it updates the kill and
 * head-shot totals and daily data, saves, switches the music to the success effect and reports the
 * win.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Global;
using UnityEngine;
using UnityEngine.UI;

//黄金关卡结束界面
public class SucessBoardManager3 : MonoBehaviour
{
    Text m_coinValue;
    Text m_diamondValue;
    Text m_luckValue;

    Transform m_DiamondGroup;
    Transform m_GoldGroup;
    Transform m_LuckyGroup;

    Button m_returnChoose;


    // Use this for initialization
    void Start()
    {
        //初始化面板项

        m_coinValue = transform.Find("GoldenSuccessImage/Grid/GoldGroup/GoldText").GetComponent<Text>();
        m_diamondValue = transform.Find("GoldenSuccessImage/Grid/DiamondGroup/DiamondText").GetComponent<Text>();
        m_luckValue = transform.Find("GoldenSuccessImage/Grid/LuckyGroup/LuckyText").GetComponent<Text>();

        m_returnChoose = transform.Find("GoldenSuccessImage/exit").GetComponent<Button>();

        // These group transforms are kept so that showMoney can switch on only the group that fits
        // the current mode.
        m_DiamondGroup = transform.Find("GoldenSuccessImage/Grid/DiamondGroup");
        m_GoldGroup = transform.Find("GoldenSuccessImage/Grid/GoldGroup");
        m_LuckyGroup = transform.Find("GoldenSuccessImage/Grid/LuckyGroup");

        // All running countdowns are closed before the panel is filled.
        CountDownCtrl.Instance.CloseAll();
        showMoney();
        // showSucessBoard calls LevelEnd directly, with no timer, so GoldenLevelEnd and the push
        // point run inside Start, before the statistics are saved.
        showSucessBoard();

        //为了不造成null 先计算面板刷新数据 再更新数据库
        PlayerDataManager.GetInstance().P_gameData.m_KillNum += GameStatistics.GetKillEnemyCount();
        PlayerDataManager.GetInstance().P_gameData.m_HeadShootNum += GameStatistics.GetHitHeadCount();


        // Each run's kill and head-shot counts go into the daily summary, and then the whole
        // player data is saved.
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_killNum, GameStatistics.GetKillEnemyCount());
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_headShoot, GameStatistics.GetHitHeadCount());
        SaveManager.Instance.SaveGameData(PlayerDataManager.GetInstance().P_gameData);
        vp_GlobalEvent<bool>.Send(EventName.MUSICSTOP, true);
        AudioMusicManager.PlayEffectByID("BG_sucess", audio);

        DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), (int)DataReportManager.EN_LEVELSTATE.LEVEL_WIN);
    }

    /// <summary>
    /// 显示部分货币奖励
    /// </summary>
    void showMoney()
    {
        // The lucky value is always 1 here, so the lucky text always reads "1".
        ObscuredInt luckValue = 1;
        m_luckValue.text = luckValue + "";
        ObscuredInt diamondValue = 0;

        // Both reward groups start hidden, and the switch below turns on at most one of them; the
        // lucky group is left as it is.
        m_DiamondGroup.gameObject.SetActive(false);
        m_GoldGroup.gameObject.SetActive(false);

        // The group is chosen from GoldenStatic.m_curModeType, while LevelEnd branches on
        // GlobalLevelData.Instance.CurModeType.
        switch (GoldenStatic.m_curModeType)
        {
            case EN_MODETYPE.E_Golden1:
                m_GoldGroup.gameObject.SetActive(true);
                // Golden1 shows the gold group with the drop count for type 99999, and Golden2
                // shows the diamond group with the count for type 8888. Golden3 and Golden4 show
                // neither group, and the value stays 0.
                diamondValue = DropItemDataManger.Instance.GetDropRealItemNumByType(99999);
                break;
            case EN_MODETYPE.E_Golden2:
                m_DiamondGroup.gameObject.SetActive(true);
                diamondValue = DropItemDataManger.Instance.GetDropRealItemNumByType(8888);
                break;
            case EN_MODETYPE.E_Golden3:
                break;
            case EN_MODETYPE.E_Golden4:
                break;
        }
        
        // Both texts receive the same number, and only the text in the active group is visible.
        m_coinValue.text = diamondValue.ToString();
        m_diamondValue.text = diamondValue.ToString();

    }

    //过关界面展示的过场动画
    private void showSucessBoard()
    {
        LevelEnd();
    }

    void LevelEnd()
    {
        GlobalLevelData.Instance.GoldenLevelEnd();
        // Golden1 to Golden3 each send their own push key with the unlock level of ModeGroup[1] as
        // text; Golden4 sends nothing.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden1)
        {
            PushManager.Instance.PushPoint("bounty1Push", SaveManager.Instance.ModeGroup[1].GetUnlockLevel().ToString());
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden2)
        {
            PushManager.Instance.PushPoint("bounty2Push", SaveManager.Instance.ModeGroup[1].GetUnlockLevel().ToString());
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden3)
        {
            PushManager.Instance.PushPoint("bounty3Push", SaveManager.Instance.ModeGroup[1].GetUnlockLevel().ToString());
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden4)
        {
        }
    }

    //展示通关动画
    private void showTitleEffect()
    {
    }

    //开启按钮
    void EnableButton()
    {
        m_returnChoose.interactable = true;
    }
    //退出按钮
    public void ExitButton()
    {
    }

    //点击继续游戏
    public void repeatButton()
    {
      
    }
}
