/*
 * Limited-sale variant of a sale item: on any purchase success it advances the promotion popup
 * progress and disables its own button, animating only for its own product, and reports clicks
 * through the promotion report alone.
 */
using EventUtil;
using UnityEngine;
using UnityEngine.UI;

public class ShopLimitSaleItem : ShopSaleItem {
    
    protected override void Initialize() {
        base.Initialize();
    }

    protected override void OnPurchaseSucceed(IapItem item) {
        if (item.productId.Equals(iapItem.productId)) {
            PlayCoinAnimation();
        }
        GetComponent<Button>().interactable = false;
        PromoteController.Instance.AddPopupProgress();
    }

    protected override void ReportData() {
        var dataManager = AppFacade.Instance.GetDataManager();
        var userConfig = dataManager.BusinessData.ConfigData.GetCurrentUserConfig();

        string iapConfigName = userConfig.ConfigName; // 取得目前該user iap config的名子
        ReportDataManager.PormationShopItemButtonClick(iapConfigName, dataManager.ShopData.GroupId, iapItem);       
    }
}
