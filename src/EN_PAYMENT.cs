/// <summary>
/// 支付方式。SDK：由 NewPayManager.GetSdkName 决定（短信加/减界面，超过短信限额为 EXCEED，EXCEED 不能下单）。
/// </summary>
public enum EN_PAYMENT
{
    SDK = 0,
    SMS_ADD = 1,
    SMS_MINUS = 2,
    Alipay = 3,
    Wechat = 4,
    EXCEED = 5,
}
