/*
 * Counts finished sign-ins, stored in CPlayerPrefs, and may prompt for push notifications when the
 * SignFinished event fires. OpenPush and LocalNotificationToggleOpenPush both branch on the push
 * state from the ad manager. The first picks which permission dialog to show, and the second
 * handles the settings toggle by showing a dialog or requesting authentication.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using EventUtil;
using TalvoZa;

public class PushLogic : MonoBehaviour 
{
    /// <summary>
    /// Preferences key for the sign-in count, which persists across sessions.
    /// </summary>
    private const string signCountKey = "signCountKey";
    private int signedCount;
	
	void Start () 
    {
        signedCount = CPlayerPrefs.GetInt(signCountKey);
        Log.Info("签到次数 >>>> " + signedCount);
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.SignFinished, HandlePush);
    }
	
	private void OnDestroy () 
    {
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.SignFinished, HandlePush);
    }
	
	void Update () 
    {
		
	}

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, the prompt fires on the 1st and 2nd sign-in and
    /// then on each multiple of 7 (7, 14, 21 and so on).
    /// </summary>
    public void HandlePush()
    {
        signedCount++;
        Log.Info("finish sign " + signedCount);
        CPlayerPrefs.SetInt(signCountKey, signedCount);
        if (signedCount == 1 || signedCount== 2 || signedCount > 2 && signedCount % 7 == 0)
        {
            OpenPush();
        }
    }

    public static void OpenPush()
    {
        AdManager adManager = AppFacade.Instance.GetAdManager();

        int state = adManager.GetPushState();
            //state 0 是判定没认证,进入本界面就显示弹框提示； 1 是判定已认证，进入此界面，若未开启获取本地推送，才显示此弹框，若开启则不需出现弹框； 2 是判断,没有认证过，即便进入本界面也不出现弹框，需要点击推送提醒申请认证时才出现
            if (state == 0)
            {                
                DialogController.instance.ShowDialog(DialogType.PushDisAbleDialog);
            }
            else if (state == 1)
            {
                // In state 1, the dialog appears only when the stored "disableNotiKey" flag is
                // true; it defaults to false.
                bool check = CPlayerPrefs.GetBool("disableNotiKey", false);
                if (check)
                {
                    DialogController.instance.ShowDialog(DialogType.PushDialog);
                }
            }
            else if (state == 2)
            {
                DialogController.instance.ShowDialog(DialogType.PushDialog);
            }
      
    }

    /// <summary>
    /// Settings-toggle path: state 0 shows the continue dialog and opens settings, state 1 does
    /// nothing, and state 2 asks the native side for permission.
    /// </summary>
    public static void LocalNotificationToggleOpenPush()
    {
        AdManager adManager = AppFacade.Instance.GetAdManager();

        int state = adManager.GetPushState();
            //state 0 是判定没认证,进入本界面就显示弹框提示； 1 是判定已认证，进入此界面，若未开启获取本地推送，才显示此弹框，若开启则不需出现弹框； 2 是判断,没有认证过，即便进入本界面也不出现弹框，需要点击推送提醒申请认证时才出现
            if (state == 0)
            {
                DialogController.instance.ShowDialog(DialogType.PushContinueDialog);
                MonoSingleton<StaticUI>.Instance.ShowSetting(true);
            }
            else if (state == 1)
            {
            }
            else if (state == 2)
            {
                Log.Info("申请原生端权限>>>>");
                AppFacade.Instance.GetAdManager().RequestPushAuthentication();
            }
    }

    public static void RemovePush()
    {
        IronSourceAgent.RemovePushAuthentication();
    }
}
