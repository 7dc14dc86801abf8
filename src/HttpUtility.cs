/*
 * Sends protobuf requests to the game or PVP server over HTTP POST and hands each reply back as a
 * command number plus payload bytes. HttpRequest picks the address, frames and optionally encrypts
 * the message. Its response callback undoes both steps before calling the caller's callback.
 * HttpRequestTime does the same for the time server, using plain text. Both share a
 * reference-counted loading board, so overlapping requests show one board until the last reply.
 */
using System;
using BestHTTP;
using Ionic.Zlib;
using Network;
using UnityEngine;

/// <summary>
/// 与游戏服 / PVP 服 / 时间服的 HTTP 通信。
/// 协议请求：POST，消息体 = 4 字节命令号（大端）+ protobuf 消息；应答体 = 4 字节应答命令号 + protobuf 应答。
/// 请求失败（连不上、超时、非 2xx）时回调一次，内容为 null，由回调走自己的错误分支。
/// </summary>
public class HttpUtility
{
    // 服务器类型（HttpRequest 的第一个参数）：活动排行单服
    public enum ENM_SERVER_TYPE
    {
        ENM_Single_Server = 2,
    }

    // 游戏服协议入口
    private const string PHP_PATH = "/index.php";
    private const int TIMEOUT_SECONDS = 10;

    private static HttpUtility m_instance;
    public static HttpUtility Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new HttpUtility();
            }
            return m_instance;
        }
    }

    private GameObject m_loadingGo = null;
    private int m_loadNum = 0;
    private Encryption m_encry = new Encryption();

    /// <summary>
    /// 发送一条协议请求。
    /// </summary>
    /// <param name="service">服务类型：SERVERTYPE.PVP(6) 发往 PVP 服，其余发往游戏服</param>
    /// <param name="isEncrypt">消息体与应答是否经 Encryption 加密</param>
    /// <param name="showLoading">等待应答时是否显示 Loading</param>
    public void HttpRequest(object service, bool isEncrypt, bool showLoading, uint cmd, object message, Action<uint, byte[]> callback)
    {
        // The conditional operator binds looser than +, so PHP_PATH is appended only to the game
        // server address; the PVP address is used as is.
        string url = Convert.ToInt32(service) == SERVERTYPE.PVP ? ServerAdress.PVPAddress : ServerAdress.AllAddress + PHP_PATH;
        if (isEncrypt)
        {
            // The query flag marks the body as encrypted; the same isEncrypt value decides whether
            // the reply is decrypted.
            url += "?encrypt=1";
        }

        byte[] data = PackCodec.Frame(cmd, PackCodec.Serialize(message));

        if (showLoading)
        {
            ShowLoading();
        }
        HTTPRequest request = new HTTPRequest(new Uri(url));
        request.MethodType = HTTPMethods.Post;
        // Ten seconds each for connecting and for the whole request.
        request.Timeout = TimeSpan.FromSeconds(TIMEOUT_SECONDS);
        request.ConnectTimeout = TimeSpan.FromSeconds(TIMEOUT_SECONDS);
        request.RawData = isEncrypt ? m_encry.Encrypt(data) : data;
        request.Callback = (req, response) =>
        {
            if (showLoading)
            {
                // Removed before the callback runs, so a callback that sends another request with
                // loading starts from a correct count.
                RemoveLoading();
            }
            byte[] content = null;
            // Falls back to the request's own command when there is no usable reply, and content
            // stays null.
            uint resCmd = cmd;
            if (response != null && response.IsSuccess && response.Data != null)
            {
                byte[] reply = isEncrypt ? m_encry.Decrypt(response.Data) : response.Data;
                // Replies shorter than the 4-byte command header are treated like a failure.
                if (reply.Length >= 4)
                {
                    content = PackCodec.Unframe(reply, out resCmd);
                }
            }
            else
            {
                NetWorkUtil.Log("request " + cmd + " failed");
            }
            callback(resCmd, content);
        };
        request.Send();
    }

    /// <summary>
    /// 向时间服请求服务器时间，回调参数为时间戳字符串（秒），失败时为 null。
    /// </summary>
    public void HttpRequestTime(int service, bool isEncrypt, bool showLoading, Action<object> callback)
    {
        if (showLoading)
        {
            ShowLoading();
        }
        HTTPRequest request = GetTimeHttp();
        request.MethodType = HTTPMethods.Post;
        request.Timeout = TimeSpan.FromSeconds(TIMEOUT_SECONDS);
        request.ConnectTimeout = TimeSpan.FromSeconds(TIMEOUT_SECONDS);
        request.Callback = (req, response) =>
        {
            if (showLoading)
            {
                RemoveLoading();
            }
            if (response != null && response.IsSuccess && !string.IsNullOrEmpty(response.DataAsText))
            {
                callback(response.DataAsText);
            }
            else
            {
                // Failure and an empty body both give null, so callers test only for null.
                callback(null);
            }
        };
        request.Send();
    }

    // 时间服请求（调用方设置回调后发送）
    public HTTPRequest GetTimeHttp()
    {
        return new HTTPRequest(new Uri(ServerAdress.TimeServerAddress));
    }

    public void ShowLoading()
    {
        if (m_loadNum == 0)
        {
            // Only the first of overlapping requests creates the board; later ones just add to the
            // count.
            m_loadingGo = GameObject.Instantiate(Resources.Load("common/LoadingBoard")) as GameObject;
        }
        m_loadNum++;
    }

    public void RemoveLoading()
    {
        m_loadNum--;
        // Clamped at zero so an extra RemoveLoading cannot push the count negative; e.g. two
        // requests showing loading keep the board up until the second reply.
        if (m_loadNum <= 0)
        {
            if (m_loadingGo != null)
            {
                GameObject.DestroyImmediate(m_loadingGo);
            }
            m_loadNum = 0;
        }
    }

    /// <summary>
    /// 时间戳字符串（1970-01-01 UTC 起的秒数）转本地时间。
    /// </summary>
    public static DateTime StrToDateTime(string timeStamp)
    {
        // Surrounding whitespace is trimmed and non-numeric text throws; "60" gives one minute
        // past the Unix epoch, in local time.
        return DateTimeOffset.FromUnixTimeSeconds(long.Parse(timeStamp.Trim())).LocalDateTime;
    }

    // 服务器下发的 Base64 字符串
    public byte[] Decode(string str)
    {
        return Convert.FromBase64String(str);
    }

    public byte[] UncompressBuffer(byte[] data)
    {
        return ZlibStream.UncompressBuffer(data);
    }
}
