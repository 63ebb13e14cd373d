/// <summary>
/// The purchase AppsFlyer's receipt validation reports back.
/// </summary>
public class AppflyerPurcherData
{
    public string product_id;
    public string transaction_id;
}
