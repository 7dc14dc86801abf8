// Stand-in for UnityEngine.WWW (Unity engine, obsolete web request) over System.Net.Http.HttpClient.
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    // A GET starts when it is made; a coroutine waits for it with `yield return www`.
    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        private static readonly HttpClient s_Client = new HttpClient();

        private byte[] m_Bytes;
        private string m_Error;
        private volatile bool m_IsDone;

        public WWW(string url)
        {
            Task.Run(() => Fetch(url));
        }

        private async Task Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage response = await s_Client.GetAsync(url))
                {
                    m_Bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (System.Exception e)
            {
                m_Bytes = new byte[0];
                m_Error = e.Message;
            }
            m_IsDone = true;
        }

        // Null until done, and null when the request succeeded.
        public string error { get { return m_IsDone ? m_Error : null; } }
        public string text { get { return m_IsDone ? System.Text.Encoding.UTF8.GetString(m_Bytes) : ""; } }

        public override bool keepWaiting { get { return !m_IsDone; } }

        public void Dispose() { }

        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }

        public static string UnEscapeURL(string s) { return System.Net.WebUtility.UrlDecode(s); }
    }
}
