/// <summary>
/// 奖励的 id。E_HONOUR 是首次取得 UID 时发放的那份道具（其他首登入口 MainFunc / PVP_UI / SelectModeUI
/// 发的是道具 404：PVP 医疗包，每人 3 个）。
/// </summary>
public enum GameRewardType
{
    E_HONOUR = (int)GameDefine.itemIDs.E_PvpCure,
}
