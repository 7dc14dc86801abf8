/// <summary>
/// SaveManager.ModeGroup 的键（mode 表的 ID）。
/// </summary>
public enum EN_MODE_GROUP
{
    E_ADVENTURE = 1,
}
