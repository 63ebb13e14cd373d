/*
 * Subscription shop entry whose own Button opens the subscription dialog with the product's coin
 * count and item, after recording that the dialog was opened from the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopSubscriptionOpenDialog : ShopSaleItem
{
	protected override void Start()
	{
		Initialize();
		GetComponent<Button>().onClick.AddListener(ShowDialog);
	}

	protected override void OnDestroy()
	{
		GetComponent<Button>().onClick.RemoveListener(ShowDialog);
	}

	protected virtual void ShowDialog()
	{
        Debug.Log("+++ 1");
        int ccureentAbsUnlockLevel = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel;
        Debug.Log("+++ 2");
        string playerTag = AppFacade.Instance.GetDataManager().BusinessData.PlayerTag;
        Debug.Log("+++ 3");
        // Recorded before the dialog opens so that the success report in ShopSubscriptionItem
        // reads e_shop.
        AppFacade.Instance.GetDataManager().ShopData.SubDialogOpenStyle = PurchaseData.SubscriptionDialogOpenStype.e_shop;
        Debug.Log("+++ 4");
        // productCoins is parsed with Int32.Parse, which throws if it is not an integer.
        DialogController.instance.ShowDialog(DialogType.SubscriptionDialog, DialogShow.REPLACE_CURRENT, new DialogData(System.Int32.Parse(iapItem.productCoins), iapItem));
        Debug.Log("+++ 5");
    }
}
