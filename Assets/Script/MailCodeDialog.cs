/*
 * Shows a dialog where the player enters a code, prefilled from the dialog's "code" extra when
 * present, next to the stored email and the reward coin count from the email gather manager.
 * Claiming sends the entered text to GetCodeGift; a Success result replaces this dialog with the
 * Gift dialog carrying the returned number, and the error callback shows its message as a toast.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 优惠券对话框
/// </summary>
public class MailCodeDialog : Dialog
{
    public InputField CodeEditor;
    public Text EmailText;
    public Text RewardCoinText;

    /// <summary>
    /// Show对话框
    /// </summary>
    public override void Show()
    {
        // The editor keeps whatever text it already has unless dialogParams carries a "code"
        // extra.
        string code = null;
        if (dialogParams != null) {
            code = dialogParams.getExtraString("code", null);
        }
        if (code != null) {
            CodeEditor.text = code;
        }

        if(EmailText != null)
        {
            EmailText.text = AppFacade.Instance.GetEmailGatherManager().GetEmail();
        }
        if(RewardCoinText != null)
        {
            // The count gets an x prefix, so 50 coins shows as "x50".
            RewardCoinText.text = "x" + AppFacade.Instance.GetEmailGatherManager().GetRewardCoins();
        }

        // 调用基础类显示对话框
        base.Show();
    }

    /// <summary>
    /// 点击领取事件
    /// </summary>
    public void OnClaim()
    {
        ReportDataManager.MailCodeClaimClick();
        string email = CodeEditor.text;
        // Text shorter than two characters, such as a single "A", is rejected here with a toast,
        // and no request is made.
        if (email == null || email.Length < 2) {
            Toast.instance.ShowMessage("Please input valid code!", 1.5f, ToastPositionEnum.low);
            return;
        }

        AppFacade.Instance.GetEmailGatherManager().GetCodeGift(email, delegate (CodeType codetype, int number) {
            switch (codetype)
            {
                case CodeType.Success:
                    DialogController.instance.ShowDialog(DialogType.Gift, DialogShow.REPLACE_CURRENT, new DialogData(number));
                    break;
                default:
                    break;
            }
        },
        delegate(string error) {
            Toast.instance.ShowMessage(error, 1.5f, ToastPositionEnum.low);
        });
    }
}
