// Stand-in for UnityEngine.Application, RuntimePlatform and NetworkReachability (Unity engine): a desktop player build; scenes load through StandIn.Engine.
using System;
using System.IO;
using StandIn;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public sealed class Application
    {
        public static bool isEditor { get { return false; } }

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows())
                {
                    return RuntimePlatform.WindowsPlayer;
                }
                return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static int targetFrameRate { get; set; } = -1;

        // The program's folder.
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); } }

        // GAME_DATA_DIR when set, else a folder beside the program (made by PlayerPrefs.Save when it first writes there).
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "PersistentData") : dir;
            }
        }

        public static string loadedLevelName { get { return Engine.s_loadedLevelName; } }

        public static void Quit() { Engine.QuitRequested = true; }

        // At the frame's end old roots (but those kept by DontDestroyOnLoad) are destroyed and StandIn.Engine.SceneTable
        // builds the scene.
        public static void LoadLevel(string name) { Engine.RequestScene(name, null); }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestScene(levelName, op);
            return op;
        }
    }
}
