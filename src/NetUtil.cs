/*
 * Wraps the game's HTTP calls to the GamePHP service in a lazily created singleton. Most public
 * methods store the caller's callback in a field, send a protobuf request through HttpUtility, and
 * let a private handler deserialize the reply with PackCodec and invoke the stored callback. The
 * callbacks are single fields, so a second call of the same kind made before the reply arrives
 * replaces the first caller's callback. GetPlayerState retries on one status code, and
 * GetActivityState hands the raw reply straight to its caller.
 */
using System;
using ProtoBuf;
using Network;

public class NetUtil
{
    private static NetUtil m_instance;
    /// <summary>
    /// Double-checked locking: the instance is created on first access, and only one instance is
    /// made even if threads race.
    /// </summary>
    public static NetUtil Instance
    {
        get
        {
            if (m_instance == null)
            {
                lock (lockHelper)
                {
                    if (m_instance == null)
                        m_instance = new NetUtil();
                }
            }
            return m_instance;
        }
    }
    private static readonly object lockHelper = new object();

    DataReportManager.EN_ITEMSOURCE itemSource;
    System.Action CallBack;
    System.Action<uint, byte[]> CallBackTwo;
    /// <summary>
    /// Counts consecutive GetPlayerState attempts, retries included, and is reset to 0 whenever a
    /// result is delivered.
    /// </summary>
    int tryAgainCount;

    public void UploadStatistics(System.Action call)
    {
        CallBack = call;

        uint cmd = (uint)CSProto.CMD_COMMIT_STATISTICS;
        pvp.CommitStatisticsReq message = PVP_PublicMethod.CommitStatistics();

        HttpUtility.Instance.HttpRequest(UnityNetwork.ServiceType.GamePHP, false, true, cmd, message, OnUploadStatistics);
    }
    private void OnUploadStatistics(uint cmd, byte[] content)
    {
        var msg = PackCodec.Deserialize<pvp.CommitStatisticsRes>(content);
        // Both branches invoke the callback, so the caller continues whether or not the reply
        // could be parsed.
        if (msg != null)
        {
            CallBack();
        }
        else
        {
            CallBack();
        }
    }







    public void UploadRMBPay(System.Action call, DataReportManager.EN_ITEMSOURCE source)
    {
        CallBack = call;
        itemSource = source;

        uint cmd = (uint)CSProto.CMD_RMB_SYNPACKGE;
        // A null result means no order is waiting, so the callback runs at once without a request.
        var message = SaveManager.Instance.GetUnUploadOrder();
        if (message != null)
        {
            HttpUtility.Instance.HttpRequest(UnityNetwork.ServiceType.GamePHP, false, true, cmd, message, OnUploadRMBPay);
        }
        else
        {
            CallBack();
        }
    }
    private void OnUploadRMBPay(uint cmd, byte[] content)
    {
        var msg = PackCodec.Deserialize<pvp.RMBSynPackgeRes>(content);
        if (msg != null)
        {
            // Status 0 grants the item for the returned package id. Any other status only discards
            // the local order. Both paths then continue through the callback.
            if (msg.status == 0)
            {
                BuyManager.KindsInfo item = BuyManager.GetInstance().GetKindsById((BuyManager.EN_KindType)(int)msg.packge_info.packge_ID);
                BuyManager.GetInstance().AddItem(item, itemSource);
                SaveManager.Instance.DeleteLocalOrder();
                CallBack();
            }
            else
            {
                SaveManager.Instance.DeleteLocalOrder();
                CallBack();
            }
        }
        else
        {
            // When the reply cannot be parsed, the local order is kept and only a dialog is shown;
            // CallBack is not invoked on this path.
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "上次订单异常\n\n请联网拉取信息");
        }
    }
    public void GetPlayerState(System.Action<uint, byte[]> call)
    {
        // Also incremented by the timer-driven retries, because they call this method again.
        tryAgainCount++;
        CallBackTwo = call;
        uint cmd = (uint)CSProto.CMD_GET_PLAYERSTATE;
        var message = new pvp.GetPlayerStateReq();
        message.uid = SaveManager.Instance.GetUID();
        message.attack = PVP_PublicMethod.GetWeaponPower();
        message.defend = PVP_PublicMethod.GetDefensePower();
        HttpUtility.Instance.HttpRequest(UnityNetwork.ServiceType.GamePHP, false, true, cmd, message, OnGetPlayerInfo);
    }
    private void OnGetPlayerInfo(uint cmd, byte[] content)
    {
        var msg = PackCodec.Deserialize<pvp.GetPlayerStateRes>(content);
        // Status 6 schedules a retry through TimerUtil.In(1, ...) behind a loading overlay. Trace:
        // attempts with a count of 1 to 5 retry, and the sixth attempt (count 6) delivers its
        // reply, so there are at most six requests.
        if (msg != null && msg.status == 6)
        {
            if (tryAgainCount <= 5)
            {
                HttpUtility.Instance.ShowLoading();
                TimerUtil.In(1, () =>
                {
                    HttpUtility.Instance.RemoveLoading();
                    // Passes the stored callback back in, so the original caller receives the
                    // eventual result.
                    GetPlayerState(CallBackTwo);
                });
            }
            else
            {
                tryAgainCount = 0;
                CallBackTwo(cmd, content);
            }
        }
        else
        {
            tryAgainCount = 0;
            CallBackTwo(cmd, content);
        }


    }

    /// <summary>
    /// 获取活动状态接口
    /// </summary>
    /// <param name="_type">活动类型0-理财1-充值返利</param>
    /// <param name="_serviceType">请求发往的服务（UnityNetwork.ServiceType 的值）</param>
    public void GetActivityState(System.Action<uint, byte[]> call, int _type, int _serviceType,bool _showLoading)
    {
        uint cmd = (uint)CSProto.CMD_COMMON_GET_ACTIVE_INFO;
        var message = new pvp.GetActiveInfoReq();
        message.active_type = _type;
        // The caller's callback goes directly to HttpUtility, so this call never touches the
        // shared callback fields. The caller must deserialize the bytes itself and decides whether
        // a loading overlay appears.
        HttpUtility.Instance.HttpRequest((UnityNetwork.ServiceType)_serviceType, false, _showLoading, cmd, message, call);
    }
}
