// The start: sets up the stand-in engine, loads the first scene (TitleScene) and runs frames
// until Application.Quit() or the frame limit given on the command line.
using System;

namespace Host
{
    static class Program
    {
        static int Main(string[] args)
        {
            int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
            // no run reaches an address that the code names: the game-server stand-in answers on loopback
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")))
            {
                Environment.SetEnvironmentVariable("GAME_SERVER", GameServer.Server.Start());
            }
            StandIn.Engine.SceneTable = Scenes.Build;
            UnityEngine.Application.LoadLevel("TitleScene");
            int n = 0;
            while (n < frames && !StandIn.Engine.QuitRequested)
            {
                StandIn.Engine.Tick(1f / 30f);
                n++;
            }
            Console.WriteLine("ran " + n + " frames, scene " + UnityEngine.Application.loadedLevelName
                + (StandIn.Engine.QuitRequested ? ", quit by the game" : ""));
            return 0;
        }
    }
}
