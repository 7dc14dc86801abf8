/// <summary>
/// 界面引导的编号（与 GUIDE_START/GUIDE_FINISH 事件的整数一致）。
/// </summary>
public static class UIGuid
{
    public enum FINISH_TYPE
    {
        RECHARGE_TRAIN = 40, //充值引导：UISuccessBuyBorad 先 GUIDE_START 40，关闭时结束它
    }
}
