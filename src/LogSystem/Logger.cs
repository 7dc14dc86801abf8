/*
 * Every message goes straight to Unity's Debug console. The only filtering is the EnableLog flag,
 * checked at each call, so changing it takes effect at once.
 */
using UnityEngine;

namespace LogSystem
{
    /// <summary>
    /// 游戏日志：EnableLog 关闭时 Log/LogWarning 不输出，错误总是输出。
    /// </summary>
    public static class Logger
    {
        public static bool EnableLog = true;

        public static void Log(string msg)
        {
            if (EnableLog)
            {
                Debug.Log(msg);
            }
        }

        public static void LogWarning(string msg)
        {
            if (EnableLog)
            {
                Debug.LogWarning(msg);
            }
        }

        public static void LogError(string msg)
        {
            Debug.LogError(msg);
        }
    }
}
