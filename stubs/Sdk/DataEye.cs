// Stand-in for the DataEye analytics SDK (DCAgent, DCItem, DCVirtualCurrency): records calls, sends nothing.
using StandIn;

public class DCAgent
{
    static readonly DCAgent s_instance = new DCAgent();

    public static DCAgent getInstance() { return s_instance; }
    public static void setDebugMode(bool debug) { AnalyticsLog.Record("DCAgent.setDebugMode", debug); }
    /// <summary>
    /// Unlike the DataEye SDK, this starts no reporting session; the call is only recorded.
    /// </summary>
    public void initWithAppIdAndChannelId(string appId, string channelId) { AnalyticsLog.Record("DCAgent.initWithAppIdAndChannelId", appId, channelId); }
}

public static class DCItem
{
    public static void consume(string itemId, string itemType, int itemCount, string reason) { AnalyticsLog.Record("DCItem.consume", itemId, itemType, itemCount, reason); }
}

public static class DCVirtualCurrency
{
    public static void paymentSuccess(string orderId, string iapId, double currencyAmount, string currencyType, string paymentType)
    {
        AnalyticsLog.Record("DCVirtualCurrency.paymentSuccess", orderId, iapId, currencyAmount, currencyType, paymentType);
    }
}
