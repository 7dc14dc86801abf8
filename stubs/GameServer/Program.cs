// Stand-in for the game's servers: runs GameServer.Server alone on 127.0.0.1.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 0;
            string url = Server.Start(port);
            Console.WriteLine("GameServer listening on " + url + "  (set GAME_SERVER=" + url + ")");
            ManualResetEvent quit = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
            quit.WaitOne();
            Server.Stop();
        }
    }
}
