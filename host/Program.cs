// The start: sets up the stand-in engine, loads the first scene (TitleScene) and runs frames
// until Application.Quit() or the frame limit given on the command line.
// `-- 600 start`: once the title shows, the player clicks the start button (EnterGame).
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
    static class Program
    {
        static int Main(string[] args)
        {
            int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
            bool clickStart = Array.IndexOf(args, "start") > 0;
            // no run reaches an address that the code names: the game-server stand-in answers on loopback
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")))
            {
                Environment.SetEnvironmentVariable("GAME_SERVER", GameServer.Server.Start());
            }
            StandIn.Engine.SceneTable = Scenes.Build;
            Application.LoadLevel("TitleScene");
            int n = 0;
            while (n < frames && !StandIn.Engine.QuitRequested)
            {
                StandIn.Engine.Tick(1f / 30f);
                n++;
                if (clickStart && TitleShown())
                {
                    clickStart = false;
                    Console.WriteLine("Host: frame " + n + ", the title shows: click start");
                    TitleMain.Instance.transform.Find("TitleCanvas/MainPanel/startGame").GetComponent<EnterGame>()
                        .OnPointerClick(new PointerEventData(EventSystem.current));
                }
            }
            Console.WriteLine("ran " + n + " frames, scene " + Application.loadedLevelName
                + (StandIn.Engine.QuitRequested ? ", quit by the game" : ""));
            foreach (Exception e in StandIn.Engine.Errors)
            {
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
            }
            Console.WriteLine("errors: " + StandIn.Engine.Errors.Count);
            return 0;
        }

        static bool TitleShown()
        {
            return Application.loadedLevelName == "TitleScene" && TitleMain.Instance != null
                && TitleMain.Instance.transform.Find("TitleCanvas").gameObject.activeSelf;
        }
    }
}
