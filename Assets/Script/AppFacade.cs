/*
 * Gathers app-wide settings into three types. Const holds tuning numbers, prices, rewards, service
 * endpoints and asset names. ManagerName holds the string keys under which managers are
 * registered. AppFacade is a lazily created singleton over the inherited Facade. Each of its
 * getters looks a manager up once with GetManager<T> and a ManagerName key, then keeps it in a
 * static field, so later calls skip the lookup. A getter only works if the key string matches the
 * name the manager was registered under.
 */
using UnityEngine;

/// <summary>
/// Plain holder class; const members are copied into each place that uses them at compile time,
/// while the static and readonly fields are read at run time.
/// </summary>
public class Const
{
    public const float CELL_GAP_COEF = 0.02f;
    public const float COL_GAP_COEF = 0.4f;
    /// <summary>
    /// COIN is pinned to 0 and later members count up in declaration order, so LEVEL is 1, COMBO 2,
    /// SCORE 3, BOUNS 4 and INVITEDFRIENDS 5; inserting a member in the middle shifts every value
    /// after it.
    /// </summary>
    public enum EventQuestType
    {
        COIN=0,
        LEVEL,
        COMBO,
        SCORE,
        BOUNS,
        INVITEDFRIENDS,
        
    }
    /// <summary>
    /// Currency amounts in whole units, used as a starting balance, as hint prices and as reward
    /// sizes; all are int constants, so adding them together cannot lose fractions.
    /// </summary>
    public const int DEFAULT_CURRENCY = 200;

    public const int HINT_COST = 50;
    public const int SPECIFIC_HINT_COST = 100;    
    public const int MULTI_HINT_COST = 280;

    public const int PER_STAR_REWARD = 1;
    public const int RATE_REWARD = 25;
    public const int FBLogin_REWARD = 500;
    public const int VIDEO_REWARD = 25;
    public const int EXTRA_WORD_REWARD = 25;
    public const int SUBLEVEL_REWARD = 25;
    public const int DAILY_REWARD = 25;
    
    /// <summary>
    /// Counts and level thresholds used as plain integers.
    /// </summary>
    public const int NUM_SUBWORLD = 5;
    public const int NUM_FIRSTLEVEL = 12;

    public const int LifeMaxCount = 5;
    public const int NUM_LEVEL = 18;
    
    public const int ExtraTarget = 5;
    public const int EventsOpenLevel = 15;

    public const int InstallAppMaxDays = 5;
    public const int OpenShopMaxTimes = 30;
    public const int CompleteMaxLevel = 110;

    public const string AppName = "com.wordguess.go.wordpuzzle.ios.us.";

    public const string DefaultTag = "campaign";


    /// <summary>
    /// WordGroups lists group letters as one string, and DEAndFRForceGroupName "A" is one of those
    /// letters; DefaultWordGroups is a whole word, not a letter.
    /// </summary>
    public const string WordGroups = "ABC";
    public const string DefaultWordGroups = "Default";

    /// <summary>
    /// Because this is a const true, any branch that tests it is fixed when the code compiles.
    /// </summary>
    public const bool DEAndFRForceGroup = true;
    public const string DEAndFRForceGroupName = "A";

    public const int AppVersionCodeInEditor = 999;

    public const int RewardVideoResetPerHours = 8;
    public const int SubscriptionRewardMultiHintTime = 6;
    
    /// <summary>
    /// Declared public static and not readonly, so code anywhere can replace the array or change
    /// its entries, and every later reader sees the change.
    /// </summary>
    public static string[] UAC_CampaignID = {"981712930", "933218056", "1057701118", "952562603", "991449248","1006287044", "1045016287","1070582628","1070547079","1332231990"};
    /// <summary>
    /// These three endpoints are static readonly rather than const, so their values are read at run
    /// time instead of being copied into callers; internal limits them to this assembly.
    /// </summary>
    internal static readonly string CODE_CLAIM_GIFT_URL = "http://report.backend.example/words/insert/checkCode";
    internal static readonly string REPORT_START_URL = "http://report.backend.example/words/insert/updateLogin";
    internal static readonly string GATHER_EMAIL_URL = "http://report.backend.example/words/insert/userEmail";

    public const string APPSTORE_URL = "https://itunes.apple.com/app/id0000000000?mt=8";
    public const string APP_EMAIL = "support@puzzle-studio.example";
    public const string FACEBOOKMAINURL = "https://www.facebook.com/000000000000000/";
    

