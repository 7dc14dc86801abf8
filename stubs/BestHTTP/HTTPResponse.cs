// Stand-in for BestHTTP (Tivadar Gyorgy Nagy): HTTPResponse, the answer's status and body.
using System.Text;

namespace BestHTTP
{
    public sealed class HTTPResponse
    {
        readonly int m_statusCode;

        internal HTTPResponse(int statusCode, byte[] data)
        {
            m_statusCode = statusCode;
            Data = data;
        }

        public byte[] Data { get; private set; }

        public string DataAsText { get { return Data == null ? null : Encoding.UTF8.GetString(Data); } }

        public bool IsSuccess { get { return m_statusCode >= 200 && m_statusCode < 300 || m_statusCode == 304; } }
    }
}
