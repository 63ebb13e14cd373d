/// <summary>
/// Piggy bank offer that opens the account success dialog instead of the shop one after purchase,
/// clears CreditBalance the same way, and records no player click.
/// </summary>
public class ShopPoggyBankAccountItem : ShopPiggyBankItem
{
	protected override void ShowSuccessDialog()
	{
		int coins = AppFacade.Instance.GetDataManager().PiggyBankData.CreditBalance;
		AppFacade.Instance.GetDataManager().PiggyBankData.CreditBalance = 0;
		DialogController.instance.ShowDialog(DialogType.ShopAccountSuccessDialog, DialogShow.REPLACE_CURRENT, new DialogData(coins, iapItem));
		ReportDataManager.IAPSuccessPopup(iapItem);
	}

	protected override void RecordPlayerClick()
	{
		// do nothing
	}
}
