/*
 * Looks up in-app purchase stores and their items from configuration. IapStoreList picks a store
 * for a campaign and falls back to a default index. Each IapStore holds several IapItemLists keyed
 * by id, resolved through GetStoreById, which most queries here use. An item may carry an
 * attacthItem of the same type, and the queries return either the base item or swap in that
 * attached one. Most queries hide an offer once it or its attached item has been bought, with
 * exceptions for coupons, limit sales and some subscription cases; iapType and piggyround are
 * parsed with int.Parse, which throws FormatException on non-numeric text.
 */
using System.Collections.Generic;
using UnityEngine;

public class IapStoreList
{
	public IapStoreList()
	{
	}
    public string defaultStoreId { get; set; }
    public List<IapStore> listStore { get; set; }

    /// <summary>
    /// Returns the first store whose iapCampaign occurs, case-insensitively, inside the campaign
    /// text. A store with an empty iapCampaign matches any non-empty campaign, because every string
    /// contains the empty string.
    /// </summary>
    public IapStore GetIapStoreByCampaign(string campaign)
	{
        IapStore iapStore = null;
        if(!string.IsNullOrEmpty(campaign))
        {
            iapStore = listStore.Find(x => (campaign.ToLower()).Contains(x.iapCampaign.ToLower()));
        }
        if (string.IsNullOrEmpty(campaign) || iapStore == null)
        {
            // defaultStoreId is a list position capped at the last store. With "5" and three
            // stores, store 2 is returned. Convert.ToInt32 gives 0 for null and throws on
            // non-numeric text.
            var tem = System.Convert.ToInt32(defaultStoreId);
            return listStore[(tem < listStore.Count ? tem : (listStore.Count - 1))];
        }
        return iapStore;
	}
}

public class IapStore
{
	public IapStore()
	{
	}
    public string id { get; set; }
    public string iapCampaign { get; set; }
    public string iapPopupOrder { get; set; }

    public string SpecialOfferPopupMaxTime { get; set; }
    public string SpecialOfferPopupBeginLevel { get; set; }
    public string SpecialOfferPopupDailyLevel { get; set; }
    public string SpecialOfferPopupCompleteLevel { get; set; }
    public string SpecialOfferPopupGapDay { get; set; }
    public string SpecialOfferPopupWrongTime { get; set; }
    public string SpecialOfferChangeAfterDays { get; set; }
    public string SpecialOfferChangePopupTimes { get; set; }

    public string LimitedOfferExistTime { get; set; }
    public string LimitedOfferGapTime { get; set; }
    public string DefaultLimitedOffer { get; set; }
    public string SaleSloganShowLevel { get; set; }


    public List<IapItemList> listStore { get; set; }

    public string[] PercentArray { get; set; }

    public string PiggyBankMaxCount { get; set; }

	/// <summary>
	/// Searches only the first list whose id equals storeId, checking each item's productId and
	/// then its attached item's. It returns null as soon as that list holds no match, without
	/// looking at later lists.
	/// </summary>
	public IapItem GetIapItemById(string storeId, string itemId)
	{
        for(int i=0;i<listStore.Count;i++)
        {
            if(listStore[i].id.Equals(storeId))
            {
                for (int j = 0; j < listStore[i].listItems.Count; j++)
                {
                    IapItem tem = listStore[i].listItems[j];
                    if (tem.productId.Equals(itemId))
                    {
                        return tem;
                    }
                    else if (tem.attacthItem != null && tem.attacthItem.productId.Equals(itemId))
                    {
                        return tem.attacthItem;
                    }
                }
                return null;
            }
        }

        return null;
	}

    public IapItemList GetIapItemListByIndex(int index)
	{
        // An index past the end falls back to the first list rather than failing.
        return index >= listStore.Count ? listStore[0] : listStore[index];
	}

    public bool IsContainsStoreId(string storeId)
	{
        for (int i = 0; i < listStore.Count; i++)
        {
            if (listStore[i].id.Equals(storeId))
            {
                return true;
            }
        }
        return false;
	}

    /// <summary>
    /// Item types 2 through 50 other than subscription are left out once the item or its attached
    /// item has been bought. Every other type is always kept, and base items are returned as they
    /// are.
    /// </summary>
    public List<IapItem> GetNoAttatchItemsById(string id)
    {
        List<IapItem> returnList = new List<IapItem>();
        List<IapItem> tem = GetStoreById(id);
        for (int i = 0; i < tem.Count; i++)
        {
            var iapType = (IapType)int.Parse(tem[i].iapType);
            if ((int)iapType >= 2 && (int)iapType <= 50 && iapType != IapType.e_Subscription)
            {
                if (tem[i].isPurchaserSucceed)
                {
                    continue;
                }
                else if (tem[i].attacthItem != null && tem[i].attacthItem.isPurchaserSucceed)
                {
                    continue;
                }
            }
            returnList.Add(tem[i]);
        }
        return returnList;
    }

