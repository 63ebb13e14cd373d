/*
 * Shows a purchase-success message with a gift coin count taken from the dialog data. On claim it
 * hides the button, raises ClaimCoinDialogClose and closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopSuccessDialog : Dialog
{
    public Text description;
    public GameObject claimButton;
    int giftCoins;
    protected override void Start()
    {
        base.Start();
    }

    public override void RefreshData()
    {
        base.RefreshData();
        giftCoins = 25; //默认赠送25
        // The count shown always comes from dialogData.coin. A value of zero or less clears the
        // description instead of formatting it.
        giftCoins = this.dialogData.coin;
        if (description == null)
            return;
        if (giftCoins > 0)
            description.text = string.Format(Language.Get("Gift_Dialog_Des"), giftCoins);
        else
            description.text = string.Empty;
    }

    public void Claim()
    {
        claimButton.SetActive(false);
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ClaimCoinDialogClose);
        Close();
    }
}
