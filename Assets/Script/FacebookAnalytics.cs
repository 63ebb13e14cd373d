/*
 * Logs a purchase as a Facebook app event, with the amount parsed from text and the currency
 * passed as a parameter.
 */
using System.Collections.Generic;
using System.Globalization;
using Facebook.Unity;

/// <summary>
/// Purchases reported to Facebook analytics.
/// </summary>
public static class FacebookAnalytics
{
    public static void LogPurchase(string purchaseAmount, string currency)
    {
        float amount;
        // Invariant culture reads "4.99" the same in any locale; text that fails to parse logs 0.
        float.TryParse(purchaseAmount, NumberStyles.Float, CultureInfo.InvariantCulture, out amount);
        FB.LogAppEvent("fb_mobile_purchase", amount, new Dictionary<string, object>()
        {
            { "fb_currency", currency }
        });
    }
}
