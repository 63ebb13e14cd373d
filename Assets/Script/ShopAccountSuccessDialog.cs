/*
 * Confirmation shown after a piggy-bank payout. RefreshData fills the localized "Gift_Dialog_Des"
 * text with dialogData.coin, skipping the text if none is assigned. Claim hides its button, closes
 * the dialog and raises PiggyBankFinish.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopAccountSuccessDialog : Dialog
{
    public Text TextDescription;
    public GameObject ButtonClaim;

    public override void RefreshData()
    {
        base.RefreshData();

        if (TextDescription == null)
        {
            return;
        }

        TextDescription.text = string.Format(Language.Get("Gift_Dialog_Des"), dialogData.coin);
    }


   

    public void Claim()
    {

        ButtonClaim.SetActive(false);
        Close();
        // Raised after Close, so listeners run once this dialog has begun closing.
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PiggyBankFinish);
    }
}
