/*
 * Registers the app's managers on AppFacade in a fixed order inside a coroutine, raising the
 * loading text from 40 to 65 between groups and recording a stopwatch mark at each step. Only the
 * data manager's Init is awaited; the resource and business managers are initialised right after
 * being added, and the rest are only added. Facebook and Firebase are registered separately in
 * InitFB. Facebook's completion sets FBFinished on the scene's AppConnectSer, which is one of the
 * three flags gating that component's server-finished callback.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Security.Cryptography;
using Facebook.Unity;


public class AppSDK 
{
    /// <summary>
    /// 初始化SDK
    /// </summary>
    public static IEnumerator Init()
    {
        NETSubTimeUtils.StopWatchRecord("Startapp DataManager Init");

        //控制数据
        yield return AppFacade.Instance.AddManager<DataManager>("DataManager").Init();


        NETSubTimeUtils.StopWatchRecord("Startapp DataManager Init end");
        // Each SetLoadText yield advances the shown progress, moving through 40, 43, 45, 50, 55,
        // 60 and 65 over the method.
        yield return CUtils.SetLoadText(40);

        NETSubTimeUtils.StopWatchRecord("Startapp init 40");
        AppFacade.Instance.AddManager<DownLoadManager>("DownloadManager");

        // Unlike the managers added later, ResourceManager and BusinessConfigManager are
        // initialised immediately after being added.
        AppFacade.Instance.AddManager<ResourceManager>("ResourceManager").Initialize();
        NETSubTimeUtils.StopWatchRecord("Startapp init ResourceManager");

        yield return CUtils.SetLoadText(43);


        NETSubTimeUtils.StopWatchRecord("Startapp init 43");
        AppFacade.Instance.AddManager<BusinessConfigManager>("BusinessManager").Initilize();
        NETSubTimeUtils.StopWatchRecord("Startapp init BusinessConfigManager");
        yield return CUtils.SetLoadText(45);

        NETSubTimeUtils.StopWatchRecord("Startapp init 45");

        AppFacade.Instance.AddManager<AppsflyerManager>("AppsflyerManager");
        AppFacade.Instance.AddManager<ReportDataManager>("ReportDataManager");

        AppFacade.Instance.AddManager<PurchaserManager>("PurchaserManager");
        NETSubTimeUtils.StopWatchRecord("Startapp init PurchaserManager");

        yield return CUtils.SetLoadText(50);
        NETSubTimeUtils.StopWatchRecord("Startapp init 50");
        AppFacade.Instance.AddManager<SceneLoadManager>("SceneLoadManager");

        AppFacade.Instance.AddManager<UpdateWordBankManager>("UpdateWordBankManager");

        AppFacade.Instance.AddManager<LanguageManager>("LanguageManager");
        NETSubTimeUtils.StopWatchRecord("Startapp init LanguageManager");
        yield return CUtils.SetLoadText(55);

        NETSubTimeUtils.StopWatchRecord("Startapp init 55");

        AppFacade.Instance.AddManager<AdManager>("AdManager");
        NETSubTimeUtils.StopWatchRecord("Startapp init AdManager");
        AppFacade.Instance.AddManager<LocalNotificationManager>("LocalNotificationManager");
        AppFacade.Instance.AddManager<AppResetDataManager>("AppResetDataManager");

        AppFacade.Instance.AddManager<ActivitysManager>("ActivitysManager");
        NETSubTimeUtils.StopWatchRecord("Startapp init ActivitysManager");
        yield return CUtils.SetLoadText(60);

        NETSubTimeUtils.StopWatchRecord("Startapp init 60");

        AppFacade.Instance.AddManager<TimersManager>("TimerManager");
        AppFacade.Instance.AddManager<com.adjust.sdk.Adjust>("AdjustManager");


        AppFacade.Instance.AddManager<DataSyncManager>("DataSyncManager");
        NETSubTimeUtils.StopWatchRecord("Startapp init DataSyncManager");
        yield return CUtils.SetLoadText(65);

        NETSubTimeUtils.StopWatchRecord("Startapp init 65");

        AppFacade.Instance.AddManager<AsyncTaskManager>("AsyncTaskManager");

        AppFacade.Instance.AddManager<RetentionLogic>("RetentionTaskManager");

        AppFacade.Instance.AddManager<EventQuestManager>("EventQuestManager");

		AppFacade.Instance.AddManager<EmailGatherManager>("EmailGatherManager");
		NETSubTimeUtils.StopWatchRecord("Startapp init EmailGatherManager");

    }

    /// <summary>
    /// 初始化Facebook
    /// </summary>
    public static void InitFB()
    {
        // FBInitFinish is passed as the completion callback; FireBaseManager is added right after,
        // without waiting for Facebook to finish.
        AppFacade.Instance.AddManager<FaceBookManager>("FaceBookManager").Init(FBInitFinish);

        AppFacade.Instance.AddManager<FireBaseManager>("FireBaseManager");
    }

    private static void FBInitFinish()
    {
        // Requires an AppConnectSer in the loaded scene; FindObjectOfType returns null otherwise
        // and the assignment throws. The setter runs its readiness gate.
        GameObject.FindObjectOfType<AppConnectSer>().FBFinished = true;
    }


}
