/// <summary>
/// PVP对战中的加血按钮：使用的道具为对战医疗包。
/// </summary>
public static class AddPvpHpButton
{
    // 对战医疗包道具ID（items 表 404）
    public const int PVPHPID = (int)GameDefine.itemIDs.E_PvpCure;
}
