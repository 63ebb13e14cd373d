/*
 * Handles the notification permission dialogs. Cancelling reports the notification toggle as off.
 * Confirming asks the ad manager for push permission unless GetPushState already returns 1, in
 * which case it only clears the "disableNotiKey" flag. The disable path swaps this dialog for
 * PushContinueDialog, whose continue button hides the settings slide and requests permission.
 */
using TalvoZa;
using EventUtil;

public class PushDialog : Dialog
{
    public override void CloseButton()
    {
        // Fired before base.CloseButton so listeners switch the toggle off while the dialog still
        // exists.
        EventDispatcher.TriggerEvent<bool>(GlobalEvents.NotiToggleChanged, false);
        base.CloseButton();
    }

    public void OnSureClick()
    {
        Log.Info("原生通知申请权限");
        AdManager ad = AppFacade.Instance.GetAdManager();
        int state = ad.GetPushState();
        if (state != 1)
        {
            AppFacade.Instance.GetAdManager().RequestPushAuthentication();
        }
        else
        {
            CPlayerPrefs.SetBool("disableNotiKey", false);
        }
        Close();
    }


    public void OnDisableSureClick() {
        // REPLACE_CURRENT puts the follow-up dialog in this one's place instead of stacking it.
        DialogController.instance.ShowDialog(DialogType.PushContinueDialog, DialogShow.REPLACE_CURRENT);
    }

    public void OnContinueClick()
    {
        EventDispatcher.TriggerEvent<bool>(GlobalEvents.OnSettingSlideShow, false);
        
        Log.Info("continue原生通知申请权限");
        AppFacade.Instance.GetAdManager().RequestPushAuthentication();
        Close();
    }
}