    //Web URL
    public const string ServiceURL = "http://cdn.images.example/word/puzzlebg/";
    public const string OnLineBundleURL = "http://files.cdn.example/wordpuzzle/AssetBundles/";
    public const string OnLinBGURL = "http://api.online.example/api/wordMania/onlineimg?platform=android";

    public const string ServerTimeURL = "http://api.online.example/api/wordMania/checkCurTime";

    /// <summary>
    /// Endpoints come in pairs, an online form and a sandbox form with the same path on a different
    /// host; which one of each pair is used is up to the caller.
    /// </summary>
    public const string OFFICIALURL = "http://api.online.example/api/wordMania/initConfig";
    public const string TEXTURL = "http://api.sandbox.example/api/wordMania/initConfig";


    public const string OFFICIAL_REPORT_WORD_URL = "http://api.online.example/api/wordMania/getListWordInit";
    public const string TEXT_REPORT_WORD_URL = "http://api.sandbox.example/api/wordMania/getListWordInit";

    /// <summary>
    /// Same online/sandbox pairing as above, for the V3 config call and the parameter init call.
    /// </summary>
    public const string NetSurperUrl = "http://api.online.example/api/wordMania/initConfigV3";
    public const string NetSurperUrlSandbox = "http://api.sandbox.example/api/wordMania/initConfigV3";
    public const string NetIapUrl = "http://api.online.example/api/wordMania/parameterInit";
    public const string NetIapUrlSandbox = "http://api.sandbox.example/api/wordMania/parameterInit";

    //AssetBundle Name
    public const string AssetDir = ("StreamingAssets");
    public const string ExtName = (".unity3d");

    public const string SubWordIconFolder = "icons";
    public const string SoundBundleFolder = "Sound";
    public const string MusicBundleFolder = "Music";
    public const string ActivitysBundleFolder = "Activitys";
    public const string BackgroundFolder = "bg";
    public const string MapLevelTag = "MapLevel";
    public const string BackgroundEffectFolder = "bgeffect";
    public const string ConfigBundleFolder = "config";
    public const string BusinessAssetName = "businessconfig_android";
    
    public const string LocalEffectTextAsset = "bgeffect";
    public const string WordAttatchAssetPath = "Assets/Resources/data/wordlib_en_hard.asset";

    /// <summary>
    /// Folder names that keep locally shipped bundles apart from downloaded ones.
    /// </summary>
    public const string assetBundleLocalPath = "local";
    public const string assetBundleOnlinePath = "online";
    public const string IapEncryptAssetName = "iapencrypt";
    

    public const int DailyUnlockLevel = 22;

    public const string WordBankURL = "http://files.cdn.example";
    public const string ServerWordFolderName = "WordCrossy_ABC_Android";

    public const string LocalMainConfigFileName = "AdsConfig";
    public const string LocalActivityConfigFileName = "ActivityConfig";
    public const int SubscriptionLoopTime = 21600;   //6个小时

    public const string PrivacyPolicyUrl = "https://sites.google.com/view/puzzleapp-privacy";
    public const string TermsOfServiceUrl = "https://sites.google.com/view/puzzleapp-terms";
    public const int PiggyBankLevel = 4;
    public const int PiggyBankActiveLevel = 13;
    /// <summary>
    /// Name fragments for background assets: the first is meant to go after a name and the second
    /// before one.
    /// </summary>
    public const string BackGroundBlurWorldSuffix = "_b";
    public const string BackGroundFirstWorldPrefix="1_";

    #region Test and Mode
    public const float RankPanelWaitloading = 0.2f;
    #endregion
}

