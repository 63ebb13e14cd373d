/*
 * Shows a reward amount and credits it whenever the dialog closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardedVideoDialog : Dialog
{
    public Text amountText;
    public Text messageText;

    public void SetAmount(int amount)
    {
        amountText.text = amount.ToString();
        // The message text's current content serves as the format string, with the amount filling
        // its first placeholder.
        messageText.text = string.Format(messageText.text, amount);
    }

    public void Claim()
    {
        Close();
        
        Sound.instance.PlayButton(Sound.Button.Default);
    }

    public override void Close()
    {
        base.Close();
        // The amount is read back by parsing amountText, so SetAmount must run first. Every close
        // path credits it, not only Claim.
        AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(int.Parse(amountText.text));
    }
}
