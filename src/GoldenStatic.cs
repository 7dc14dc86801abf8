/*
 * Decides whether the player may enter a golden mode, and starts the battle. With times left it
 * enters at once and records today as the entry date. With none left it asks the server for the
 * time, and the reply either reports a clock mismatch, resets the daily times and enters, or opens
 * the purchase board. The mode being processed is kept in the static curType, which
 * CheckGoldenTimes sets and the reply callbacks read, and a single static request allows only one
 * check in flight.
 */
using UnityEngine;
using DG.Tweening;
using System;
using BestHTTP;
using Boomlagoon.JSON;

public class GoldenStatic : MonoBehaviour{

    /// <summary>
    /// Mode under check. CheckGoldenTimes sets it and the asynchronous time callbacks read it
    /// later, so a new check overwrites it.
    /// </summary>
    private static EN_MODETYPE curType = EN_MODETYPE.NULL;
    private static HTTPRequest request;

    private static GoldenBuyBoard buyBoard;
    /// <summary>
    /// Written by the GoldenCanvas mode setter and read by AddFightNum.
    /// </summary>
    public static EN_MODETYPE m_curModeType;

    public static void EnterGoledn(EN_MODETYPE type){
        if (CheckGoldenTimes(type))
        {
            GoldenStatic.RequestNetTime(GetNetTime);
        }
        else
        {
            GoldenStatic.GotoBattle(type);
        }
    }

    /// <summary>
    /// Returns true when a server time check is needed, that is when no times are left. With times
    /// left it returns false, and the first entry on a new day saves the current time as the entry
    /// time. Example: 2 times left and a last entry yesterday saves the current time and returns
    /// false.
    /// </summary>
    public static bool CheckGoldenTimes(EN_MODETYPE type)
    {
        curType = type;
        if (SaveManager.Instance.LoadGoldenTimes(type) > 0 )
         {
             DateTime lastTime = SaveManager.Instance.LoadGoldenTimesEnterTime(curType);
             if (lastTime.Date < DateTime.Now.Date)
             {
                SaveManager.Instance.SaveGoldenTimesEnterTime(curType, DateTime.Now.ToString());
             }
            return false;
         }
         else
         {
            return true;
         }
    }

    public static void RequestNetTime(OnRequestFinishedDelegate call)
    {
        // While a request is pending, further calls do nothing and the callback passed in is
        // dropped, so repeated taps send one request. Connecting and the whole request each time
        // out after 3 seconds.
        if (request == null)
        {
            request = HttpUtility.Instance.GetTimeHttp();
            request.MethodType = HTTPMethods.Post;
            request.ConnectTimeout = TimeSpan.FromSeconds(3);
            request.Timeout = TimeSpan.FromSeconds(3);
            // 设置了请求回调。移除响应回调
            request.Callback = call;
            request.Send();
        }
    }

    public static void emptyRequest()
    {
        if (request != null)
        {
            // Clearing the callback before dropping the reference keeps a late reply from running.
            // With request null, the next RequestNetTime can send again.
            request.Callback = null;
            request = null;
        }
    }