/// <summary>
/// Keys passed to GetManager&lt;T&gt;. Each getter looks up the manager under the string value, not
/// the constant name, so a value must exactly match the name its manager was registered under.
/// Changing a value breaks that lookup, while renaming a constant only touches code in this
/// program. ActivitysManager, BusinessManager, AdjustManager and RetentionTaskManager have no
/// cached getter in AppFacade.
/// </summary>
public class ManagerName
{
    /// <summary>
    /// The constant is spelled AppflyerManager, but its value is "AppsflyerManager"; the lookup
    /// uses the value.
    /// </summary>
    public const string AppflyerManager = "AppsflyerManager";
    public const string AdManager = "AdManager";
    public const string DataManager = "DataManager";
    public const string LanguageManager = "LanguageManager";
    public const string PurchaserManager = "PurchaserManager";
    public const string ReportDataManager = "ReportDataManager";
    public const string UpdateWordBankManager = "UpdateWordBankManager";
    public const string DownloadManager = "DownloadManager";
    public const string SoundManager = "SoundManager";
    public const string FireBaseManager = "FireBaseManager";
    public const string FaceBookManager = "FaceBookManager";
    public const string ResourceManager = "ResourceManager";
    public const string LocalNotificationManager = "LocalNotificationManager";
    public const string SceneLoadManager = "SceneLoadManager";
    public const string AppResetDataManager = "AppResetDataManager";
    public const string ActivitysManager = "ActivitysManager";
    public const string BusinessManager = "BusinessManager";
    public const string TimerManager = "TimerManager";
    public const string AdjustManager = "AdjustManager";
    public const string DataSyncManager = "DataSyncManager";
    public const string AsyncTaskManager = "AsyncTaskManager";
    public const string EventQuestManager = "EventQuestManager";
    public const string RetentionTaskManager = "RetentionTaskManager";
    public const string EmailGatherManager = "EmailGatherManager";
}

/// <summary>
/// Adds a typed, cached getter for each of most manager keys on top of the inherited Facade
/// registry.
/// </summary>
public class AppFacade : Facade
{
    /// <summary>
    /// Set on first access to Instance and reused after that.
    /// </summary>
    private static AppFacade _instance;

    /// <summary>
    /// The caches are static, so they are shared by every AppFacade object, not only Instance. Each
    /// stays null until its getter first finds a manager.
    /// </summary>
    private static AdManager _adManager = null;
    private static AppsflyerManager _appsFlyerManager = null;
    private static DataManager _dataManager = null;
    private static DownLoadManager _downloadManager = null;
    private static FaceBookManager _faceBookManager = null;
    private static FireBaseManager _fireBaseManager = null;
    private static LanguageManager _languageManager = null;
    private static PurchaserManager _purchaserManager = null;
    private static ReportDataManager _reportDataManager = null;
    private static ResourceManager _resourceManager = null;
    private static UpdateWordBankManager _updateWordBankManager = null;
    private static LocalNotificationManager _localNotificationManager = null;
    private static SceneLoadManager _sceneLoadManager = null;
    private static TimersManager _timerManager = null;
    private static DataSyncManager _dataSyncManager = null;
    private static AppResetDataManager _appResetDataManager = null;
    private static AsyncTaskManager _asyncTaskManager = null;
    private static EmailGatherManager _emailGatherManager = null;
    private static EventQuestManager _eventQuestManager = null;
    
    
    /// <summary>
    /// Builds the facade on first access and returns the same object after that.
    /// </summary>
    public static AppFacade Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AppFacade();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Every getter below follows this pattern. The first call asks GetManager&lt;T&gt; for the
    /// manager registered under the key and stores the result. Later calls return the stored
    /// reference without a lookup. If the lookup returns null, null is stored, so the next call
    /// looks up again; a non-null result is kept even if its registration changes later.
    /// </summary>
    public AdManager GetAdManager()
    {
        if (_adManager != null)
        {
            return _adManager;
        }

        _adManager = GetManager<AdManager>(ManagerName.AdManager);
        return _adManager;
    }

    /// <summary>
    /// The field name and constant use different spellings, but the key sent is the string
    /// "AppsflyerManager".
    /// </summary>
    public AppsflyerManager GetAppsFlyerManager()
    {
        if (_appsFlyerManager != null)
        {
            return _appsFlyerManager;
        }

        _appsFlyerManager = GetManager<AppsflyerManager>(ManagerName.AppflyerManager);
        return _appsFlyerManager;
    }

    public DataManager GetDataManager()
    {
        if (_dataManager != null)
        {
            return _dataManager;
        }

        _dataManager = GetManager<DataManager>(ManagerName.DataManager);
        return _dataManager;
    }

    /// <summary>
    /// The type is spelled DownLoadManager, while the key is "DownloadManager"; only the key has to
    /// match the registration.
    /// </summary>
    public DownLoadManager GetDownloadManager()
    {
        if (_downloadManager != null)
        {
            return _downloadManager;
        }
        _downloadManager = GetManager<DownLoadManager>(ManagerName.DownloadManager);
        return _downloadManager;
    }

