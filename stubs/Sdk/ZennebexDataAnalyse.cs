// Stand-in for the Zennebex payment-analytics SDK (ZennebexDataAnalyse): records calls, sends nothing.
using StandIn;

public static class ZennebexDataAnalyse
{
    public static void pay(string id, string price, string result, string returnCode, string payMethod) { AnalyticsLog.Record("ZennebexDataAnalyse.pay", id, price, result, returnCode, payMethod); }
}
