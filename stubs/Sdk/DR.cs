// Stand-in for the DR game-analytics SDK (DRAccount, DRCoin, DREvent, DRItem): records calls, sends nothing.
using System.Collections.Generic;
using StandIn;

public static class DRAccount
{
    public static void setGameServer(string server) { AnalyticsLog.Record("DRAccount.setGameServer", server); }
}

public static class DRCoin
{
    public static void setCoinNum(int total, string coinType) { AnalyticsLog.Record("DRCoin.setCoinNum", total, coinType); }
    public static void gain(string reason, string coinType, long gain, long total) { AnalyticsLog.Record("DRCoin.gain", reason, coinType, gain, total); }
    public static void lost(string reason, string coinType, long lost, long total) { AnalyticsLog.Record("DRCoin.lost", reason, coinType, lost, total); }
}

public static class DREvent
{
    // The caller reuses its dictionary, so the record keeps a copy of its entries as they are now.
    public static void onEvent(string eventId, Dictionary<string, string> data) { AnalyticsLog.Record("DREvent.onEvent", eventId, new Dictionary<string, string>(data)); }
}

public static class DRItem
{
    public static void buy(string itemId, string itemType, int itemCount, double virtualCurrency, string currencyType, string consumePoint)
    {
        AnalyticsLog.Record("DRItem.buy", itemId, itemType, itemCount, virtualCurrency, currencyType, consumePoint);
    }
    public static void get(string itemId, string itemType, int itemCount, string reason) { AnalyticsLog.Record("DRItem.get", itemId, itemType, itemCount, reason); }
}