    public FaceBookManager GetFaceBookManager()
    {
        if (_faceBookManager != null)
        {
            return _faceBookManager;
        }

        _faceBookManager = GetManager<FaceBookManager>(ManagerName.FaceBookManager);
        return _faceBookManager;
    }

    public FireBaseManager GetFireBaseManager()
    {
        if (_fireBaseManager != null)
        {
            return _fireBaseManager;
        }

        _fireBaseManager = GetManager<FireBaseManager>(ManagerName.FireBaseManager);
        return _fireBaseManager;
    }

    public LanguageManager GetLanguageManager()
    {
        if (_languageManager != null)
        {
            return _languageManager;
        }

        _languageManager = GetManager<LanguageManager>(ManagerName.LanguageManager);
        return _languageManager;
    }

    public PurchaserManager GetPurchaserManager()
    {
        if (_purchaserManager != null)
        {
            return _purchaserManager;
        }

        _purchaserManager = GetManager<PurchaserManager>(ManagerName.PurchaserManager);
        return _purchaserManager;
    }

    public ReportDataManager GetReportDataManager()
    {
        if (_reportDataManager != null)
        {
            return _reportDataManager;
        }

        _reportDataManager = GetManager<ReportDataManager>(ManagerName.ReportDataManager);
        return _reportDataManager;
    }

    public ResourceManager GetResourceManager()
    {
        if (_resourceManager != null)
        {
            return _resourceManager;
        }

        _resourceManager = GetManager<ResourceManager>(ManagerName.ResourceManager);
        return _resourceManager;
    }

    public UpdateWordBankManager GetUpdateWordBankManager()
    {
        if (_updateWordBankManager != null)
        {
            return _updateWordBankManager;
        }

        _updateWordBankManager = GetManager<UpdateWordBankManager>(ManagerName.UpdateWordBankManager);
        return _updateWordBankManager;
    }

    public LocalNotificationManager GetLocalNotificationManager()
    {
        if (_localNotificationManager != null)
        {
            return _localNotificationManager;
        }

        _localNotificationManager = GetManager<LocalNotificationManager>(ManagerName.LocalNotificationManager);
        return _localNotificationManager;
    }
    public SceneLoadManager GetSceneLoadManager()
    {
        if (_sceneLoadManager != null)
        {
            return _sceneLoadManager;
        }

        _sceneLoadManager = GetManager<SceneLoadManager>(ManagerName.SceneLoadManager);
        return _sceneLoadManager;
    }
    /// <summary>
    /// The type is TimersManager but the key is "TimerManager"; the type argument only decides what
    /// GetManager&lt;T&gt; casts the result to.
    /// </summary>
    public TimersManager GetTimerManager()
    {
        if (_timerManager != null)
        {
            return _timerManager;
        }

        _timerManager = GetManager<TimersManager>(ManagerName.TimerManager);
        return _timerManager;
    }
    public DataSyncManager GetDataSyncManager()
    {
        if (_dataSyncManager != null)
        {
            return _dataSyncManager;
        }

        _dataSyncManager = GetManager<DataSyncManager>(ManagerName.DataSyncManager);
        return _dataSyncManager;
    }
    public AppResetDataManager GetAppResetDataManager()
    {
        if (_appResetDataManager != null)
        {
            return _appResetDataManager;
        }

        _appResetDataManager = GetManager<AppResetDataManager>(ManagerName.AppResetDataManager);
        return _appResetDataManager;
    }

    public AsyncTaskManager GetAsyncTaskManager()
    {
        if (_asyncTaskManager != null)
        {
            return _asyncTaskManager;
        }

        _asyncTaskManager = GetManager<AsyncTaskManager>(ManagerName.AsyncTaskManager);
        return _asyncTaskManager;
    }

    public EmailGatherManager GetEmailGatherManager()
    {
        if(_emailGatherManager != null)
        {
            return _emailGatherManager;
        }
        _emailGatherManager = GetManager<EmailGatherManager>(ManagerName.EmailGatherManager);
        return _emailGatherManager;
    }

    /// <summary>
    /// Last cached getter; the fourth key without a getter, RetentionTaskManager, still has to be
    /// fetched through GetManager directly.
    /// </summary>
    public EventQuestManager GetEventQuestManager()
    {
        if(_eventQuestManager != null)
        {
            return _eventQuestManager;
        }
        _eventQuestManager = GetManager<EventQuestManager>(ManagerName.EventQuestManager);
        return _eventQuestManager;
    }
    
}
