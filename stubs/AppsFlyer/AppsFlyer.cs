// Stands in for the AppsFlyer Unity plug-in (AppsFlyer, AppsFlyerTrackerCallbacks): logs what it is given; receipt validation always fails.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public static class AppsFlyer
{
    /// <summary>Never validates: the failure comes back through InAppBillingResultEvent on the next frame, as the Android plug-in reports it.</summary>
    public static void validateReceipt(string publicKey, string purchaseData, string signature, string price, string currency, Dictionary<string, string> additionalParameters)
    {
        Debug.Log("AppsFlyer.validateReceipt " + price + " " + currency + " " + JsonConvert.SerializeObject(additionalParameters));
        Action handler = null;
        handler = () =>
        {
            Engine.FrameUpdate -= handler;
            AppsFlyerTrackerCallbacks.InAppBillingResultEvent?.Invoke(false, "validateReceipt: the receipt could not be verified");
        };
        Engine.FrameUpdate += handler;
    }
}

public static class AppsFlyerTrackerCallbacks
{
    public static Action<bool, string> FinishValidateReceiptEvent;
    public static Action<bool, string> InAppBillingResultEvent;
}
