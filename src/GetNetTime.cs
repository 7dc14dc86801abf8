/*
 * Fetches the server time over HTTP as a plain seconds count and stores it in NetTimeManager,
 * answering three bus events with different result events. GETNETTIME runs a guarded request with
 * an optional loading board and an 8 second timeout path, ENERGYNETTIME runs an unguarded request
 * that reports on RETURNENERGYTIME, and GET_ENERGY_TIME passes a caller object through to
 * CAN_GET_ENERGY. The handlers are registered only while the component is enabled.
 */
using UnityEngine;
using System.Collections;

public class GetNetTime : MonoBehaviour {

    /// <summary>
    /// Falls back to a fixed host when ServerAdress.GameServer is null, then appends the port part
    /// and a trailing slash.
    /// </summary>
    private string m_url = (ServerAdress.GameServer ?? "http://time.example") + ServerAdress.Port("8091") + "/";
    /// <summary>
    /// Blocks overlapping GetNewTime calls; cleared either when the request finishes or by
    /// closeLoading, and a response that arrives after closeLoading has cleared it is reported as a
    /// failure.
    /// </summary>
    private bool m_isRequesting = false;
    private bool m_isShowLoading;
    private GameObject loading;
	void OnEnable()
    {
        vp_GlobalEvent<bool>.Register(EventName.GETNETTIME, GetNewTime);
        vp_GlobalEvent<bool>.Register(EventName.ENERGYNETTIME, GetEnergyTime);
        vp_GlobalEvent<bool, object>.Register(EventName.GET_ENERGY_TIME, OnRequestNetTime);
    }

    void OnDisable()
    {
        vp_GlobalEvent<bool>.Unregister(EventName.GETNETTIME, GetNewTime);
        vp_GlobalEvent<bool>.Unregister(EventName.ENERGYNETTIME, GetEnergyTime);
        vp_GlobalEvent<bool, object>.Unregister(EventName.GET_ENERGY_TIME, OnRequestNetTime);
    }

    void GetNewTime(bool isShowLoading = true)
    {
        if (!m_isRequesting)
        {
            m_isShowLoading = isShowLoading;
            StartCoroutine(IGetData());
        }
    }
    void GetEnergyTime(bool arg1 = false)
    {
        m_isShowLoading = arg1;
        StartCoroutine(IGetTimeData());
    }
    IEnumerator IGetData()
    {
        m_isRequesting = true;
        // Schedules closeLoading after 8 seconds as the timeout path for this request.
        TimerUtil.In(8, closeLoading);
        if (m_isShowLoading)
        {
            loading = Instantiate(Resources.Load("common/LoadingBoard")) as GameObject;
        }
        WWW www = new WWW(m_url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            vp_GlobalEvent<bool>.Send(EventName.GETNETTIMERESULT, false);
        }
        else
        {
            string content = www.text;
            if (content.CompareTo(string.Empty) != 0 && m_isRequesting)
            {
                // The body is a seconds count added to the fixed epoch built on the next line;
                // e.g. "3600" gives that epoch plus one hour.
                int seconds = int.Parse(content);
                System.DateTime dataTime = new System.DateTime(1970, 1, 1, 8, 0, 0);
                dataTime = dataTime.AddSeconds(seconds);
                NetTimeManager.Instance.m_netTime = dataTime;
                vp_GlobalEvent<bool>.Send(EventName.GETNETTIMERESULT, true); //获得网络时间成功
            }
            else
            {
                vp_GlobalEvent<bool>.Send(EventName.GETNETTIMERESULT, false);
            }
        }
        TimerUtil.CancelAll("closeLoading");
        m_isRequesting = false;
        if (m_isShowLoading)
        {
            DestroyImmediate(loading);
        }
    }

    /// <summary>
    /// Same fetch and parse as IGetData, without the guard, loading board or timeout; results go to
    /// RETURNENERGYTIME.
    /// </summary>
    IEnumerator IGetTimeData()
    {
        WWW www = new WWW(m_url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            vp_GlobalEvent<bool>.Send(EventName.RETURNENERGYTIME, false); //获得网络时间失败
        }
        else
        {
            string content = www.text;
            if (content.CompareTo(string.Empty) != 0)
            {
                int seconds = int.Parse(content);
                System.DateTime dataTime = new System.DateTime(1970, 1, 1, 8, 0, 0);
                dataTime = dataTime.AddSeconds(seconds);
                NetTimeManager.Instance.m_netTime = dataTime;
                vp_GlobalEvent<bool>.Send(EventName.RETURNENERGYTIME, true); //获得网络时间成功
            }
            else
            {
                vp_GlobalEvent<bool>.Send(EventName.RETURNENERGYTIME, false);
            }
        }
    }

    /// <summary>
    /// Timeout path: reports failure, clears the guard so a new GetNewTime can start, and removes
    /// the board if one was requested.
    /// </summary>
    public void closeLoading()
    {
        vp_GlobalEvent<bool>.Send(EventName.GETNETTIMERESULT, false);
        m_isRequesting = false;
        if (m_isShowLoading)
        {
            DestroyImmediate(loading);
        }
    }

    void OnRequestNetTime(bool arg1, object obj)
    {
        StartCoroutine(IGetEnergyTimeData(arg1, obj));
    }

    /// <summary>
    /// On failure CAN_GET_ENERGY carries the local DateTime.Now rather than server time, so
    /// receivers need the bool to tell the cases apart; obj is passed back unchanged to match the
    /// reply with its request.
    /// </summary>
    IEnumerator IGetEnergyTimeData(bool showLoading, object obj)
    {
        if (showLoading)
        {
            loading = Instantiate(Resources.Load("common/LoadingBoard")) as GameObject;
        }
        WWW www = new WWW(m_url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            vp_GlobalEvent<bool, System.DateTime, object>.Send(EventName.CAN_GET_ENERGY, false, System.DateTime.Now, obj);
        }
        else
        {
            string content = www.text;
            if (content.CompareTo(string.Empty) != 0)
            {
                int seconds = int.Parse(content);
                System.DateTime dataTime = new System.DateTime(1970, 1, 1, 8, 0, 0);
                dataTime = dataTime.AddSeconds(seconds);
                NetTimeManager.Instance.m_netTime = dataTime;
                vp_GlobalEvent<bool, System.DateTime, object>.Send(EventName.CAN_GET_ENERGY, true, dataTime, obj);
            }
            else
            {
                vp_GlobalEvent<bool, System.DateTime, object>.Send(EventName.CAN_GET_ENERGY, false, System.DateTime.Now, obj);
            }
        }
        if(showLoading)
        {
            DestroyImmediate(loading);
        }
    }
}
