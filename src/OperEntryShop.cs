/// <summary>商店入口（MainFunc.GotoNewShop 的参数：1 为充值商店，其余为荣誉商店）</summary>
public enum OperEntryShop
{
    REIPTSTORE = 2,     //荣誉商店
}
