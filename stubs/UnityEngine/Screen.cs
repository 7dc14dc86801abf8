// Stand-in for UnityEngine.Screen and SleepTimeout (Unity engine): a fixed 1280x720 landscape screen.
namespace UnityEngine
{
    public sealed class Screen
    {
        public static int width { get { return 1280; } }

        public static int height { get { return 720; } }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
