/// <summary>
/// 记录回到主界面时是否刚从战斗回来（由战斗结算/重开场景设置）。
/// </summary>
public static class EnterChoose
{
    public static bool m_isBattle = false;
}
