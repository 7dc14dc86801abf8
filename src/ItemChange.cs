/// <summary>
/// 货币/道具变化的原因编号（DataReportManager.EN_ITEMSOURCE 的值）。
/// </summary>
public static class ItemChange
{
    /// <summary>PVP 胜利结算（PVP关卡掉落）</summary>
    public static int PVP_WIN = (int)DataReportManager.EN_ITEMSOURCE.ITEM_PVPFIGHTFALL;
}
