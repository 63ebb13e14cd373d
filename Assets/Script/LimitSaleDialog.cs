/*
 * Limited-time sale dialog built on PromoteDialog. Init chooses which store item the promotion
 * offers and whether it counts as removing ads, and the dialog closes itself when the LimitSaleEnd
 * event fires.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BaseFramework;
using EventUtil;

public class LimitSaleDialog : PromoteDialog
{
    public ShopClockText clockText;

    protected override void Start()
    {
        base.Start();

        // Paired with the removal in OnDestroy, so a destroyed dialog is not called when the sale
        // ends.
        EventDispatcher.AddEventListener(GlobalEvents.LimitSaleEnd, OnLimitSaleEnd);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        EventDispatcher.RemoveEventListener(GlobalEvents.LimitSaleEnd, OnLimitSaleEnd);
    }

    protected override void Init()
    {
        bool isRemove = AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd;
        string storeId = AppFacade.Instance.GetDataManager().ShopData.StoreId;
        IapStore currentIapStore = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.IapStore;

        // Players who have bought before get the store item matching their highest-priced
        // purchase, falling back to the default limited offer; everyone else gets the default
        // offer. If no highest-priced item exists, Init returns with the item left unset.
        if (AppFacade.Instance.GetDataManager().PlayerData.IsBuy)
        {
            IapItem maxIapItem = AppFacade.Instance.GetDataManager().GetMaxPriceIapItem();
            if (maxIapItem == null)
            {
                return;
            }
            IapItem tempIapItem = currentIapStore.GetIapItemContainsPurchasedItem(storeId, maxIapItem.productId);
            if (tempIapItem == null)
            {
                promotionItem.iapItem = currentIapStore.GetDefaultLimitedOfferIapItem(storeId);
            }
            else
            {
                promotionItem.iapItem = tempIapItem;
            }
        }
        else
        {
            promotionItem.iapItem = currentIapStore.GetDefaultLimitedOfferIapItem(storeId);
        }
		
		// isRemoveAds is true when ads are already removed or when the item is not a no-ads item;
		// a no-ads item offered to a player who still sees ads gives false.
		int noAds = Convert.ToInt32(promotionItem.iapItem.isNoAds);
        promotionItem.isRemoveAds = isRemove || !Convert.ToBoolean(noAds);
        promotionItem.dialog = this;
    }

    private void OnLimitSaleEnd()
    {
        Close();
    }
}
