/*
 * Tracks whether endless mode is unlocked and whether the march ranking is running, and uploads
 * endless scores to the ranking service. GetMarchInfo sets the unlock flag at once. It sets the
 * running flag only when PVP_RankManager's reply arrives, so reads right after the call see the
 * old value. Score upload posts an encrypted form with a five-second timeout and only logs
 * failures.
 */
using System;
using System.Text;
using UnityEngine;
using BestHTTP;
using SimpleJSON;

/// <summary>
/// 无尽行军排行：进游戏时查一次行军是否进行中，无尽模式的最好成绩在解锁且进行中时自动上传。
/// 与排行服务（ServerAdress.EndlessMarchAddress）的通信格式同 PVP_RankManager：加密的 k=v 表单。
/// </summary>
public class MarchManager
{
    public const string Upload_URL = "fps_march_upload";

    private static readonly object lockHelper = new object();
    private static MarchManager m_instance;

    public static MarchManager Instance
    {
        get
        {
            // Double-checked locking: the lock is taken only while the instance is missing, and
            // the second check stops two threads from both creating one.
            if (m_instance == null)
            {
                lock (lockHelper)
                {
                    if (m_instance == null)
                    {
                        m_instance = new MarchManager();
                    }
                }
            }
            return m_instance;
        }
    }

    /// <summary>本次启动还没查过行军信息</summary>
    public bool m_notFirstConnect = true;
    /// <summary>无尽模式已解锁（冒险第 20 关）</summary>
    public bool m_isMarchunlock = false;
    /// <summary>行军排行进行中（排行服务应答成功）</summary>
    public bool m_isMarchProcess = false;

    private Encryption encry = new Encryption();

    public void GetMarchInfo()
    {
        // Mode group 1, level 20 decides the unlock.
        m_isMarchunlock = SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock(20);
        PVP_RankManager.Instance.CallRanks(OnMarchInfo, false);
    }

    private void OnMarchInfo(JSONNode node)
    {
        m_isMarchProcess = PVP_RankManager.Instance.IsHttpSucess(node);
    }

    /// <summary>
    /// 上传无尽模式最好成绩：起始关、波数、用时（秒）、分数。应答不影响本地数据。
    /// </summary>
    public void AutoCommitScore(int startLevel, int wave, int useTime, int bestScore)
    {
        // Values go into the form as they are, in this fixed key order.
        string content = string.Format("uid={0}&name={1}&start_level={2}&wave={3}&use_time={4}&score={5}&appid=2&os={6}&gameversion={7}",
            SaveManager.Instance.GetUID(), SaveManager.Instance.GetPlayerNetName(), startLevel, wave, useTime, bestScore,
            FunctionSwitch.PLATFORM, FunctionSwitch.VERSION);
        HTTPRequest request = new HTTPRequest(new Uri(ServerAdress.EndlessMarchAddress + Upload_URL));
        request.MethodType = HTTPMethods.Post;
        request.Callback = OnCommitScore;
        request.Timeout = TimeSpan.FromSeconds(5);
        request.ConnectTimeout = TimeSpan.FromSeconds(5);
        request.RawData = encry.Encrypt(Encoding.UTF8.GetBytes(content));
        request.Send();
    }

    private void OnCommitScore(HTTPRequest originalRequest, HTTPResponse response)
    {
        // A null response means no reply was received at all.
        if (response == null || !response.IsSuccess)
        {
            Debug.Log("march score upload failed");
        }
    }
}
