/*
 * Runs app startup as a coroutine. It initializes config, the SDK, the static UI and the language
 * in order, reports progress steps from 2 up to 99 between them, and starts server and local
 * config loading with callbacks. Facebook initialization is deferred 0.3 seconds by a timer.
 * DataManagerInitFinish is raised after the 96 step, which makes Main begin loading the next
 * scene. Each stage is timed with a stopwatch record.
 */
using System.Collections;
using UnityEngine;

using UnityEngine.Events;

public class StartApp : MonoBehaviour
{
    [SerializeField]
    private AppConnectSer AppConnectSer;

    void Start()
    {
        StartCoroutine(Startapp());
    }

    public IEnumerator Startapp()
    {

        NETSubTimeUtils.StopWatchRecord("Startapp");

        yield return CUtils.SetLoadText(2);
        NETSubTimeUtils.StopWatchRecord("Startapp text2");


        AppConfig.Init();
        NETSubTimeUtils.StopWatchRecord("Startapp AppConfig.Init");


        yield return CUtils.SetLoadText(5);

        NETSubTimeUtils.StopWatchRecord("Startapp text5");
        yield return AppSDK.Init();
        NETSubTimeUtils.StopWatchRecord("Startapp AppSDK.Init");

        yield return CUtils.SetLoadText(75);
        NETSubTimeUtils.StopWatchRecord("Startapp 75");
        // The timer lets the rest of startup continue without waiting for Facebook setup.
        TimersManager.SetTimer(this, 0.3f, () =>
        {
            NETSubTimeUtils.StopWatchRecord("Startapp InitFB1");
            AppSDK.InitFB();
            NETSubTimeUtils.StopWatchRecord("Startapp InitFB2");
        });



        StaticUI.Instance.InitStatUI();
        NETSubTimeUtils.StopWatchRecord("Startapp InitStatUI");

        yield return CUtils.SetLoadText(80);
        NETSubTimeUtils.StopWatchRecord("Startapp 80");
        AppFacade.Instance.GetLanguageManager().CheckLanguage();
        NETSubTimeUtils.StopWatchRecord("Startapp CheckLanguage");

        yield return CUtils.SetLoadText(85);
        NETSubTimeUtils.StopWatchRecord("Startapp 85");

        //加载服务器配置文件和本地JSON文件
        AppConnectSer.StartLoad(OnLoadServerConfigFinish, OnLoadLocalConfigFinish);

        NETSubTimeUtils.StopWatchRecord("Startapp StartLoad");

        yield return CUtils.SetLoadText(96);
        NETSubTimeUtils.StopWatchRecord("Startapp 96");

        // Main reacts to this event by choosing and loading the next scene, and that choice reads
        // the current unlocked level.
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.DataManagerInitFinish);
        NETSubTimeUtils.StopWatchRecord("Startapp DataManagerInitFinish");


        AppFacade.Instance.GetAdManager().SetGameLevel(AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel);
        NETSubTimeUtils.StopWatchRecord("Startapp SetGameLevel");

        yield return CUtils.SetLoadText(99);
        NETSubTimeUtils.StopWatchRecord("Startapp 99");
         
    }

    void OnLoadServerConfigFinish()
    {
        CheckAppRes();
    }

    void OnLoadLocalConfigFinish()
    {


        // Local config completion runs the per-day and per-time login setup before Preload seeds
        // preferences and grants the version reward.
        LoginPerDay.Init();
        LoginPerTime.Init();
        Preload.Init();
    }



    void CheckAppRes()
    {


        AppResources.Check();

    }
}
