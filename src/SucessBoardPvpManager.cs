/*
 * Builds the PVP result panel and handles payment confirmations that arrive while it is open.
 * Awake registers for the SDK pay event, finds the panel's texts, and keeps the exit button
 * disabled until a timer enables it. It fills the head-shot, combo and coin values, shows the time
 * used, updates the kill and head-shot totals and saves, then records a PVP play count.
 * UpdatePvpResult is called from outside with the honor, points and experience. A successful SDK
 * payment of the current package saves a local order, sends a pay-success request, and on a
 * success reply grants the item and deletes the local order.
 */
using UnityEngine;
using UnityEngine.UI;
using Global;
using CodeStage.AntiCheat.ObscuredTypes;

public class SucessBoardPvpManager : MonoBehaviour
{
    Text m_coinValue;
    Text m_honorValue;
    Text m_headCountT;
    Text m_comboMaxT;
    Text m_IntegralNum;
    Text m_UseTimeNum;
    Text m_ExpNum;
    Button m_returnChoose;

    private AudioSource m_audio;

    private Text m_dedutedText;

    void Awake()
    {
        // The pay-event handler is registered first, in Awake, and unregistered in OnDestroy.
        initEvent();

        m_headCountT = transform.Find("endCounts/headCount").GetComponent<Text>();
        m_comboMaxT = transform.Find("endCounts/comboMax").GetComponent<Text>();

        m_coinValue = transform.Find("endCounts/goldImg/coin_value").GetComponent<Text>();
        m_honorValue = transform.Find("endCounts/honorImg/honor_value").GetComponent<Text>();

        m_IntegralNum = transform.Find("endCounts/Integral/IntegralNum").GetComponent<Text>();
        m_UseTimeNum = transform.Find("endCounts/time/UseTimeNum").GetComponent<Text>();
        m_ExpNum = transform.FindChild("endCounts/exp/ExpNum").GetComponent<Text>();
        m_dedutedText = transform.Find("endCounts/DeductedNotice").GetComponent<Text>();

        m_returnChoose = transform.Find("exit").GetComponent<Button>();
        // The exit button stays disabled until EnableButton runs 1.6 s later.
        m_returnChoose.interactable = false;

        m_audio = transform.GetComponent<AudioSource>();

        showMoney();
        showSucessBoard();
        showRatings();

        //为了不造成null 先计算面板刷新数据 再更新数据库
        PlayerDataManager.GetInstance().P_gameData.m_KillNum += GameStatistics.GetKillEnemyCount();
        PlayerDataManager.GetInstance().P_gameData.m_HeadShootNum += GameStatistics.GetHitHeadCount();

        //加入汇总数据
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_killNum, GameStatistics.GetKillEnemyCount());
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_headShoot, GameStatistics.GetHitHeadCount());
        SaveManager.Instance.SaveGameData(PlayerDataManager.GetInstance().P_gameData);

        vp_GlobalEvent<bool>.Send(EventName.MUSICSTOP, true);
        AudioMusicManager.PlayEffectByID("BG_sucess", audio);

        // A play count is saved under the key "maxPvp1" after the game data has been saved.
        SaveManager.Instance.SavePlayCounts("maxPvp1");
    }

    private void initEvent()
    {
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE, OnSdkCallBack);
    }

    private void OnSdkCallBack(BuyManager.EN_KindType arg1, EN_PAYSTATE arg2)
    {
        // Only a successful payment whose kind matches the current pay info triggers the server
        // confirmation; other events are ignored.
        if (arg2 == EN_PAYSTATE.PAY_SUCCESS)
        {
            if (arg1 == PushManager.Instance.curPayInfo.kindId)
            {
                SMSPaySuccess();
            }
        }
    }

    private void SMSPaySuccess()
    {
        uint nCmdID = (uint)CommandSets.CS_RMB_PAY_SUCCESS_REQ;
        pvp.RMBPaySuccessReq _request = new pvp.RMBPaySuccessReq();
        _request.packge_info = new pvp.PackgeInfo();
        _request.packge_info.packge_ID = (uint)PushManager.Instance.curPayInfo.kindId;
        _request.packge_info.packge_num = 1;
        _request.packge_info.cur_buy_num = PushManager.Instance.CurInfoBuyNum;
        _request.packge_info.money_type = (uint)PushManager.Instance.curPayInfo.goodUnit;
        _request.statistics_info = new pvp.RMBStatisticsInfo();
        _request.statistics_info.etatistics_uid = FunctionSwitch.UID;
        _request.statistics_info.pay_platform_type = GlobalData.PayPlatform;
        _request.statistics_info.total_money = (uint)SaveManager.Instance.LoadCostMoney();
        _request.statistics_info.cur_money = (uint)SaveManager.Instance.LoadHonorCostMoney();

        // The order is stored locally before the request is sent and deleted only after a success
        // reply, so it remains stored if no success reply arrives.
        SaveManager.Instance.SaveUnUploadOrder(_request.packge_info.packge_ID, _request.packge_info.cur_buy_num);

        HttpUtility.Instance.HttpRequest(3, false, true, nCmdID, _request, OnSMSPaySuccess);
    }

    void OnSMSPaySuccess(uint cmd, byte[] content)
    {
        pvp.RMBPaySuccessRes response = Network.PackCodec.Deserialize<pvp.RMBPaySuccessRes>(content);
        if (response != null)
        {
            if (response.status == (int)pvp.RMBPaySuccessRes.StatusCode.SUCCESS)
            {
                // On success, the server's purchase count replaces the local one before the item
                // is granted and the local order is removed. A reply with any other status changes
                // nothing.
                PushManager.Instance.CurInfoBuyNum = response.packge_info.cur_buy_num;
                BuyManager.GetInstance().AddObject(PushManager.Instance.curPayInfo.kindId, DataReportManager.EN_ITEMSOURCE.ITEM_SHOP);
                SaveManager.Instance.DeleteLocalOrder();
            }
        }
        else
        {
            // Only a missing or undecodable reply shows the order-error dialog.
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "订单异常\n\n道具无法发放");
        }
    }

    public void OnDestroy()
    {
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Unregister(EventName.SDKPAYHANDLE, OnSdkCallBack);
    }

    internal void UpdatePvpResult(PvpBoardData data, int _deduct)
    {
        m_honorValue.text = data.Honor.ToString();
        m_IntegralNum.text = data.Score.ToString();
        m_ExpNum.text = data.Exp.ToString();
        // A deduction of -1 or 0 hides the notice; any other value, such as 30, shows "(翻牌 -30)".
        if (_deduct == -1 || _deduct == 0)
            m_dedutedText.gameObject.SetActive(false);
        else
        {
            m_dedutedText.text = string.Format("(翻牌 -{0})", _deduct);
            m_dedutedText.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 评价信息
    /// </summary>
    private void showRatings()
    {
        // The cost time is split into minutes and seconds: 135 s gives MM 2 and SS 15, shown as
        // "02:15".
        int CostTime = GameStatistics.GetCostTime();
        int MM = CostTime / 60;
        int SS = CostTime - MM * 60;
        m_UseTimeNum.text = string.Format("{0:00}:{1:00}", MM, SS);

        var _rating = 1;//基数是S
        CSVReader ratingsSSV = ConfigManager.GetCsvData("PVP_clearing");

        var playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);

        // The hit points are multiplied by 100 before dividing by the maximum, which gives the
        // hero's remaining health as a percentage.
        var curHpPercent = 100 * playerData.Hero_CurHP / playerData.HeroData1.GetHeroMaxHP();

        // The rating starts at 1 and drops to 0 once any row allows at least this cost time with
        // at most this health percentage; later rows cannot change it back. For example, 90 s with
        // 60% health against a row with atk_time 120 and life 50 sets it to 0.
        for (int i = 0; i < ratingsSSV.num(); i++)
        {
            int _i_atk_time = ratingsSSV.getInt(i, "atk_time");
            int _i_life = ratingsSSV.getInt(i, "life");

            if (_rating != 0 && CostTime <= _i_atk_time && curHpPercent >= _i_life)
            {
                _rating = 0;
            }
        }

        AudioMusicManager.PlayEffectByID("UI_score");
    }

    void showMoney()
    {
        m_headCountT.text = string.Format("要害消灭 : {0}", EndlessCalculation.Instance.HeadCount);
        m_comboMaxT.text = string.Format("最大连续消灭 : {0}", EndlessCalculation.Instance.ComboMax);

        // The coin text shows the drop count for type 99999.
        ObscuredInt luckValue = DropItemDataManger.Instance.GetDropRealItemNumByType(99999);
        m_coinValue.text = luckValue.ToString();
    }

    //过关界面展示的过场动画
    private void showSucessBoard()
    {
        // The same delays as the endless panel: PvpAsynEnd runs at 1.5 s and the exit button is
        // enabled at 1.6 s.
        TimerUtil.In(1.5f, LevelEnd);
        TimerUtil.In(1.6f, EnableButton);
    }

    void LevelEnd()
    {
        GlobalLevelData.Instance.PvpAsynEnd();
    }

    void EnableButton()
    {
        m_returnChoose.interactable = true;
    }

    public void ExitButton()
    {
     
    }

    //重试
    public void repeatButton()
    {
      
    }

    /// <summary>
    /// Maps a PVP_Resultrating value to its letter; a value that matches no case returns an empty
    /// string.
    /// </summary>
    string RefreshRating(int _rating)
    {
        string str = string.Empty;

        switch (_rating)
        {
            case (int)GameDefine.PVP_Resultrating.S:
                str = "S";
                break;
            case (int)GameDefine.PVP_Resultrating.A:
                str = "A";
                break;
            case (int)GameDefine.PVP_Resultrating.B:
                str = "B";
                break;
            case (int)GameDefine.PVP_Resultrating.C:
                str = "C";
                break;
            case (int)GameDefine.PVP_Resultrating.D:
                str = "D";
                break;
        }

        return str;
    }
}