    /// <summary>
    /// 接受服务器返回的表示时间信息的响应回调
    /// </summary>
    /// <param name="originalRequest"></param>
    /// <param name="response"></param>
    static void GetNetTime(HTTPRequest originalRequest, HTTPResponse response)
    {
        if (response != null)
        {
            DateTime serviceTime = HttpUtility.StrToDateTime(response.DataAsText);
            DateTime userTime = DateTime.Now;
            // If the device date differs from the server date, the server time is saved and a
            // dialog is shown, and the player does not enter. Matching dates with an entry date
            // before the server date mean a new day, so times are reset and the battle starts
            // without a purchase. Matching dates with today's entry already recorded open the
            // purchase board.
            if (userTime.Date != serviceTime.Date)
            {
                SaveManager.Instance.SaveGoldenTimesEnterTime(curType, serviceTime.ToString());
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "本地时间和服务器时间不同步\n\n请修改本地时间后重登游戏再试", false, 0);
            }
            else if (SaveManager.Instance.LoadGoldenTimesEnterTime(curType).Date < serviceTime.Date)
            {
                SaveManager.Instance.SaveGoldenTimesEnterTime(curType, serviceTime.ToString());
                SaveManager.Instance.ResetGoldenTimes();

                // 跳过购买过程
                GotoBattle(curType);
            }
            else if(userTime.Date == serviceTime.Date)
            {
                ShowGoldenBuyBoard();
            }
            request = null;
        }
        else
        {
            request = null;
            // A null response covers failed or timed-out requests. The network error popup is
            // shown and no battle starts.
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NetError, true);
        }
    }

    public static void GotoBattle(EN_MODETYPE type)
    {
        // The battle starts only when the mode's LockState is not -1; otherwise the call does
        // nothing.
        if (SaveManager.Instance.ModeGroup[(int)type].LockState != -1)
        {
            // 每日首次进入记录
            PopGiftManager.Internals.SetTotalFightNum(PopGiftManager.ModeToAct(type));

            AudioMusicManager.PlayEffectByID("UI_button");
            GlobalLevelData.Instance.SetModeType(type);
            GlobalLevelData.Instance.SetScrollLevelCount(0);
            Application.LoadLevel("loading");
        }
    }

    private static void ShowGoldenBuyBoard() 
    {
        // The board is created once from the prefab in Resources and kept in a static field.
        // Unity's overloaded null check also reports a destroyed board as null, so it is reloaded
        // in that case.
        if(buyBoard == null)
        {
            UnityEngine.Object obj = Resources.Load("common/GoldenBuyBoard");
            GameObject tmp = Instantiate(obj) as GameObject;
            buyBoard = tmp.GetComponent<GoldenBuyBoard>();
        }

        buyBoard.gameObject.SetActive(true);
        buyBoard.Refresh(curType);
    }

    /// <summary>
    /// 进入前的时间处理
    /// </summary>
    /// <param name="originalRequest"></param>
    /// <param name="response"></param>
    public static void GetNetTime_enter(HTTPRequest originalRequest, HTTPResponse response)
    {
        // Runs the same date checks as GetNetTime, but never enters a battle or opens the board.
        // It only notifies listeners: TIME_CONFLICT on a mismatch, or PLAYERDATACHANGE after a
        // daily reset.
        if (response != null)
        {
            DateTime serviceTime = HttpUtility.StrToDateTime(response.DataAsText);
            DateTime userTime = DateTime.Now;
            if (userTime.Date != serviceTime.Date)
            {
                SaveManager.Instance.SaveGoldenTimesEnterTime(curType, serviceTime.ToString());
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "本地时间和服务器时间不同步\n\n请修改本地时间后重登游戏再试", false, 0);
                vp_GlobalEvent.Send(EventName.TIME_CONFLICT);
            }
            else if (SaveManager.Instance.LoadGoldenTimesEnterTime(curType).Date < serviceTime.Date)
            {
                SaveManager.Instance.SaveGoldenTimesEnterTime(curType, serviceTime.ToString());
                SaveManager.Instance.ResetGoldenTimes();
                vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
            }
        }
        request = null;
    }

    public static void AddFightNum()
    {
        // Records one purchase for the mode selected in GoldenCanvas, stores 1 as its times, and
        // sends PLAYERDATACHANGE so the canvas redraws its counts.
        int buyCount = SaveManager.Instance.LoadGoldenTimesBuyCount(m_curModeType);
        SaveManager.Instance.SaveGoldenTimesBuyCount(m_curModeType, buyCount + 1);
        SaveManager.Instance.SaveGoldenTimes(m_curModeType, 1);

        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }

    public static bool IsActiveOpen()
    {
        // True when the activity system is on and either golden mode's activity state is 1. Unlike
        // GoldenCanvas.IsOpen, state 3 does not count here.
        if (PopGiftManager.Internals.ActiveControls.m_IsActiveControl)
        {
            int state0 = (int)PopGiftManager.Internals.ActiveControls.
                                            GetActiveInfo(PopGiftManager.ModeToAct(EN_MODETYPE.E_Golden1)).m_state;
            if (state0 == 1) // 1是进行中且开始result不为空（摘要）; 3领奖界面开启中
            {
                return true;
            }

            int state1 = (int)PopGiftManager.Internals.ActiveControls.
                                            GetActiveInfo(PopGiftManager.ModeToAct(EN_MODETYPE.E_Golden2)).m_state;

            if (state1 == 1) // 1是进行中且开始result不为空（摘要）; 3领奖界面开启中
            {
                return true;
            }
        }
        return false;
    }
}
