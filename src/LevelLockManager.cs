/// <summary>
/// 主界面功能的等级锁：新手期（冒险模式解锁关卡不超过 initial_info 表 guide_finger）内，
/// 签到、礼包等自动弹出的界面（btnId_index11）锁住。
/// </summary>
public class LevelLockManager
{
    private static LevelLockManager m_instance;

    public static LevelLockManager Instance()
    {
        if (m_instance == null)
        {
            m_instance = new LevelLockManager();
        }
        return m_instance;
    }

    /// <summary>自动弹出的界面（签到、礼包）</summary>
    public static int btnId_index11 = 11;

    public bool GetInterfaceIsLock(int btnId)
    {
        if (btnId == btnId_index11)
        {
            // Locked while the highest reached level is at or below row 0's guide_finger; with
            // guide_finger 3, level 3 is locked and level 4 is unlocked.
            return SaveManager.Instance.GetMaxLevel() <= initial_info.Instance().getFloat(0, "guide_finger");
        }
        // Every other button ID is never locked.
        return false;
    }
}
