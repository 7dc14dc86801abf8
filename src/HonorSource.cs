/// <summary>
/// 荣誉变化的来源编号，与 DataReportManager.EN_ITEMSOURCE 同值（打点按它取来源名）。
/// </summary>
public class HonorSource
{
    public enum HonorSourceNum
    {
        HONORSITE_FRAGSELL = DataReportManager.EN_ITEMSOURCE.ITEM_FRAGSELL,
    }
}
