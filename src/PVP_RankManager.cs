/*
 * Fetches the leaderboard over HTTP with BestHTTP. CallRanks goes through Call, which appends
 * identity and platform fields. HttpRequest builds a key=value body joined by ampersands, records
 * it as the last request, optionally shows a loading board, then encrypts and posts it.
 * HttpResponse drops the final byte, decrypts the rest, inflates it with zlib if flagged, parses
 * the JSON and passes it, or null on any failure, to the caller's action. ReHttpRequest resends
 * the recorded request, and overlapping requests share one loading board through a counter.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System;
using Ionic.Zip;
using SimpleJSON;
using System.Collections.Generic;
using BestHTTP;

public class PVP_RankManager
{
    /// <summary>
    /// /取得排行榜道具
    ///<seealso cref="PVP_RankManager"/> 
    /// </summary>
    public const string Ranks_URL = "fps_rank_list";


    private static PVP_RankManager m_instance;
    private static readonly object lockHelper = new object();
    private GameObject m_loadingGo = null;
    /// <summary>
    /// Counts the loads currently waiting for a response that share m_loadingGo.
    /// </summary>
    private int m_loadNUm = 0;
    public List<RankData> m_ranksData;

    public bool m_notFirstConnect = true;
    private Encryption encry = new Encryption();
    private STR_LastRequest m_lastRequest = new STR_LastRequest();

    private int[] zjy = new int[] { 14, 3, 8, 20 };

    public bool m_canUpload = true;
    public string m_marchRule = string.Empty;
    public string m_id_ranking = string.Empty;

    class STR_LastRequest
    {
        public string LastURL = string.Empty;
        public string LastContent = string.Empty;
        public Action<JSONNode> LastAction;

        public bool IsZlib;
        public int outtime;
        public bool IsNeedLoad;
    }

    public static PVP_RankManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                lock (lockHelper)
                    if (m_instance == null)
                    {
                        m_instance = new PVP_RankManager();
                    }
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Only the first concurrent load creates the board; later ones just raise the count.
    /// </summary>
    private void ShowLoading()
    {
        if (m_loadNUm == 0)
        {
            m_loadingGo = GameObject.Instantiate(Resources.Load("common/LoadingBoard")) as GameObject;
        }
        m_loadNUm++;
    }

    /// <summary>
    /// The board is destroyed once the count reaches zero, and the count is clamped so extra calls
    /// leave it at 0.
    /// </summary>
    private void RemoveLoading()
    {
        m_loadNUm--;
        if (m_loadNUm <= 0)
        {
            GameObject.DestroyImmediate(m_loadingGo);
            m_loadNUm = 0;
        }
    }

    /// <summary>
    /// Uses a two-second timeout and marks the response as zlib-compressed.
    /// </summary>
    public void CallRanks(Action<JSONNode> action, bool isNeedLoad)
    {
        Call(Ranks_URL, 2, action, true, isNeedLoad);
    }

    /// <summary>
    /// Caller parameters come first and the fixed identity fields after them. int.Parse throws if
    /// CHANNEL is not an integer string.
    /// </summary>
    private void Call(string methodUrl, int outtime, Action<JSONNode> action, bool isZlib, bool isNeedLoad, params KeyValuePair<string, object>[] parameters)
    {
        List<KeyValuePair<string, object>> list_param = new List<KeyValuePair<string, object>>(parameters);
        list_param.Add(new KeyValuePair<string, object>("uid", SaveManager.Instance.GetUID()));
        list_param.Add(new KeyValuePair<string, object>("name", SaveManager.Instance.GetPlayerNetName()));
        list_param.Add(new KeyValuePair<string, object>("appid", 2));
        list_param.Add(new KeyValuePair<string, object>("os", FunctionSwitch.PLATFORM));
        list_param.Add(new KeyValuePair<string, object>("gameversion", FunctionSwitch.VERSION));
        list_param.Add(new KeyValuePair<string, object>("chan_merchant", int.Parse(FunctionSwitch.CHANNEL)));

        HttpRequest(methodUrl, outtime, action, isZlib, isNeedLoad, list_param);
    }
    /// <summary>
    /// Returns true only when a status field exists and equals 0. A null node gives false.
    /// </summary>
    public bool IsHttpSucess(JSONNode node)
    {
        if (node != null && node["status"] != null && node["status"].AsInt == 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Example body: uid=7&amp;name=abc&amp;appid=2&amp;... Each value is its ToString text.
    /// </summary>
    private void HttpRequest(string methorUrl, int outtime, Action<JSONNode> action, bool isZlib, bool isNeedLoad, List<KeyValuePair<string, object>> listParameters)
    {
        string content = string.Empty;
        int index = 0;
        foreach (KeyValuePair<string, object> item in listParameters)
        {
            string value = item.Value.ToString();
            if (value != null)
            {
                content += string.Format("{0}={1}", item.Key.ToString(), value);
                if (index != listParameters.Count - 1)
                {
                    content += "&";
                }
            }
            index++;
        }

        // The request is recorded before it is sent, so ReHttpRequest can replay exactly this URL,
        // body, action and flags.
        m_lastRequest.LastURL = methorUrl;
        m_lastRequest.LastContent = content;
        m_lastRequest.LastAction = action;
        m_lastRequest.IsZlib = isZlib;
        m_lastRequest.outtime = outtime;
        m_lastRequest.IsNeedLoad = isNeedLoad;
        if (isNeedLoad)
        {
            ShowLoading();
        }
        HTTPRequest request = new HTTPRequest(GetFullUrl(ServerAdress.EndlessMarchAddress, methorUrl));

        request.MethodType = HTTPMethods.Post;
        request.Callback = HttpResponse;
        request.Action = action;
        request.IsZlib = isZlib;
        request.Timeout = TimeSpan.FromSeconds(outtime);
        request.ConnectTimeout = TimeSpan.FromSeconds(outtime);
        // The body is UTF-8 encoded and then encrypted with the same Encryption instance that
        // decrypts replies.
        request.RawData = encry.Encrypt(Encoding.UTF8.GetBytes(content));
        request.Send();
    }
    //网络失败重救
    public void ReHttpRequest()
    {
        // Returns without sending if no request has been made yet. Otherwise it replays the stored
        // request, showing the loading board again if that request needed one.
        if (string.IsNullOrEmpty(m_lastRequest.LastURL))
        {
            return;
        }
        if (m_lastRequest.IsNeedLoad)
        {
            ShowLoading();
        }

        HTTPRequest request = new HTTPRequest(GetFullUrl(ServerAdress.EndlessMarchAddress, m_lastRequest.LastURL));

        request.MethodType = HTTPMethods.Post;
        request.Callback = HttpResponse;
        request.Action = m_lastRequest.LastAction;
        request.IsZlib = m_lastRequest.IsZlib;
        request.ConnectTimeout = TimeSpan.FromSeconds(m_lastRequest.outtime);
        request.Timeout = TimeSpan.FromSeconds(m_lastRequest.outtime);
        request.RawData = encry.Encrypt(Encoding.UTF8.GetBytes(m_lastRequest.LastContent));
        request.Send();
    }

    /// <summary>
    /// Any exception, including one thrown by the action itself, lands in catch, which calls the
    /// action again with null. The loading count is decremented for every response, whatever the
    /// outcome.
    /// </summary>
    private void HttpResponse(HTTPRequest originalRequest, HTTPResponse response)
    {
        JSONNode jsonResult = null;

        try
        {
            if (originalRequest.IsZlib)
            {
                // Copies every byte except the last. Empty data gives a length of -1, which throws
                // and takes the null path.
                byte[] datain = new byte[response.Data.Length - 1];
                for (int i = 0; i < response.Data.Length - 1; i++)
                {
                    datain[i] = response.Data[i];
                }
                byte[] tempArray = encry.Decrypt(datain);

                byte[] jsonData = Ionic.Zlib.ZlibStream.UncompressBuffer(tempArray);

                string jsonText = Encoding.UTF8.GetString(jsonData);
                jsonResult = JSONNode.Parse(jsonText);
            }
            else
            {
                byte[] datain = new byte[response.Data.Length - 1];
                for (int i = 0; i < response.Data.Length - 1; i++)
                {
                    datain[i] = response.Data[i];
                }
                byte[] tempArray = encry.Decrypt(datain);

                string jsonText = Encoding.UTF8.GetString(tempArray);
                jsonResult = JSONNode.Parse(jsonText);
            }
            originalRequest.Action(jsonResult);
        }
        catch
        {
            jsonResult = null;
            originalRequest.Action(jsonResult);
        }

        RemoveLoading();
    }

    private Uri GetFullUrl(string sever, string urlKey)
    {
        // The address and key are joined with nothing between them, so the base address must carry
        // its own trailing separator.
        string fullUrl = string.Format("{0}{1}", sever, urlKey);

        return new Uri(fullUrl);
    }
}
