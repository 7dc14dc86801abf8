namespace LogSystem
{
    /// <summary>
    /// 调试输出，与 Logger 同一开关。
    /// </summary>
    public static class Debugger
    {
        public static void LogWarning(string msg)
        {
            Logger.LogWarning(msg);
        }
    }
}
