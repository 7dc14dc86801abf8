// Stand-in for the TalkingData Game Analytics SDK (TalkingDataAgent, TDGAItem, TDGAMission, TDGAVirtualCurrency): records calls, sends nothing.
using StandIn;

public class TalkingDataAgent
{
    public static void getInstance() { AnalyticsLog.Record("TalkingDataAgent.getInstance"); }
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int number, double price) { AnalyticsLog.Record("TDGAItem.OnPurchase", item, number, price); }
    public static void OnUse(string item, int number) { AnalyticsLog.Record("TDGAItem.OnUse", item, number); }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId) { AnalyticsLog.Record("TDGAMission.OnBegin", missionId); }
    public static void OnCompleted(string missionId) { AnalyticsLog.Record("TDGAMission.OnCompleted", missionId); }
    public static void OnFailed(string missionId, string cause) { AnalyticsLog.Record("TDGAMission.OnFailed", missionId, cause); }
}

public static class TDGAVirtualCurrency
{
    /// <summary>
    /// The TalkingData SDK pairs OnChargeSuccess with an earlier OnChargeRequest by orderId, but
    /// this stub keeps no pending orders and records each call as it comes.
    /// </summary>
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        AnalyticsLog.Record("TDGAVirtualCurrency.OnChargeRequest", orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
    }
    public static void OnChargeSuccess(string orderId) { AnalyticsLog.Record("TDGAVirtualCurrency.OnChargeSuccess", orderId); }
    public static void OnReward(double virtualCurrencyAmount, string reason) { AnalyticsLog.Record("TDGAVirtualCurrency.OnReward", virtualCurrencyAmount, reason); }
}
