/*
 * Store entry record: kind, name, prices, sale percent and tag.
 */
using static BuyManager;

public class HStoreData
{
    public EN_KindType KindID;
    public string KindName;
    public float Price;
    public float SalePrice;
    public float SalePercent;
    public int GoodTag;
}
