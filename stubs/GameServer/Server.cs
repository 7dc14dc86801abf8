// Stand-in for the game's servers: HTTP front on 127.0.0.1 routing each address the client builds
// (GAME_SERVER + "/index.php" game PHP, "/9080/" PVP, "/9080/fps_rank_list" rank service,
// "/9300/braredex" time server, "/8091/" GetNetTime's time server) to the in-memory GameState.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using Ionic.Zlib;

namespace GameServer
{
    public static class Server
    {
        private static HttpListener m_listener;
        private static readonly Encryption m_encry = new Encryption();
        private static readonly JsonSerializerOptions m_json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>The server's clock (UTC). Tests may set it to move the server date.</summary>
        public static Func<DateTime> Clock = () => DateTime.UtcNow;

        /// <summary>What the server holds (players, orders, uploads, activities). Tests may read or seed it.</summary>
        public static GameState State = new GameState();

        /// <summary>Base URL once started, e.g. http://127.0.0.1:PORT (the GAME_SERVER value).</summary>
        public static string Url { get; private set; }

        /// <summary>Starts listening on 127.0.0.1:port (0 = a free port) and returns the base URL.</summary>
        public static string Start(int port = 0)
        {
            if (m_listener != null)
            {
                return Url;
            }
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = "http://127.0.0.1:" + port;
            m_listener = new HttpListener();
            m_listener.Prefixes.Add(Url + "/");
            m_listener.Start();
            HttpListener listener = m_listener;
            new Thread(() => Loop(listener)) { IsBackground = true, Name = "GameServer" }.Start();
            return Url;
        }

        public static void Stop()
        {
            if (m_listener != null)
            {
                m_listener.Close();
                m_listener = null;
                Url = null;
            }
        }

        private static void Loop(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        private static void Serve(HttpListenerContext ctx)
        {
            try
            {
                byte[] body;
                using (MemoryStream ms = new MemoryStream())
                {
                    ctx.Request.InputStream.CopyTo(ms);
                    body = ms.ToArray();
                }
                byte[] reply;
                lock (State)
                {
                    reply = Route(ctx.Request.Url.AbsolutePath, ctx.Request.Url.Query, body);
                }
                if (reply == null)
                {
                    ctx.Response.StatusCode = 404;
                    reply = new byte[0];
                }
                ctx.Response.ContentLength64 = reply.Length;
                ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: " + e);
                ctx.Response.StatusCode = 500;
            }
            ctx.Response.Close();
        }

        private static byte[] Route(string path, string query, byte[] body)
        {
            switch (path)
            {
                case "/index.php":
                case "/9080/":
                    bool encrypt = query.Contains("encrypt=1");
                    byte[] reply = Protocol(encrypt ? m_encry.Decrypt(body) : body);
                    return encrypt ? m_encry.Encrypt(reply) : reply;
                case "/9080/fps_rank_list":
                    return RankList(Form(Encoding.UTF8.GetString(m_encry.Decrypt(body))));
                case "/9300/braredex":
                    return TimeServer(Encoding.UTF8.GetString(body));
                case "/8091/":
                    return Encoding.UTF8.GetBytes(UnixNow().ToString());
            }
            return null;
        }

        // 协议：4 字节命令号（大端）+ protobuf；应答命令号 = 请求命令号 + 1
        private static byte[] Protocol(byte[] data)
        {
            uint cmd;
            byte[] content = Network.PackCodec.Unframe(data, out cmd);
            object res = State.Handle(cmd, content);
            if (res == null)
            {
                return null;
            }
            return Network.PackCodec.Frame(cmd + 1, Network.PackCodec.Serialize(res));
        }

        // 排行服务：加密的 k=v&k=v 表单；应答为 JSON，zlib 压缩后加密，末尾附 1 字节（客户端丢弃）
        private static byte[] RankList(Dictionary<string, string> form)
        {
            int uid;
            string name;
            if (form.TryGetValue("uid", out string u) && int.TryParse(u, out uid) && form.TryGetValue("name", out name) && name.Length > 0)
            {
                State.SetName(uid, name);
            }
            List<Dictionary<string, object>> ranks = new List<Dictionary<string, object>>();
            foreach (pvp.UserInfo p in State.Ranking())
            {
                ranks.Add(new Dictionary<string, object> { { "name", p.name ?? string.Empty }, { "rank", p.rank }, { "score", p.score } });
            }
            Dictionary<string, object> json = new Dictionary<string, object>
            {
                { "status", 0 },
                { "rank_name", State.RankName },
                { "ranks", ranks.Count == 0 ? "null" : JsonSerializer.Serialize(ranks, m_json) },
            };
            byte[] zipped = ZlibStream.CompressBuffer(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(json, m_json)));
            byte[] enc = m_encry.Encrypt(zipped);
            byte[] reply = new byte[enc.Length + 1];
            Buffer.BlockCopy(enc, 0, reply, 0, enc.Length);
            return reply;
        }

        // 时间服：带 appid 的请求取活动配置（zlib 压缩的 JSON），其余返回时间戳（秒）
        private static byte[] TimeServer(string body)
        {
            if (body.Contains("appid"))
            {
                return ZlibStream.CompressBuffer(Encoding.UTF8.GetBytes(State.ActConfig));
            }
            return Encoding.UTF8.GetBytes(UnixNow().ToString());
        }

        public static long UnixNow()
        {
            return new DateTimeOffset(DateTime.SpecifyKind(Clock(), DateTimeKind.Utc)).ToUnixTimeSeconds();
        }

        private static Dictionary<string, string> Form(string text)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in text.Split('&'))
            {
                int i = pair.IndexOf('=');
                if (i > 0)
                {
                    form[pair.Substring(0, i)] = pair.Substring(i + 1);
                }
            }
            return form;
        }
    }
}
