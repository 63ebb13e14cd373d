/*
 * Reacts to scene loads and app focus changes to refresh app state. Loading Login or PlayScene
 * re-initializes ads, and may also send a notification, finish a queued async task or react to a
 * notification launch. Regaining focus after more than two hours away closes any open dialog,
 * reloads Login, refetches server config and re-initializes the login-per-day and login-per-time
 * trackers. Away time counts from the last loss of focus, or from Start if focus was never lost.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AppResetDataManager : MonoBehaviour
{
    private DateTime playergoHomeDateTime;

    private void Start()
    {
        playergoHomeDateTime = System.DateTime.Now;
        // Subscribed in Start, so scene loads that happen before Start runs are not handled here.
        SceneManager.sceneLoaded += OnSceneWasLoaded;
    }

    void OnSceneWasLoaded(Scene scene, LoadSceneMode mode)
    {
        // Switches on the active scene's name rather than the loaded scene passed in, so under
        // additive loading the two can differ.
        switch (SceneManager.GetActiveScene().name)
        {
            case "Login":
                AppFacade.Instance.GetLocalNotificationManager().SendNotificationAWord();
                if (AppFacade.Instance.GetDataManager().ProcessData.DoFbLoginDialogShowQueueFinish)
                {
                    // The flag is cleared before reporting completion so the task is reported done
                    // only once per time the flag is set.
                    AppFacade.Instance.GetDataManager().ProcessData.DoFbLoginDialogShowQueueFinish = false;
                    AppFacade.Instance.GetAsyncTaskManager().OnAsyncTaskDone("FbLoginDialogShowQueue", 0);
                }
                AppFacade.Instance.GetAdManager().Init();
                break;
            case "PlayScene":
                if (AppFacade.Instance.GetDataManager().LevelData.gameMode == LevelData.GameMode.Classic)
                {
                    GetAppStartFrom();
                }
                AppFacade.Instance.GetAdManager().Init();
                break;
            default:
                break;
        }
    }

    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            AppFacade.Instance.GetLocalNotificationManager().SendNotificationAWord();
            TimeSpan ts = DateTime.Now.Subtract(playergoHomeDateTime);
            // Example: focus lost at 10:00 and regained at 12:30 gives 2.5 hours, which resets;
            // exactly 2 hours does not.
            if (ts.TotalHours > 2)
            {
                ReSetData();
            }
            ReportDataManager.Backtogame();
        }
        else
        {
            // Records when the player left, which the focus-regained branch measures from.
            playergoHomeDateTime = System.DateTime.Now;
        }
    }

    /// <summary>
    /// Same as ResetData except it first closes the currently shown dialog.
    /// </summary>
    void ReSetData()
    {
        if (DialogController.instance.current)
        {
            DialogController.instance.current.Close();
        }
        AppFacade.Instance.GetSceneLoadManager().LoadSceneAsync("Login", LoadSceneMode.Single);
        // The callback ignores the ok result and runs its refresh either way.
        new ServerConfigLoadUtils().GetServerConfig(WWWFormUtils.GetMainForm(), (ok) =>
        {
            AppFacade.Instance.GetUpdateWordBankManager().CheckWordBankNeedUpdate();
            LoginPerDay.Init();
            LoginPerTime.Init();
        });
        // Runs right after the async Login load is started, so it searches objects still present
        // before that load finishes.
        ResetDataIn2Hours();
    }

    public void ResetData()
    {
        AppFacade.Instance.GetSceneLoadManager().LoadSceneAsync("Login", LoadSceneMode.Single);
        new ServerConfigLoadUtils().GetServerConfig(WWWFormUtils.GetMainForm(), (ok) =>
        {
            AppFacade.Instance.GetUpdateWordBankManager().CheckWordBankNeedUpdate();
            LoginPerDay.Init();
            LoginPerTime.Init();
        });
        ResetDataIn2Hours();
    }

    private void ResetDataIn2Hours()
    {
        ActivitysManager activitysManager = FindObjectOfType<ActivitysManager>();
        if (activitysManager)
        {
            activitysManager.LoadSerConfig();
        }
    }

    private void GetAppStartFrom()
    {
        int notificationBackId = IronSourceAgent.GetNotificationBackId();
        // Ids 1 to 3 show the answer dialog; any nonzero id, e.g. 4, is reported as a notice
        // click.
        if (notificationBackId == 1 || notificationBackId == 2 || notificationBackId == 3)
        {
            DialogController.instance.ShowDialog(DialogType.AnswerDialog);
        }
        if (notificationBackId != 0)
        {
            ReportDataManager.LocalNoticeClick();
        }
    }
}
