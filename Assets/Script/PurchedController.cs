/*
 * Turns a successful in-app purchase into saved player state, AppsFlyer receipt validation and
 * analytics reports. On a purchase, the product is queued, and a receipt with a payload is sent to
 * AppsFlyer with its price scaled by a coefficient between 0 and 1. The two AppsFlyer callbacks
 * later take products off that queue: the billing result removes the oldest entry, and the receipt
 * callback removes the entry whose id matches the parsed product_id. Both callbacks then post
 * purchase analytics.
 */
using System;
using System.Collections.Generic;
using TalvoZa;
using EventUtil;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class PurchedController : MonoBehaviour
{
    /// <summary>
    /// Holds the latest purchased item; the callbacks read its dollar price and coins even when
    /// reporting an earlier queued product.
    /// </summary>
    IapItem currentIap;
    /// <summary>
    /// Static, so only the first instance to start subscribes for the whole process.
    /// </summary>
    static bool purchedStarted;
    const string iosCurrencyCode = "USD";
    const string logTag = "buy event";

    /// <summary>
    /// Products waiting for an AppsFlyer validation callback, oldest first.
    /// </summary>
    List<Product> purchaseDictionary = new List<Product>();

    void Start()
    {
        if (!purchedStarted)
        {
            purchedStarted = true;
            EventDispatcher.AddEventListener<IapItem>(GlobalEvents.PurchaseSuccessful, OnPurchaseSucceed);
            AppsFlyerTrackerCallbacks.FinishValidateReceiptEvent += didFinishValidateReceipt;
            AppsFlyerTrackerCallbacks.InAppBillingResultEvent += onAppBillingResult;
        }
    }

    void OnDestroy()
    {
        EventDispatcher.RemoveEventListener<IapItem>(GlobalEvents.PurchaseSuccessful, OnPurchaseSucceed);
        AppsFlyerTrackerCallbacks.FinishValidateReceiptEvent -= didFinishValidateReceipt;
        AppsFlyerTrackerCallbacks.InAppBillingResultEvent -= onAppBillingResult;
    }

    void OnPurchaseSucceed(IapItem item)
    {
        // Checked before PlayerPurcherSuccessful sets IsBuy, so the first-pay report fires only
        // for a player who had not bought before.
        if (!AppFacade.Instance.GetDataManager().PlayerData.IsBuy)
        {
            ReportDataManager.FirstPaySuccess(item );
        }

        purchaseDictionary.Add(item.product);
        currentIap = item;

        PlayerPurcherSuccessful(item);

        var unifiedReceipt = JsonUtility.FromJson<UnifiedReceipt>(item.product.receipt);

        // Only a receipt that parses with a non-empty Payload goes to AppsFlyer; otherwise the
        // product still stays queued.
        if (unifiedReceipt != null && !string.IsNullOrEmpty(unifiedReceipt.Payload))
        {
            Log.Info("android platform start validate receipt --" + item.product.metadata.localizedPriceString, null);
            var payload = JsonUtility.FromJson<UnityChannelPurchaseReceipt>(unifiedReceipt.Payload);
            var encryptCoefficient = GetEncryptCoefficient(item.product);
            // Reported price is the localized price times the coefficient; for example, 4.99 × 0.5
            // = 2.495 when no validated receipt is found.
            var price = Decimal.ToSingle(item.product.metadata.localizedPrice) * encryptCoefficient;

            AppsFlyer.validateReceipt(Language.Get("GooglePlayPublicKey"), payload.json, payload.signature, price.ToString(),
                item.product.metadata.isoCurrencyCode, null);

            Debug("AppsFlyer validateReceipt price: " + price.ToString());
        }

        // iapType is a numeric string parsed to IapType. A non-number throws here, after the state
        // and validation steps above have already run.
        var iapType = (IapType) int.Parse(item.iapType);
        if (iapType == IapType.e_Promotion_HalfHint)
        {
            // The two promotions differ only in which counter rises and in the AddHintHalfTime
            // arguments, (0, 30) versus (1, 0). Both stamp the purchase time.
            AppFacade.Instance.GetDataManager().ShopData.PurchaseHalfHourTimes += 1;
            AppFacade.Instance.GetDataManager().SkillData.AddHintHalfTime(0, 30);
            AppFacade.Instance.GetDataManager().SkillData.PurchaseHintHalfTime = DateTime.Now;
        }
        else if (iapType == IapType.e_Promotion_FreeHint)
        {
            AppFacade.Instance.GetDataManager().ShopData.PurchaseOneHourTimes += 1;
            AppFacade.Instance.GetDataManager().SkillData.AddHintHalfTime(1, 0);
            AppFacade.Instance.GetDataManager().SkillData.PurchaseHintHalfTime = DateTime.Now;
        }

        // Activity progress rises by the configured price rounded up; for example, 2.1 gives 3.
        AppFacade.Instance.GetDataManager().CurrentActivityData.PlayerIncreaseActivityProgress(ActivityEnum.Coin, (int) Math.Ceiling(
            (double) AppFacade.Instance.GetDataManager().BusinessData.GetPrice(item.product.definition.storeSpecificId)));
        ReportDataManager.PostUserBuy_new((item.product.definition.storeSpecificId));
    }

    void onAppBillingResult(bool bSuccess, string msg)
    {
        Log.Info("PurchedController::onAppBillingResult success = " + bSuccess + " data count = " + purchaseDictionary.Count, null);

        // With nothing queued, only the validation report and the re-tagging below run.
        if (purchaseDictionary.Count > 0 )
        {
            if (bSuccess)
            {
                // Always takes the oldest queued product, so results match only if they arrive in
                // purchase order. The entry is removed whether or not billing succeeded.
                var product = purchaseDictionary[0];
                var encryptCoefficient = GetEncryptCoefficient(product);
                var price = ((float) product.metadata.localizedPrice) * encryptCoefficient;

                ReportDataManager.PostPurchaseData(product.definition.storeSpecificId, AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel .ToString());
                ReportDataManager.FBLogPurchase(price.ToString(), product.metadata.isoCurrencyCode);
                ReportDataManager.ShopItemPurchaserSuccess(currentIap);
                // SpentCoins gets the local price truncated toward zero; for example, 4.99 becomes
                // 4.
                FBAppEvents.SpentCoins(decimal.ToInt32(product.metadata.localizedPrice), product.definition.id);
                ReportDataManager.PurchedInfo();
                CUtils.PostDataForLog("验证假单成功打点", product.definition.id);
                AuditAnalys.PlayerPurchase(product.metadata.localizedPrice.ToString(), product.metadata.isoCurrencyCode, currentIap.productCoins, string.Empty);

                ReportDataManager.ShopSuccess(AppFacade.Instance.GetDataManager().BusinessData.ConfigData.GetCurrentUserConfig().ConfigName,
                    AppFacade.Instance.GetDataManager().ShopData.GroupId, product.definition.id,
                    (DateTime.Now - AppFacade.Instance.GetDataManager().PlayerData.InstallAppTime).TotalDays.ToString(),
                    AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel.ToString());
                Debug("fb validateReceipt price: " + price.ToString());
            }

            purchaseDictionary.RemoveAt(0);
        }

        ReportDataManager.AppsFlyerValidateReceipt(bSuccess, msg);
        AppFacade.Instance.GetDataManager().BusinessData.ReTaggingPlayerOwingtoPay();
    }

    void didFinishValidateReceipt(bool bSuccess, string msg)
    {
        Log.Info("PurchedController::onFinishValidateReceiptResult success = " + bSuccess + " data count = " + purchaseDictionary.Count, null);

        if (bSuccess)
        {
            try
            {
                // A malformed msg, or any exception while reporting, lands in the catch and is
                // logged with msg. A product_id with no queued match reports nothing and removes
                // nothing.
                var parseData = JsonConvert.DeserializeObject<AppflyerPurcherData>(msg);

                if (parseData != null)
                {
                    for (int i = 0; i < purchaseDictionary.Count; i++)
                    {
                        var product = purchaseDictionary[i];
                        if (product.definition.id == parseData.product_id)
                        {
                            ReportDataManager.PostPurchaseData(product.definition.storeSpecificId,
                                AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel .ToString());
                            // This path reports currentIap's dollar price in USD, not the
                            // product's scaled local price.
                            ReportDataManager.FBLogPurchase(currentIap.productDollarPrice, iosCurrencyCode);
                            FBAppEvents.SpentCoins(decimal.ToInt32(product.metadata.localizedPrice), parseData.product_id);
                            ReportDataManager.PurchedInfo();
                            CUtils.PostDataForLog("验证假单成功打点", product.definition.id);
                            AuditAnalys.PlayerPurchase(product.metadata.localizedPrice.ToString(), product.metadata.isoCurrencyCode, currentIap.productCoins, parseData.transaction_id);
                            ReportDataManager.ShopSuccess(AppFacade.Instance.GetDataManager().BusinessData.ConfigData.GetCurrentUserConfig().ConfigName,
                                AppFacade.Instance.GetDataManager().ShopData.GroupId,
                                product.definition.id,
                                (DateTime.Now - AppFacade.Instance.GetDataManager().PlayerData.InstallAppTime).TotalDays.ToString(),
                                AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel.ToString());
                            // Removing the entry and then breaking at once keeps the index valid
                            // and drops only the first match.
                            purchaseDictionary.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                CUtils.PostDataForLog("假单测试成功_解析失败", msg);
            }
        }
        else
        {
            CUtils.PostDataForLog("假单测试失败", msg);
        }

        ReportDataManager.AppsFlyerValidateReceipt(bSuccess, msg);
    }

    void PlayerPurcherSuccessful(IapItem item)
    {
        // Marks the player as a buyer and records the product id in the shop and business data.
        AppFacade.Instance.GetDataManager().PlayerData.IsBuy = true;
        AppFacade.Instance.GetDataManager().BusinessData.SubPlayerPayDistance();
        AppFacade.Instance.GetDataManager().ShopData.PurchaserSucceed(item.product.definition.id);
        AppFacade.Instance.GetDataManager().BusinessData.theLastPayProductID = item.product.definition.id;
    }

    /// <summary>
    /// Looks up IapEncryptData.GetHard by the month and day of the validated receipt's purchase
    /// date and clamps the result to 0..1; for example, 1.3 becomes 1. Without a receipt, it
    /// returns 0.5.
    /// </summary>
    float GetEncryptCoefficient(Product p)
    {
        IPurchaseReceipt r = AppFacade.Instance.GetPurchaserManager().GetValidateRiceipt(p);
        if (r != null)
        {
            var iapEncryptData = AppFacade.Instance.GetDataManager().IapEncryptData;
            var coefficient = iapEncryptData.GetHard(r.purchaseDate.Month, r.purchaseDate.Day);
            Log.Info("iap Coefficient " + coefficient, null);
            return Mathf.Clamp01(coefficient);
        }

        return 0.5f;
    }

    void Debug(string message)
    {
        // Prefixes the message with logTag, with no separator.
        Log.Info(String.Format("{0}{1}", logTag, message), null);
    }
}
