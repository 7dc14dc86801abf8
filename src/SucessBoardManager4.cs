/*
 * Fills a golden-level result panel with a flat layout and records the run in the same order as
 * the other result panels. showMoney shows a lucky value of 1, the drop count for type 99999, and
 * that count divided by 100 as a bonus. LevelEnd also saves a golden play count for the current
 * mode before sending the push point. The public SetCatDog step fills a score panel: it shows the
 * current score if the activity is open, keeps the best score saved, and wires an upload button.
 * The upload either opens the phone-entry popup or posts the saved phone number and score, and the
 * reply shows a success dialog or a network error.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Global;
using UnityEngine;
using UnityEngine.UI;

//黄金关卡结束界面
public class SucessBoardManager4 : MonoBehaviour
{
    Text m_coinValue;
    Text m_diamondValue;
    Text m_luckValue;

    Button m_returnChoose;


    // Use this for initialization
    void Start()
    {
        //初始化面板项

        m_coinValue = transform.Find("GoldenSuccessImage/GoldGroup/GoldText").GetComponent<Text>();
        m_diamondValue = transform.Find("GoldenSuccessImage/DiamondGroup/DiamondText").GetComponent<Text>();
        m_luckValue = transform.Find("GoldenSuccessImage/LuckyGroup/LuckyText").GetComponent<Text>();

        m_returnChoose = transform.Find("GoldenSuccessImage/exit").GetComponent<Button>();

        // Countdowns are closed before the panel is filled, as in the other golden panel.
        CountDownCtrl.Instance.CloseAll();
        showMoney();
        showSucessBoard();

        //为了不造成null 先计算面板刷新数据 再更新数据库
        PlayerDataManager.GetInstance().P_gameData.m_KillNum += GameStatistics.GetKillEnemyCount();
        PlayerDataManager.GetInstance().P_gameData.m_HeadShootNum += GameStatistics.GetHitHeadCount();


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
        ObscuredInt luckValue = 1;
        m_luckValue.text = luckValue + "";
        ObscuredInt diamondValue = DropItemDataManger.Instance.GetDropRealItemNumByType(99999);
        // This is integer division: 250 gives a bonus of 2, and any count below 100 gives 0.
        ObscuredInt bonusValue = diamondValue / 100;

        m_coinValue.text = diamondValue.ToString();
        m_diamondValue.text = bonusValue.ToString();

    }

    //过关界面展示的过场动画
    private void showSucessBoard()
    {
        LevelEnd();
    }

    void LevelEnd()
    {
        GlobalLevelData.Instance.GoldenLevelEnd();
        // The golden play count is saved for the current mode right after GoldenLevelEnd and
        // before the push point is sent.
        SaveManager.Instance.SaveGoldenTimes(GlobalLevelData.Instance.CurModeType);
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden1)
        {
            // The push key depends on the mode, and the value is the unlock level of ModeGroup[1];
            // Golden4 sends no push.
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

    Text m_curScore;
    Text m_highestScore;
    Button m_uploadScoreButton;

    public void SetCatDog()
    {
        // SetCatDog finds its own widgets and does not depend on Start having run.
        m_curScore = transform.Find("GoldenSuccessImage/ScorePanel/CurrentScore").GetComponent<Text>();
        m_highestScore = transform.Find("GoldenSuccessImage/ScorePanel/HighestScore").GetComponent<Text>();
        m_uploadScoreButton = transform.Find("GoldenSuccessImage/UploadScoreButton").GetComponent<Button>();
        m_uploadScoreButton.onClick.AddListener(UploadScore);

        // The activity entry is looked up by the P_CatDog channel, and its open flag decides both
        // the button state and the current-score text.
        if (GlobalData.m_actTime[GameDefine.PHONE_CHANNEL.P_CatDog].m_isOpen)
        {
            m_uploadScoreButton.interactable = true;
            m_curScore.text = "当前得分：" + GameStatistics.GetCatDogScore().ToString();
        }
        else
        {
            m_uploadScoreButton.interactable = false;
            m_curScore.text = "活动未开启";
        }

        // The saved best is kept on a tie or when it is higher. For example, with a saved best of
        // 120 and a current score of 150, the text shows 150 and 150 is saved.
        if (SaveManager.Instance.GetCatDogScore() >= GameStatistics.GetCatDogScore())
        {
            m_highestScore.text = "历史最高分：" + SaveManager.Instance.GetCatDogScore().ToString();
        }
        else
        {
            m_highestScore.text = "历史最高分：" + GameStatistics.GetCatDogScore().ToString();
            SaveManager.Instance.SaveCatDogScore((ObscuredInt)GameStatistics.GetCatDogScore());
        }
    }

    void UploadScore()
    {
        // With no saved phone number, the phone board popup is opened and PHONE_UPLOAD_CATDOG is
        // raised instead of sending anything.
        if (string.IsNullOrEmpty(SaveManager.Instance.GetCatDogPhone()))
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_PhoneBoard, true);
            vp_GlobalEvent.Send(EventName.PHONE_UPLOAD_CATDOG);
        }
        else
        {
            CommitPhoneByCatDog();
        }
    }
    void CommitPhoneByCatDog()
    {
        // The request carries the device UID, type 1, the saved phone number and this run's score.
        uint nCmdID = (uint)CommandSets.CS_UPLOAD_POINT_REQ;
        pvp.CSUploadPointsReq _request = new pvp.CSUploadPointsReq();
        _request.machine_code = FunctionSwitch.UID;
        _request.type = 1;
        _request.phone_num = SaveManager.Instance.GetCatDogPhone();
        _request.Points = GameStatistics.GetCatDogScore();

        HttpUtility.Instance.HttpRequest(2, false, true, nCmdID, _request, OnCommitPhoneByCatDog);
    }

    void OnCommitPhoneByCatDog(uint cmd, byte[] content)
    {
        // The reply is decoded as CSQueryPointsRes. A null reply is reported to ShowNetError as
        // -2, and any other failure is reported with its status.
        pvp.CSQueryPointsRes response = Network.PackCodec.Deserialize<pvp.CSQueryPointsRes>(content);
        if (response != null && response.status == (int)pvp.CSQueryPointsRes.StatusCode.SUCCESS)
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "提交成功！");
        }
        else
        {
            PopUiManager.GetInstance().ShowNetError(response == null ? -2 : response.status);
        }
    }

    void OnDestory()
    {
        // Clears every listener on the upload button, including the UploadScore handler added in
        // SetCatDog.
        m_uploadScoreButton.onClick.RemoveAllListeners();
    }
}
