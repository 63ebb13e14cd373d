/*
 * Shows the piggy bank purchase offer: the bank's coins scaled by a configured multiplier, a
 * percent-more figure measured against the price, and a cat sprite chosen by bank level. Start
 * wires the buy button and the purchase result events, and OnDestroy removes them again, then
 * destroys any spawned coin objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPiggyBankItem : ShopBaseItem
{
	public Text textMultiple;
	public Text textMore;
	public Text textCoins;
	public Sprite[] sprites;
	public Image imageCat;
	
	public GameObject imageMore;
	protected override void Start()
	{
		Initialize();
		GetComponentInChildren<Button>().onClick.AddListener(BuyProduct);
		EventUtil.EventDispatcher.AddEventListener<IapItem>(GlobalEvents.PurchaseSuccessful, OnPurchaseSucceed);
		EventUtil.EventDispatcher.AddEventListener(GlobalEvents.PurchaseFailed, OnPurchaseFailed);
	}


	protected override void OnDestroy()
	{
		GetComponentInChildren<Button>().onClick.RemoveListener(BuyProduct);
		EventUtil.EventDispatcher.RemoveEventListener<IapItem>(GlobalEvents.PurchaseSuccessful, OnPurchaseSucceed);
		EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.PurchaseFailed, OnPurchaseFailed);

		int coinCount = coinList.Count;
		for (int i = 0; i < coinCount; i++)
		{
			GameObject go = coinList.Pop();
			if (go && (go != null))
			{
				GameObject.Destroy(go);
			}
		}
	}

	protected override void Initialize()
	{
		base.Initialize();
		int level = AppFacade.Instance.GetDataManager().PiggyBankData.Level;
		int coins = AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance;
		textMultiple.text = iapItem.piggybankmultiple;
		// Example: a balance of 500 with multiplier "2" shows 1000.
		textCoins.text = (coins * int.Parse(iapItem.piggybankmultiple)).ToString();
		textMore.text = CaculateSaleMore();

		// The level indexes sprites directly, so the array needs an entry for every level.
		imageCat.sprite = sprites[level];
		if (coins < int.Parse(iapItem.piggybankadjustcoins))
		{
			// Below the threshold the badge is hidden and nothing here shows it again.
			imageMore.SetActive(false);
		}
	}

	protected override void ShowSuccessDialog()
	{
		int coins = AppFacade.Instance.GetDataManager().PiggyBankData.CreditBalance;

		// Zeroed after being read, so the amount recorded by the last claim is shown in only one
		// success dialog.
		AppFacade.Instance.GetDataManager().PiggyBankData.CreditBalance = 0;
		DialogController.instance.ShowDialog(DialogType.ShopSuccessDialog, DialogShow.REPLACE_CURRENT, new DialogData(coins, iapItem));
		ReportDataManager.IAPSuccessPopup(iapItem);
	}

	string CaculateSaleMore()
	{
		int coins = AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance;
		float price = float.Parse(iapItem.productDollarPrice, System.Globalization.CultureInfo.InvariantCulture);
		// Example: 500 coins, multiplier 2 and a price of 2.99 give 1000/598 = 1.672, which
		// becomes 67%.
		int percent = Mathf.FloorToInt((coins * int.Parse(iapItem.piggybankmultiple) / (200 * price) - 1) * 100);
		return string.Format("{0}%", percent);
	}

	public void Reset()
	{
		// Re-runs Initialize so the texts and sprite pick up the current bank balance and level.
		Initialize();
	}
}
