// Stand-in for BestHTTP (Tivadar Gyorgy Nagy): HTTPRequest sent with System.Net.Http.HttpClient; the callback runs on the main thread.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using SimpleJSON;

namespace BestHTTP
{
    public enum HTTPMethods
    {
        Get = 0,
        Post = 2,
    }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public sealed class HTTPRequest
    {
        static readonly HttpClient s_client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        readonly Uri m_uri;
        List<KeyValuePair<string, string>> m_fields;

        public HTTPMethods MethodType { get; set; }
        /// <summary>Read when the answer arrives, so a callback cleared meanwhile is not called.</summary>
        public OnRequestFinishedDelegate Callback { get; set; }
        public TimeSpan ConnectTimeout { get; set; }
        public TimeSpan Timeout { get; set; }
        /// <summary>The body as it is; when set, the fields are not sent.</summary>
        public byte[] RawData { get; set; }

        // The game's own additions to its copy of BestHTTP: what PVP_RankManager hands the reply to.
        public Action<JSONNode> Action;
        public bool IsZlib;

        public HTTPRequest(Uri uri)
        {
            m_uri = uri;
            MethodType = HTTPMethods.Get;
            ConnectTimeout = TimeSpan.FromSeconds(20);
            Timeout = TimeSpan.FromSeconds(60);
        }

        /// <summary>A form field, sent as application/x-www-form-urlencoded.</summary>
        public void AddField(string fieldName, string value)
        {
            if (m_fields == null) m_fields = new List<KeyValuePair<string, string>>();
            m_fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        /// <summary>
        /// Sends in the background. Any answer gives a response (IsSuccess tells a 2xx); a failed
        /// connection or a timeout gives a null response.
        /// </summary>
        public HTTPRequest Send()
        {
            HttpRequestMessage message = new HttpRequestMessage(MethodType == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, m_uri);
            if (MethodType == HTTPMethods.Post)
            {
                if (RawData != null) message.Content = new ByteArrayContent(RawData);
                else if (m_fields != null) message.Content = new FormUrlEncodedContent(m_fields);
            }
            TimeSpan limit = ConnectTimeout + Timeout;
            int world = StandIn.Engine.World;
            Task.Run(async () =>
            {
                HTTPResponse response = null;
                try
                {
                    using (CancellationTokenSource cts = new CancellationTokenSource(limit))
                    using (HttpResponseMessage answer = await s_client.SendAsync(message, cts.Token))
                    {
                        byte[] data = await answer.Content.ReadAsByteArrayAsync(cts.Token);
                        response = new HTTPResponse((int)answer.StatusCode, data);
                    }
                }
                catch (Exception)
                {
                    response = null;
                }
                finally
                {
                    message.Dispose();
                }
                StandIn.Engine.Post(world, () =>
                {
                    OnRequestFinishedDelegate callback = Callback;
                    if (callback != null) callback(this, response);
                });
            });
            return this;
        }
    }
}
