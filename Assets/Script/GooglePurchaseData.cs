using Newtonsoft.Json.Linq;

/// <summary>
/// A Google Play receipt as Unity IAP gives it: the purchase json and its signature from the
/// receipt's Payload.
/// </summary>
public class GooglePurchaseData
{
    public string inAppPurchaseData;
    public string inAppDataSignature;

    public GooglePurchaseData(string receipt)
    {
        if (string.IsNullOrEmpty(receipt))
        {
            return;
        }
        string payload = (string)JObject.Parse(receipt)["Payload"];
        if (string.IsNullOrEmpty(payload))
        {
            return;
        }
        JObject payloadObject = JObject.Parse(payload);
        inAppPurchaseData = (string)payloadObject["json"];
        inAppDataSignature = (string)payloadObject["signature"];
    }
}
