/*
 * Each method builds a fresh dictionary of its string arguments and logs it under a fixed event
 * name, without parsing or formatting the values.
 */
using System.Collections.Generic;

/// <summary>
/// Analytics of coin spending and purchases, sent as GameAnalytics events.
/// </summary>
public static class AuditAnalys
{
    public static void PlayerConsume(string coins, string price)
    {
        GameAnalytics.LogEventWithParameters("PlayerConsume", new Dictionary<string, string>
        {
            { "coins", coins },
            { "price", price }
        });
    }

    /// <summary>
    /// The four arguments are logged as given, under the parameter names that pair with them.
    /// </summary>
    public static void PlayerPurchase(string price, string currency, string coins, string transactionId)
    {
        GameAnalytics.LogEventWithParameters("PlayerPurchase", new Dictionary<string, string>
        {
            { "price", price },
            { "currency", currency },
            { "coins", coins },
            { "transactionId", transactionId }
        });
    }
}
