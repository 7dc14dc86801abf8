// Stand-in for the channel payment SDK (SMS / Alipay / WeChat billing on the device): no money moves; every order answers cancelled unless a test sets Paid.
using System;
using System.Collections.Generic;

public static class PaySdk
{
    public const int RESULT_SUCCESS = 0;
    public const int RESULT_CANCEL = 2;

    /// <summary>Stand-in: only a test sets this; while false every order answers RESULT_CANCEL.</summary>
    public static bool Paid;

    /// <summary>Stand-in: every order asked for, oldest first, as "payCode|price|payMethod|posId".</summary>
    public static readonly List<string> Orders = new List<string>();

    /// <summary>
    /// Opens the SDK's pay screen for one order. The answer (payCode, result code) comes back on the
    /// main thread in a later frame, as the device SDK calls back into Unity.
    /// </summary>
    public static void Pay(string payCode, string price, string payMethod, string posId, Action<string, int> onResult)
    {
        lock (Orders)
        {
            Orders.Add(payCode + "|" + price + "|" + payMethod + "|" + posId);
        }
        int result = Paid ? RESULT_SUCCESS : RESULT_CANCEL;
        StandIn.Engine.Post(() => onResult(payCode, result));
    }
}
