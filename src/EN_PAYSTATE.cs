/// <summary>
/// 支付结果：SdkManager 收到支付 SDK 的回答后随 EventName.SDKPAYHANDLE（vp_GlobalEvent&lt;BuyManager.EN_KindType, EN_PAYSTATE&gt;）发出。成功为 0。
/// </summary>
public enum EN_PAYSTATE
{
    PAY_SUCCESS = 0,
    PAY_FAIL = 1,
    PAY_CANCEL = 2,
}