    public List<IapItem> GetAttacthItemsById(string id)
    {
        List<IapItem> returnList = new List<IapItem>();
        List<IapItem> tem = GetStoreById(id);
        for (int i = 0; i < tem.Count; i++)
        {
            var iapType = (IapType)int.Parse(tem[i].iapType);
            if ((int)iapType >= 2 && (int)iapType <= 50 && iapType != IapType.e_Subscription)
            {
                if (tem[i].isPurchaserSucceed)
                {
                    continue;
                }
                else if (tem[i].attacthItem != null && tem[i].attacthItem.isPurchaserSucceed)
                {
                    continue;
                }
            }
            // Same purchase filter as GetNoAttatchItemsById, but an item that has an attached item
            // is replaced by that attached item.
            if (tem[i].attacthItem != null)
            {
                returnList.Add(tem[i].attacthItem);
            }
            else
            {
                returnList.Add(tem[i]);
            }
            
        }
        return returnList;
    }

    /// <summary>
    /// Counts only types 2 through 50. When isSubscription is false, a subscription item counts
    /// whether bought or not. Otherwise it passes the same purchase filter as the rest: an item
    /// drops out if it or its attached item was bought.
    /// </summary>
    public int GetSaleItemsCount(string id, bool isSubscription)
    {
        var itemCount = 0;
        List<IapItem> tem = GetStoreById(id);
        for (int i = 0; i < tem.Count; i++)
        {
            var iapType = (IapType)int.Parse(tem[i].iapType);
            if ((int)iapType >= 2 && (int)iapType <= 50)
            {
                if (!isSubscription && iapType == IapType.e_Subscription)
                {
                    itemCount++;
                    continue;
                }

                if (tem[i].isPurchaserSucceed)
                {
                    continue;
                }
                else if (tem[i].attacthItem != null && tem[i].attacthItem.isPurchaserSucceed)
                {
                    continue;
                }
                itemCount ++;
            }
        }
        return itemCount;
    }

    /// <summary>
    /// If several lists share the id, the last one wins, because the loop does not stop at a match.
    /// An unknown id falls back to the first list's items.
    /// </summary>
    public List<IapItem> GetStoreById(string id)
    {
        List<IapItem> tem = null;
        for (int i = 0; i < listStore.Count; i++)
        {
            if (listStore[i].id.Equals(id))
            {
                tem = listStore[i].listItems;
            }
        }
        if (tem == null)
        {
            tem = listStore[0].listItems;
        }
        return tem;
    }

    public IapItem GetPromoteNoAttatchItemsByIapType(string id, IapType promotionType)
    {
        List<IapItem> tem = GetStoreById(id);
        
        if (promotionType == IapType.e_LimitSale)
        {
            // A limit sale returns the first item of that type whether or not it was bought.
            return tem.Find(x => x.iapType.Equals(System.Convert.ToString((int)promotionType)));
        }

        for (int i = 0; i < tem.Count; i++)
        {
            var iapType = (IapType)int.Parse(tem[i].iapType);
            if (iapType == promotionType && !tem[i].isPurchaserSucceed)
            {
                return tem[i];
            }
        }
        return null;
    }
    public IapItem GetPromoteAttatchItemsByIapType(string id, IapType promotionType)
    {
        List<IapItem> tem = GetStoreById(id);

        if (promotionType == IapType.e_LimitSale)
        {
            return tem.Find(x => x.iapType.Equals(System.Convert.ToString((int)promotionType)));
        }
        for (int i = 0; i < tem.Count; i++)
        {
            // When an item has an attached item, only the attached one is tested, and the base
            // item is skipped.
            if (tem[i].attacthItem != null)
            {
                var iapType = (IapType)int.Parse(tem[i].attacthItem.iapType);
                if (iapType == promotionType && !tem[i].attacthItem.isPurchaserSucceed)
                {
                    return tem[i].attacthItem;
                }
            }
            else
            {
                var iapType = (IapType)int.Parse(tem[i].iapType);
                if (iapType == promotionType && !tem[i].isPurchaserSucceed)
                {
                    return tem[i];
                }
            }
        }
        return null;
    }

