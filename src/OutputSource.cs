/// <summary>
/// 产出来源编号（DataReportManager.EN_ITEMSOURCE 的值），作为 AddObjectManager 的 reason。
/// </summary>
public static class OutputSource
{
    /// <summary>运营活动</summary>
    public static int e_Activity = (int)DataReportManager.EN_ITEMSOURCE.ITEM_ACTIVITY;
}
