/*
 * Coin pack entry that adds coin amount and bonus percentage labels to the base price, and shows
 * the no-ads markers only when isNoAds is "1".
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopNormalItem : ShopRemoveAdItem {
    public Text textCoins;
    public Text textPercentMore;
    public GameObject[] noAdsObj;

    protected override void Initialize() {
        base.Initialize();
        textCoins.text = iapItem.productCoins;
        textPercentMore.text = iapItem.percentMore;

        bool active = iapItem.isNoAds.Equals("1") ? true : false;
        for (int i = 0; i < noAdsObj.Length; i++) {
            noAdsObj[i].SetActive(active);
        }
    }
}