	/// <summary>
	/// Among items with the given id, a coupon is always returned, and a subscription is returned
	/// when isSubsciption is false. Anything else is returned only if not yet bought; a bought one
	/// lets the search go on to later items with the same id.
	/// </summary>
	public IapItem GetPromoteNoAttatchItemsById(string id, string itemId, bool isSubsciption)
    {
        
        List<IapItem> tem = GetStoreById(id);
        for (int i = 0; i < tem.Count; i++)
        {
            if (tem[i].id.Equals(itemId))
			{
                if (int.Parse(tem[i].iapType) == (int)IapType.e_Coupon)
                {
                    return tem[i];
                }
				else if (int.Parse(tem[i].iapType) == (int)IapType.e_Subscription && !isSubsciption)
				{
					return tem[i];
				}
				else if (!tem[i].isPurchaserSucceed)
				{
					return tem[i];
				}
            }
        }
        return null;
    }
    public IapItem GetPromoteItemsById(string storeid, string itemId, bool isSubsciption)
    {
        List<IapItem> tem = GetStoreById(storeid);
        for (int i = 0; i < tem.Count; i++)
        {
			if (tem[i].id.Equals(itemId))
			{
                if (int.Parse(tem[i].iapType) == (int)IapType.e_Coupon)
                {
                    return tem[i];
                }
                else if (int.Parse(tem[i].iapType) == (int)IapType.e_Subscription && !isSubsciption)
                {
                    return tem[i];
                }
                else if (tem[i].attacthItem != null)
				{
					// An item with an attached item yields that attached item only when neither it
					// nor the base item has been bought.
					if (!tem[i].attacthItem.isPurchaserSucceed && !tem[i].isPurchaserSucceed)
					{
						return tem[i].attacthItem;
					}
				}
                else if (!tem[i].isPurchaserSucceed)
                {
                    return tem[i];
                }
			}
    	}
        return null;
    }

    public IapItem GetIapItemContainsPurchasedItem(string id, string productId)
    {
        List<IapItem> tem = GetStoreById(id);
        for (int i = 0; i < tem.Count; i++)
        {
            // Returns the first item whose preBuyId collection lists productId. Items with a null
            // preBuyId are skipped.
            if (tem[i].preBuyId != null && System.Linq.Enumerable.Contains(tem[i].preBuyId, productId))
            {
                return tem[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Matches DefaultLimitedOffer against each item's productId and then its attached item's,
    /// returning whichever matches first.
    /// </summary>
    public IapItem GetDefaultLimitedOfferIapItem(string id)
    {
        List<IapItem> tem = GetStoreById(id);
        for (int i = 0; i < tem.Count; i++)
        {
            if (tem[i].productId.Equals(DefaultLimitedOffer))
            {
                return tem[i];
            }
            else if(tem[i].attacthItem != null && tem[i].attacthItem.productId.Equals(DefaultLimitedOffer))
            {
                return tem[i].attacthItem;
            }
        }
        return null;
    }

    /// <summary>
    /// Collects every piggy-bank item whose piggyround parses to the given level; the result is
    /// empty when none do.
    /// </summary>
    public List<IapItem> GetPiggyBankIapItem(string storeId, int level)
    {
        List<IapItem> tem = GetStoreById(storeId);
        List<IapItem> temList = new List<IapItem>();
		for (int i = 0; i < tem.Count; i++)
        {
            if (int.Parse(tem[i].iapType) == (int)IapType.e_PiggyBank && int.Parse(tem[i].piggyround) == level)
            {
                temList.Add(tem[i]);
            }
        }
        return temList;
    }

    /// <summary>
    /// Reads the store from the business config rather than from this instance, and returns false
    /// at once if there is none or the player already subscribes. Otherwise it scans the sale list
    /// for subscription items with valid start and end dates. It reports whether any has UTC now
    /// strictly between them, giving that item through iapItem.
    /// </summary>
    public bool MapSlideShowSunscription(out IapItem iapItem)
    {
        IapStore store = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.IapStore;
		bool isSub = AppFacade.Instance.GetDataManager().PlayerData.IsSubscription;
        iapItem = null;
        if (store == null || isSub)
        {
            return false;
		}

        var isShowSub = false;
        var storeId = AppFacade.Instance.GetDataManager().ShopData.StoreId;
        // A player with ads removed sees the attached items; any other player sees the base items.
        var listSaleItems = AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd ?
                           store.GetAttacthItemsById(storeId) : store.GetNoAttatchItemsById(storeId);
        for (int i = 0; i < listSaleItems.Count; i++)
        {
			var iapType = (IapType)int.Parse(listSaleItems[i].iapType);

            if(iapType == IapType.e_Subscription)
			{
                if (!XUtils.IsValidDate(listSaleItems[i].startTime) ||
                    !XUtils.IsValidDate(listSaleItems[i].endTime))
                    continue;

                var startTime = System.Convert.ToDateTime(listSaleItems[i].startTime);
                var endTime = System.Convert.ToDateTime(listSaleItems[i].endTime);
                if (System.DateTime.UtcNow > startTime && System.DateTime.UtcNow < endTime)
                {
                    iapItem = listSaleItems[i];
                    isShowSub = true;
                    // The loop keeps going after a match, so when several subscriptions are live
                    // the last one in the list ends up in iapItem.
                    continue;
                }
			}
        }

	    return isShowSub;
    }
}
public class IapItemList
{
	public IapItemList()
    {
    }
    public string id { get; set; }
    public List<IapItem> listItems { get; set; }
}
