/*
 * Opens the sign-in screen on demand and sends a form-encoded POST whose zlib-compressed JSON
 * reply drives UDActMgr. The screen is instantiated from Resources the first time and only
 * reactivated afterwards. Opening it sets GlobalData.m_isAttenderShow. Start runs
 * createAttendance, which checks stored date keys and network reachability, then returns early
 * when the interface is level-locked or a VIP popup is showing.
 */
using System;
using BestHTTP;
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJSON;
using Ionic.Zlib;
using UnityEngine;

public class AttendanceManager : MonoBehaviour
{
    private GameObject m_attendanceSystem;

	void Start ()
	{
	    createAttendance();
	}

    //外部调用，用于执行http信息
    public void RequestHttp()
    {
        HTTPRequest request = HttpUtility.Instance.GetTimeHttp();
        request.MethodType = HTTPMethods.Post;
        // Allows 3 seconds to connect but only 1 second for the whole request.
        request.ConnectTimeout = TimeSpan.FromSeconds(3);
        request.Timeout = TimeSpan.FromSeconds(1);
        request.Callback = OnRequestFinish;
        request.AddField("appid", "1");
        request.AddField("os", FunctionSwitch.PLATFORM);
        request.AddField("gameversion", FunctionSwitch.VERSION);
        request.AddField("chan_merchant", FunctionSwitch.CHANNEL);
        request.Send();
    }
    //根据http拿回来的信息响应动作
    private void OnRequestFinish(HTTPRequest originalRequest, HTTPResponse response)
    {
        // The response is null when the request fails or times out; that case is ignored.
        if (response != null && response.IsSuccess)
        {
            JSONNode result = null;
            try
            {
                // The body is decompressed before parsing. The four UDActMgr calls run in this
                // order, and any exception is swallowed, which skips the steps that follow it.
                result = JSONNode.Parse(ZlibStream.UncompressString(response.Data));
                UDActMgr.Instance.RequestAct(result);
                UDActMgr.Instance.OpenAct();
                UDActMgr.Instance.InitTaskState();
                UDActMgr.Instance.RefreshTaskState();
            }
            catch
            {
            }
        }
    }

    void createAttendance()
    {
        // Both conditions must hold: not yet shown today by the stored date keys, and the network
        // reachable.
        if (isFirstLoginToday() && Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (LevelLockManager.Instance().GetInterfaceIsLock(LevelLockManager.btnId_index11))
            {
                return;
            }
            if (PopUiManager.GetInstance().IsShowVIP())
            {
                return;
            }
        }
    }

    //外部调用，用于打开签到界面
    public void OpenAttendance()
    {
        //获取福利界面实例
        DataReportManager.instance.RecordFightButton("主界面签到奖励");
        // A destroyed object also tests false here, so a screen destroyed elsewhere is recreated
        // rather than reactivated.
        if (!m_attendanceSystem)
        {
            m_attendanceSystem = Instantiate(Resources.Load("items/attendace/attendanceSystem"), Vector3.zero,
                Quaternion.identity) as GameObject;
            m_attendanceSystem.name = "attendanceSystem";
        }else{
            m_attendanceSystem.SetActive(true);
        }
        //公告栏不能弹出
        GlobalData.m_isAttenderShow = true;
    }

     //判断玩家连续登录
    private bool LocalCheckNewDay()
    {
        DateTime Days;
        Days = new DateTime();
        // A missing key reads as an empty string. In that case today is stored and the method
        // returns true.
        string LastOnlineDay = PlayerPrefs.GetString("OnlineDay");
        if (string.IsNullOrEmpty(LastOnlineDay))
        {
            PlayerPrefs.SetString("OnlineDay", DateTime.Now.ToString(("yyyy-MM-dd")));
            return true;
        }
        // Parses the stored "yyyy-MM-dd" string with the current culture.
        Days = Convert.ToDateTime(LastOnlineDay);
        // Only calendar days are compared, so any other day, earlier or later, counts as new and
        // overwrites the stored date.
        if (DateTime.Now.Date != Days.Date)
        {
            PlayerPrefs.SetString("OnlineDay", DateTime.Now.ToString(("yyyy-MM-dd")));
            return true;
        }
        return false;
    }

    private bool isFirstLoginToday()
    {
        //签到成功那天，不显示
        if (GlobalData.m_isAttenderShow)
        {
            return false;
        }

        //以下判断，判断年月日是否有变化
        if (GetAttendanceYear() != GetLastAttendanceYear())
        {
            return true;
        }

        if (GetAttendanceMonth() != GetLastAttendanceMonth())
        {
            return true;
        }

        if (GetAttendanceDay() != GetLastAttendanceDay())
        {
            return true;
        }
        return false;
    }

    /////////////////////////////////////////////////////////////////////////////////////////
    //-----------------------------      时间判断       -----------------------------
    /////////////////////////////////////////////////////////////////////////////////////////
    //获取本次登录年、月、日
    private int GetAttendanceYear()
    {
        return DateTime.Now.Year;
    }

    private int GetAttendanceMonth()
    {
        return DateTime.Now.Month;
    }

    private int GetAttendanceDay()
    {
        return DateTime.Now.Day;
    }

    //获取上一次登录年、月、日
    private int GetLastAttendanceYear()
    {
        return PlayerPrefs.GetInt("lastYear");
    }

    private int GetLastAttendanceMonth()
    {
        return PlayerPrefs.GetInt("lastMonth");
    }

    private int GetLastAttendanceDay()
    {
        return PlayerPrefs.GetInt("lastDay");
    }
    /////////////////////////////////////////////////////////////////////////////////////////
}
