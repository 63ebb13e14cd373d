/*
 * Drives startup loading. StartLoad starts the encrypted config requests, a local-then-server ad
 * config chain, asset bundle setup, the online background list and the rank requests. Three flags
 * gate the caller's server-finished callback: server config done, word library loaded (from
 * bundles or the resources fallback), and Facebook init done, which is set from outside through
 * FBFinished. Each completion path sets its flag and calls GotoNestState, which invokes the
 * callback whenever all three are true. The local-config callback fires separately, as soon as the
 * local ad config has loaded.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using jaltavex.AssetBundlePacker;
using Newtonsoft.Json;
using System.Collections.Generic;
using System;
/// <summary>
/// 连接服务器的管
/// </summary>
public class AppConnectSer : MonoBehaviour
{
    /// <summary>
    /// Set when the server config request reports back, whether or not it succeeded, because
    /// LoadServerConfigFinished sets it without checking its argument.
    /// </summary>
    private bool DownloadconfigFinished;

    /// <summary>
    /// Set once a word library is loaded, either from asset bundles after a successful launch or
    /// from resources after a bundle error.
    /// </summary>
    private bool ABWordBankLoadFinished;

    private bool _FBFinished;

    /// <summary>
    /// The setter re-runs the readiness gate, so setting it true after the other two flags are set
    /// fires the server-finished callback at once.
    /// </summary>
    public bool FBFinished
    {
        get
        {
            return _FBFinished;
        }
        set
        {
            _FBFinished = value;
            GotoNestState();
        }
    }

    private bool _DataFinished;

    /// <summary>
    /// Not part of the readiness condition, but its setter still runs GotoNestState, which calls
    /// the server-finished callback again if all three gate flags are already true.
    /// </summary>
    public bool DataFinished
    {
        get
        {
            return _DataFinished;
        }
        set
        {
            _DataFinished = value;
            GotoNestState();
        }
    }

    System.Action loadServerFinfished;

    System.Action loadLocalConfigFinished;

    /// <summary>
    /// Both callbacks are stored before any request starts, so they are in place by the time
    /// responses call LoadLocalConfigFinished and GotoNestState.
    /// </summary>
    public void StartLoad(System.Action loadServerFinfished, System.Action loadLocalConfigFinished)
    {

        this.loadServerFinfished = loadServerFinfished;
        this.loadLocalConfigFinished = loadLocalConfigFinished;

        //下载加密的超级数据
        DownloadNetSuperData();

        //这里需要请求广告服务器的列表
        DownloadAdsData();

        InitAB();

        // If issuing the request throws, it is issued once more; an exception from that second
        // attempt is not caught and propagates out of StartLoad.
        try
        {
            AppFacade.Instance.GetDownloadManager().GetString("http://game.online.example/api/wordMania/onlineimg?platform=android", OnLoadBgLoadSucess, OnLoadBgLoadError);
        }
        catch (System.Exception e)
        {
            AppFacade.Instance.GetDownloadManager().GetString("http://game.online.example/api/wordMania/onlineimg?platform=android", OnLoadBgLoadSucess, OnLoadBgLoadError);
        }
        LoadBgEffect();

        //初始化玩家分数 用以上传排行榜使用
        InitRankScore();
        //刷新排行榜
        LoadRankRefreshTime();
    }

    private void DownloadNetSuperData()
    {
        //获得超级数据

        AppFacade.Instance.GetDownloadManager().PostForm(
      ConsoleManager._instacne.UseTestURL ? "http://game.sandbox.example/api/wordMania/initConfigV3" : "http://game.online.example/api/wordMania/initConfigV3",
      WWWFormUtils.GetBusinessForm(), OnLoadNetSuperData, OnLoadNetError);

        AppFacade.Instance.GetDownloadManager().PostForm(
      ConsoleManager._instacne.UseTestURL ? "http://game.sandbox.example/api/wordMania/parameterInit" : "http://game.online.example/api/wordMania/parameterInit",
      WWWFormUtils.GetIapForm(), OnLoadIapEncryptData, OnLoadIapEncryptError);

    }

    #region 超级参数
    void OnLoadNetSuperData(string text, Dictionary<string, string> responseheaders)
    {
        try
        {
            // The object is stored first, and then its initUrl is replaced in place with the
            // DES-ECB decrypted value. A parse or decrypt failure anywhere in the block raises
            // NetDataLoadFail instead of the success event.
            AppFacade.Instance.GetDataManager().NetData = JsonConvert.DeserializeObject<NetSuperData>(text);

            NetConfigData netConfig = AppFacade.Instance.GetDataManager().NetData.data;
            AppFacade.Instance.GetDataManager().NetData.data.initUrl = (DESEncrypt.DesDecryptECB(netConfig.initUrl));

            AppFacade.Instance.GetDataManager().ShopData.GroupId = netConfig.groupId;

            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.NetDataLoadSuccess);

            TalvoZa.Log.Info("加密配置加载成功!");
        }
        catch (Exception e)
        {
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.NetDataLoadFail);

            TalvoZa.Log.Info(e);
            TalvoZa.Log.Error("加密配置解析异常!");

        }
    }

    void OnLoadNetError(string error)
    {
        TalvoZa.Log.Error("加密配置加载error = " + error);
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.NetDataLoadFail);
    }
    #endregion

    #region iap加解密配置
    void OnLoadIapEncryptData(string text, Dictionary<string, string> responseheaders)
    {
        try
        {
            // IapNetData is assigned before decryption, so if decryption throws, it keeps the
            // still-encrypted initUrl while the fail event is raised.
            NetSuperData data = JsonConvert.DeserializeObject<NetSuperData>(text);
            AppFacade.Instance.GetDataManager().IapNetData = data;
            string initUrl = DESEncrypt.DesDecryptECB(data.data.initUrl);
            AppFacade.Instance.GetDataManager().IapNetData.data.initUrl = initUrl;

            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.IapNetDataLoadSuccess);

            TalvoZa.Log.Info("iap加密配置加载成功!");


        }
        catch (Exception e)
        {
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.IapNetDataLoadFail);

            TalvoZa.Log.Info(e);
            TalvoZa.Log.Error("iap加密配置解析异常!");
            return;
        }
    }

    void OnLoadIapEncryptError(string error)
    {
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.IapNetDataLoadFail);
        TalvoZa.Log.Error("iap加密配置加载error = " + error);
    }

    #endregion

    /// <summary>
    /// Loads the local AdsConfig; its completion continues in LoadLocalConfigFinished, which then
    /// starts the server requests.
    /// </summary>
    void DownloadAdsData()
    {
        //初始化本地假数据
        ServerConfigLoadUtils loadUtil = new ServerConfigLoadUtils();
        //初始化本地假数据
        loadUtil.GetLocalServerConfig("AdsConfig", LoadLocalConfigFinished);
    }

    /// <summary>
    /// Runs after the local config loads, whatever isFinished is: it notifies the caller, raises
    /// LoadLocalJson, then requests the server config and the report word list.
    /// </summary>
    void LoadLocalConfigFinished(bool isFinished)
    {
        TalvoZa.Log.Info("本地配置加载成功");
        if (loadLocalConfigFinished != null)
        {
            loadLocalConfigFinished();
        }

        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.LoadLocalJson);

        ServerConfigLoadUtils loadUtil = new ServerConfigLoadUtils();
        //请求服务器数据
        loadUtil.GetServerConfig(WWWFormUtils.GetMainForm(), LoadServerConfigFinished);

        ServerConfigLoadUtils loadUtilReport = new ServerConfigLoadUtils();
        //请求服务器数据
        loadUtilReport.GetReportWordConfig(LoadReportWordListConfigFinished);

    }

    void LoadServerConfigFinished(bool isFinished)
    {
        TalvoZa.Log.Info("线上配置加载成功");

        // The gate flag is set before LoadServerJson is raised, so readiness does not depend on
        // listeners; exceptions thrown by listeners are swallowed.
        DownloadconfigFinished = true;
        GotoNestState();

        try
        {
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.LoadServerJson);
        }
        catch (Exception e)
        {

        }
        // A failed server load still counts as finished for the gate, but it is reported as a
        // main-URL load failure.
        if (!isFinished)
        {
            //角色加载main接口失败
            ReportDataManager.PlayerLoadMainURLFailed();
        }
    }

    void LoadReportWordListConfigFinished(bool isFinished)
    {
    }

    void OnLoadBgLoadSucess(string text, Dictionary<string, string> responseHeaders)
    {
        TalvoZa.Log.Info("背景图片:" + text);
        // A JSON parse exception here is not caught, and in that case the download coroutine is
        // not started.
        AppFacade.Instance.GetDataManager().ListBackgroundData = Newtonsoft.Json.JsonConvert.DeserializeObject<OnlineBackgroundList>(text);
        StartCoroutine(DownLoadbackGround());
    }
    /// <summary>
    /// 下载背景
    /// </summary>
    /// <returns></returns>
    public IEnumerator DownLoadbackGround()
    {
        // Downloads only on local area network reachability, and only once per player, as tracked
        // by the persisted Downloadbackground flag.
        if (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork || AppFacade.Instance.GetDataManager().PlayerData.Downloadbackground)
        {
            yield break;
        }

        if (AppFacade.Instance.GetDataManager().ListBackgroundData == null)
        {
            yield break;
        }
        //2. 循环下载
        for (int i = 0; i < AppFacade.Instance.GetDataManager().ListBackgroundData.data.Count; i++)
        {
            var wordPackage = AppFacade.Instance.GetDataManager().ListBackgroundData.data[i];
            // Entries are fetched one at a time. For example "1_forest" and "sky_b" are
            // downloaded, while "forest" is skipped.
            if (wordPackage.name.Contains("_b") || wordPackage.name.StartsWith("1_"))
            {

                yield return AppFacade.Instance.GetDownloadManager().GetTexture(wordPackage.url, null, 1280, 720, false, null);
            }
        }
        // Set only after the loop completes; if the coroutine stops partway, the flag stays false
        // and the downloads are attempted again on a later launch.
        AppFacade.Instance.GetDataManager().PlayerData.Downloadbackground = true;
    }

    void OnLoadBgLoadError(string error)
    {
    }

    /// <summary>
    /// Reads the local config/bgeffect text asset. If the asset is missing or the JSON is invalid,
    /// the exception is swallowed and the existing effect list is left as it was.
    /// </summary>
    private void LoadBgEffect()
    {
        string content = string.Format("{0}/{1}", "config", "bgeffect");
        TextAsset levelAsset = AppFacade.Instance.GetResourceManager().LoadLocalAsset<TextAsset>(content, "bgeffect");
        try
        {
            AppFacade.Instance.GetDataManager().ListBackgroundEffectData = JsonConvert.DeserializeObject<LocalBackgroundEffectList>(levelAsset.text);
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// 初始化AssetBnudle
    /// </summary>
    void InitAB()
    {
        try
        {
            // The directory at Common.INITIAL_PATH is removed recursively before bundle setup, and
            // any IO failure is ignored.
            if (System.IO.Directory.Exists(Common.INITIAL_PATH))
            {
                System.IO.Directory.Delete(Common.INITIAL_PATH, true);
            }
        }
        catch (Exception e)
        {
        }

        // Each handler unsubscribes itself when it runs; LoadABFinish does so only on success.
        AssetBundleManager.Instance.LanchFinished += LoadABFinish;
        AssetBundleManager.Instance.ErrorCodeAction += LoadABError;

        jaltavex.AssetBundlePacker.ResourcesManager.LoadPattern = new AssetBundleLoadPattern();

        jaltavex.AssetBundlePacker.SceneResourcesManager.LoadPattern = new AssetBundleLoadPattern();
    }

    void LoadABFinish(bool ok)
    {

        // On failure the handler stays subscribed and the word flag stays false, so readiness
        // waits for a later success or error callback. ABBundleInitFinished and the word login
        // report happen in either case.
        if (ok)
        {
            AssetBundleManager.Instance.LanchFinished -= LoadABFinish;
            WordStockUtils.LoadWordLib();
            ABWordBankLoadFinished = true;
            GotoNestState();
        }
        AppFacade.Instance.GetDataManager().ProcessData.ABBundleInitFinished = true;

        //统计单词
        ReportDataManager.PlayerWordLogin();
    }

    void LoadABError(string errorcode)
    {
        AssetBundleManager.Instance.ErrorCodeAction -= LoadABError;
        // Fallback path: the word library is loaded from resources so startup can still reach the
        // gate after a bundle error.
        WordStockUtils.LoadResourceWordLib();
        ABWordBankLoadFinished = true;
        GotoNestState();
    }

    void GotoNestState()
    {
        // Precondition: StartLoad must have stored loadServerFinfished before all three flags
        // become true, because the delegate is invoked without a null check.
        if (DownloadconfigFinished && ABWordBankLoadFinished && FBFinished)
        {
            loadServerFinfished();
        }
    }

    /// <summary>
    /// 从服务器上加载排行榜刷新时间
    /// </summary>
    void LoadRankRefreshTime()
    {
        string url = string.Format("http://rank.online.example/words/score/getListV2?deviceId={0}", AppFacade.Instance.GetDataManager().RankData.IdfaID);
        // Non-release builds switch to the sandbox rank host; both URLs carry the rank data's
        // IdfaID as the device id.
        if (!ConsoleManager._instacne.AppIsRelease)
        {
            url = string.Format("http://rank.sandbox.example/words/score/getListV2?deviceId={0}", AppFacade.Instance.GetDataManager().RankData.IdfaID);
        }
        TalvoZa.Log.Info("链接:" + url);
        // With a 15 timeout argument: on success the response decides pending rewards, stores the
        // refresh time as a string and uploads rank info. Errors are ignored.
        AppFacade.Instance.GetDownloadManager().GetStringWithTimeOut(url, (text, responseHeaders) =>
        {
            ScoreRankData response = JsonConvert.DeserializeObject<ScoreRankData>(text);
            TalvoZa.Log.Info("=====>" + text);
            AppFacade.Instance.GetDataManager().RankData.NeedGetRewards(response);
            AppFacade.Instance.GetDataManager().RankData.RefreshTime = response.data.refersTime.ToString();
            AppFacade.Instance.GetDataManager().RankData.UpLoadInfos(true);
        }, (error) =>
        {
        }, 15f);
    }

    //初始化玩家分数 用以上传排行榜使用
    void InitRankScore()
    {
        // On first run only, the current total score is recorded as the baseline and marked
        // initialised. Both branches append a new-player or returning-player tag to the rank
        // upload log.
        if (!AppFacade.Instance.GetDataManager().RankData.InitedScore)
        {
            AppFacade.Instance.GetDataManager().RankData.PreviousScore = PlayerScore.All_PlayerScore.ToString();
            AppFacade.Instance.GetDataManager().RankData.InitedScore = true;
            AppFacade.Instance.GetDataManager().ProcessData.rankUploadInfo += "新玩家登陆,";

        }
        else
        {
            AppFacade.Instance.GetDataManager().ProcessData.rankUploadInfo += "老玩家登陆,";

        }
    }
}
