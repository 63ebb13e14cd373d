/*
 * Collects an email address typed twice and checks both copies against a pattern and against each
 * other. If both checks pass, it stores the address through the email gather manager and replaces
 * this dialog with the Gift dialog, passing the manager's reward coin count. Show only fills the
 * reward label before the base class displays the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 弹出领取优惠券界面
/// </summary>
public class MailGiftDialog : Dialog
{
    public InputField Email1Editor;
    public InputField Email2Editor;
    public Text RewardCoinText;

    /// <summary>
    /// Show对话框
    /// </summary>
    public override void Show()
    {
        if (RewardCoinText != null)
        {
            RewardCoinText.text = "x" + AppFacade.Instance.GetEmailGatherManager().GetRewardCoins();
        }

        // 调用基础类显示对话框
        base.Show();
    }

    /// <summary>
    /// 点击确认邮箱
    /// </summary>
    public void OnConfirm()
    {
        string email_1st = Email1Editor.text;
        string email_2nd = Email2Editor.text;

        // Format is checked before equality, so a mismatched pair in which either entry is
        // malformed gets the format toast, not the mismatch toast.
        if (!CheckEMailValidly(email_1st) || !CheckEMailValidly(email_2nd))
        {
            Toast.instance.ShowMessage("Please input right eMail address!", 1.5f, ToastPositionEnum.low);
            return;
        }
        if (!email_1st.Equals(email_2nd))
        {
            Toast.instance.ShowMessage("Different eMail address, please check!", 1.5f, ToastPositionEnum.low);
            return;
        }

        // The address is stored before the Gift dialog opens, and the reward count is read from
        // the manager at that moment.
        AppFacade.Instance.GetEmailGatherManager().SetUserEmail(email_1st);
        
        // 邮件奖励
        DialogController.instance.ShowDialog(DialogType.Gift, DialogShow.REPLACE_CURRENT, new DialogData(
                AppFacade.Instance.GetEmailGatherManager().GetRewardCoins()));
    }

    // 验证邮箱格式
    private bool CheckEMailValidly(string eMail)
    {
        if(eMail == null || eMail == string.Empty)
        {
            return false;
        }
        string emailRegex = "^([\\w-\\.]+)@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([\\w-]+\\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\\]?)$";
        if(!System.Text.RegularExpressions.Regex.IsMatch(eMail, emailRegex))
        {
            return false;
        }
        return true;
    }
}
