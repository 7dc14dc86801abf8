/// <summary>
/// 幸运宝箱数量（SaveManager.saveLuckBag / loadLuckBag 存取）。
/// </summary>
public static class LuckBagManager
{
    /// <summary>
    /// Held only in memory here; it starts at 0 until a saved value is set.
    /// </summary>
    private static int m_number = 0;

    public static int getNumber()
    {
        return m_number;
    }

    public static void setNumber(int number)
    {
        m_number = number;
    }
}
