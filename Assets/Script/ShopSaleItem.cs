/*
 * Sale item that fills its coin and bonus texts when they are assigned, and shows hint markers
 * only for the two hint promotion types. It shows remove-ads markers only while isRemoveAds is
 * false. After a successful purchase it advances the promotion popup progress when the bought
 * product is the next promoted item.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopSaleItem : ShopBaseItem
{
	public Text textCoins;
	public Text textPercentMore;
	public GameObject[] freeHintObjects;
	public GameObject[] removeAdsObjects;
	public bool isShopItem = false;

	protected override void Initialize()
	{
		base.Initialize();
		if (textCoins != null)
		{
			textCoins.text = iapItem.productCoins;
		}

		if (textPercentMore != null)
		{
			textPercentMore.text = iapItem.percentMore;
		}

		// iapType is a numeric string cast to IapType, and int.Parse throws if it is not a number.
		IapType type = (IapType)int.Parse(iapItem.iapType);
		if (type == IapType.e_Promotion_FreeHint || type == IapType.e_Promotion_HalfHint)
		{
			SetHintObjectActive(true);
		}
		else
		{
			SetHintObjectActive(false);
		}

		SetRemoveAdsObjectActive(!isRemoveAds);
	}

	private void SetHintObjectActive(bool active)
	{
		for (int i = 0; i < freeHintObjects.Length; i++)
		{
			freeHintObjects[i].SetActive(active);
		}
	}

	private void SetRemoveAdsObjectActive(bool active)
	{
		for (int i = 0; i < removeAdsObjects.Length; i++)
		{
			removeAdsObjects[i].SetActive(active);
		}
	}

	override protected void OnPurchaseSucceed(IapItem item)
	{
		base.OnPurchaseSucceed(item);

		IapStore store = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.IapStore;
		IapItem promoteItem = PromoteController.Instance.GetNextPromoteItemType(store);
		// When there is no next promoted item, the progress is left alone.
		if (promoteItem != null && item.productId.Equals(promoteItem.productId))
		{
			PromoteController.Instance.AddPopupProgress();
		}

	}

    protected override void ReportData()
    {
		// Clicks are reported only for items whose isShopItem flag is false.
		if (!isShopItem)
		{
			string abConfig = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.GetCurrentUserConfig().ConfigName;
			ReportDataManager.PormationShopItemButtonClick(abConfig, AppFacade.Instance.GetDataManager().ShopData.GroupId, iapItem);
		}
    }
}
