using System;
using AdUnionPlugin;
using UnityEngine;

/// <summary>
/// Rewarded videos, interstitials and the banner through the ad bridge (Adunion4Unity), within the
/// limits of the business config's ADsConfig. Bought "remove ads" (remove_ads / AdFree) stops them
/// all, as LevelMaster hides its video button on RemoveAd.
/// </summary>
public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Ad placements of the bridge.
    /// </summary>
    private const string InterstitialPlacement = "11";
    private const string VideoPlacement = "14";

    /// <summary>
    /// Coins of the win panel's video icon ("50coins_icon").
    /// </summary>
    private const int WinPanelVideoCoins = 50;

    private int gameLevel;
    private int interstitialShowTimes;
    private float lastInterstitialTime = float.MinValue;
    private float lastGameVideoTime = float.MinValue;

    /// <summary>
    /// Gets the ads of the current scene ready; called on each Login and PlayScene load.
    /// </summary>
    public void Init()
    {
        // Ads removed by the store (remove_ads) are off for the bridge too, which reads AdFree.
        if (AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd && PlayerPrefs.GetInt("AdFree", 0) != 1)
        {
            DisableAD();
        }
        LoadRewardVideo();
        LoadInterstitial("complete");
    }

    /// <summary>
    /// The absolute level the begin-level rules compare with.
    /// </summary>
    public void SetGameLevel(int level)
    {
        gameLevel = level;
    }

    /// <summary>
    /// The bridge loads its ads by itself; this only records the request.
    /// </summary>
    public void LoadRewardVideo()
    {
        TalvoZa.Log.Info("AdManager LoadRewardVideo");
    }

    public void LoadInterstitial(string placement)
    {
        TalvoZa.Log.Info("AdManager LoadInterstitial " + placement);
    }

    private UserConfigADs AdsConfig
    {
        get
        {
            UserConfigData config = AppFacade.Instance.GetDataManager().BusinessData.ConfigData;
            return config == null ? null : config.ADsConfig;
        }
    }

    private bool IsAdRemoved()
    {
        return AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd || PlayerPrefs.GetInt("AdFree", 0) == 1;
    }

    /// <summary>
    /// Videos shown in the current cycle stay below VideoMaxCount; a new cycle starts
    /// VideoCycleHours after the last one began.
    /// </summary>
    private bool HasVideoLeft()
    {
        UserConfigADs ads = AdsConfig;
        if (ads == null)
        {
            return false;
        }
        PlayerData playerData = AppFacade.Instance.GetDataManager().PlayerData;
        if ((DateTime.Now - playerData.ResetVideoTime).TotalHours >= ads.VideoCycleHours)
        {
            playerData.ResetVideoTime = DateTime.Now;
            playerData.VideoShowTimes = 0;
        }
        return playerData.VideoShowTimes < ads.VideoMaxCount;
    }

    private bool VideoIsAvailable(BaseRewardVideoConfig config)
    {
        return !IsAdRemoved() && config != null && config.IsShown && gameLevel >= config.BeginLevel && HasVideoLeft();
    }

    public bool ShopVideoIsAvailable()
    {
        return AdsConfig != null && VideoIsAvailable(AdsConfig.ShopRewardVideoConfig);
    }

    public bool LackCoinVideoIsAvailable()
    {
        return AdsConfig != null && VideoIsAvailable(AdsConfig.LackCoinRewardVideoConfig);
    }

    public bool BonusWordVideoIsAvailable()
    {
        return AdsConfig != null && VideoIsAvailable(AdsConfig.BonusWordRewardVideoConfig);
    }

    public bool SubWorldVideoIsAvailable()
    {
        return AdsConfig != null && VideoIsAvailable(AdsConfig.SubworldRewardVideoConfig);
    }

    /// <summary>
    /// The game video also waits VideoWaitTime seconds after the last one.
    /// </summary>
    public bool GameVideoIsAvailable()
    {
        return GameVideoIsAvailable_IgnoreCD()
            && Time.realtimeSinceStartup - lastGameVideoTime >= AdsConfig.GamePlayRewardVideoConfig.VideoWaitTime;
    }

    public bool GameVideoIsAvailable_IgnoreCD()
    {
        return AdsConfig != null && VideoIsAvailable(AdsConfig.GamePlayRewardVideoConfig);
    }

    public void ShowShopRewardVideo()
    {
        if (AdVedioCallBack.videoType == AdVedioCallBack.Video.Memory)
        {
            ShowRewardVideo(() => AppFacade.Instance.GetDataManager().SkillData.AddSpecificHintCount(1));
        }
        else
        {
            int coins = AdsConfig.ShopRewardVideoConfig.RewardCoin;
            ShowRewardVideo(() => GiveCoins(coins));
        }
    }

    public void ShowLackCoinRewardVideo()
    {
        int coins = AdsConfig.LackCoinRewardVideoConfig.RewardCoin;
        ShowRewardVideo(() => GiveCoins(coins));
    }

    public void ShowBonusWordRewardVideo()
    {
        int coins = AdsConfig.BonusWordRewardVideoConfig.RewardCoin;
        ShowRewardVideo(() => GiveCoins(coins));
    }

    /// <summary>
    /// Rewards a hint when the config says so, else coins.
    /// </summary>
    public void ShowGameRewardVideo()
    {
        lastGameVideoTime = Time.realtimeSinceStartup;
        GamePlayRewardVideoConfig config = AdsConfig.GamePlayRewardVideoConfig;
        if (config.RewardHint)
        {
            ShowRewardVideo(() => DialogController.instance.ShowDialog(DialogType.HintRewardDialog, DialogShow.STACK));
        }
        else
        {
            int coins = config.RewardCoin;
            ShowRewardVideo(() => GiveCoins(coins));
        }
    }

    /// <summary>
    /// WinVideoRewardDialog pays the sub-world reward and goes on to the map.
    /// </summary>
    public void ShowSubworldRewardVideo()
    {
        ShowRewardVideo(() => DialogController.instance.ShowDialog(DialogType.WinVideoRewardDialog, DialogShow.REPLACE_CURRENT));
    }

    /// <summary>
    /// The win panel's video icon was watched (its callback is set by WinDialog).
    /// </summary>
    public void VideoCallBack_2()
    {
        CountVideo();
        AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(WinPanelVideoCoins);
        Adunion4Unity.Instance.ShowVideoRewardDlg(WinPanelVideoCoins);
    }

    /// <summary>
    /// The bridge reports a watched video to AdVedioCallBack, which runs the callback set here.
    /// The video is unavailable while it plays; the bridge then loads the next one.
    /// </summary>
    private void ShowRewardVideo(Action reward)
    {
        Adunion4Unity bridge = Adunion4Unity.Instance;
        AdVedioCallBack.Instance.SetCallback(() =>
        {
            CountVideo();
            reward();
            IronSourceEvents.RewardedVideoAvailabilityChanged(true);
        });
        IronSourceEvents.RewardedVideoAvailabilityChanged(false);
        bridge.ShowVideoAd(VideoPlacement);
    }

    private void CountVideo()
    {
        AppFacade.Instance.GetDataManager().PlayerData.VideoShowTimes++;
        if (!HasVideoLeft())
        {
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.RewardVideoRunOutOf);
        }
    }

    /// <summary>
    /// RewardedVideoDialog credits the coins when it closes.
    /// </summary>
    private void GiveCoins(int coins)
    {
        RewardedVideoDialog dialog = Instantiate(Resources.Load<GameObject>("Dialogs/RewardedVideoDialog")).GetComponent<RewardedVideoDialog>();
        dialog.SetAmount(coins);
        DialogController.instance.ShowDialog(dialog, DialogShow.STACK);
    }

    /// <summary>
    /// From InterstitialBeginLevel on, at most InterstitialMaxCount per run and
    /// InterstitialCompleteWaitTime seconds apart.
    /// </summary>
    public void ShowInterstitial(string placement)
    {
        UserConfigADs ads = AdsConfig;
        if (ads == null || gameLevel < ads.InterstitialBeginLevel || interstitialShowTimes >= ads.InterstitialMaxCount
            || Time.realtimeSinceStartup - lastInterstitialTime < ads.InterstitialCompleteWaitTime)
        {
            return;
        }
        ShowInterstitialIgnoreCondition(placement);
    }

    /// <summary>
    /// Shows one unless ads are removed.
    /// </summary>
    public void ShowInterstitialIgnoreCondition(string placement)
    {
        if (IsAdRemoved())
        {
            return;
        }
        TalvoZa.Log.Info("AdManager ShowInterstitial " + placement);
        interstitialShowTimes++;
        lastInterstitialTime = Time.realtimeSinceStartup;
        Adunion4Unity.Instance.ShowFullScreenAd(InterstitialPlacement);
    }

    /// <summary>
    /// Ads are removed for good (bought): the bridge honours AdFree too.
    /// </summary>
    public void DisableAD()
    {
        PlayerPrefs.SetInt("AdFree", 1);
        Adunion4Unity.Instance.CloseBanner();
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.HideBanner);
    }

    /// <summary>
    /// The banner runs from BannerBeginLevel on.
    /// </summary>
    public bool IsBannerAvailable()
    {
        return !IsAdRemoved() && AdsConfig != null && gameLevel >= AdsConfig.BannerBeginLevel;
    }

    public float GetBannerHeight()
    {
        return 0f;
    }

    /// <summary>
    /// Notification permission: 0 refused, 1 granted, 2 never asked.
    /// </summary>
    public int GetPushState()
    {
        return CPlayerPrefs.GetInt("PushAuthState", 2);
    }

    /// <summary>
    /// Android grants notifications without a prompt, so asking grants them.
    /// </summary>
    public void RequestPushAuthentication()
    {
        CPlayerPrefs.SetInt("PushAuthState", 1);
        CPlayerPrefs.SetBool("disableNotiKey", false);
        AppFacade.Instance.GetDataManager().PlayerData.LocalNotification = true;
    }
}
