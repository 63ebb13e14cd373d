using Newtonsoft.Json;
using UnityEngine.Purchasing;

/// <summary>
/// One shop product of the business config. Numbers and switches come as text ("1" is on), as
/// the config sends them.
/// </summary>
public class IapItem
{
    /// <summary>
    /// Pay id handed to the pay SDK; also the id that iapPopupOrder names.
    /// </summary>
    public string id { get; set; }
    public string productId { get; set; }
    /// <summary>
    /// A UnityEngine.Purchasing.ProductType value: 0 consumable, 1 non-consumable, 2 subscription.
    /// </summary>
    public string productType { get; set; }
    /// <summary>
    /// An IapType value.
    /// </summary>
    public string iapType { get; set; }
    public string productCoins { get; set; }
    public string productSpecificHint { get; set; }
    public string productMultiHint { get; set; }
    public string productDollarPrice { get; set; }
    /// <summary>
    /// The store's localized price; null until the store reports it.
    /// </summary>
    public string productPrice { get; set; }
    public string percentMore { get; set; }
    public string isNoAds { get; set; }
    public string isBestIap { get; set; }
    public string isPopularIap { get; set; }
    public string isFestivalSale { get; set; }

    /// <summary>
    /// Offer window, e.g. "2020-01-01 00:00:00".
    /// </summary>
    public string startTime { get; set; }
    public string endTime { get; set; }

    /// <summary>
    /// Price and period text, e.g. "$4.99/week" and "week".
    /// </summary>
    public string SubscriptionPrice { get; set; }
    public string SubscriptionPeriod { get; set; }

    /// <summary>
    /// Products whose earlier purchase makes this item the follow-up offer.
    /// </summary>
    public string[] preBuyId { get; set; }

    public string piggyround { get; set; }
    public string piggybankmultiple { get; set; }
    public string piggybanklimitcoins { get; set; }
    public string piggybankadjustcoins { get; set; }
    public string piggybankinterval { get; set; }
    /// <summary>
    /// Seconds between free piggy bank claims, one entry per claim; the last one repeats.
    /// </summary>
    public string[] piggybankfreecd { get; set; }
    public string settlementinterval { get; set; }
    public string coinaccumulation { get; set; }
    public string accumulationlimit { get; set; }

    /// <summary>
    /// The variant offered once ads are removed.
    /// </summary>
    public IapItem attacthItem { get; set; }

    public bool isPurchaserSucceed { get; set; }

    /// <summary>
    /// Set from the store once it is initialized.
    /// </summary>
    [JsonIgnore]
    public Product product { get; set; }
}
