/*
 * Holds per-player counters, flags, timestamps and strings, each cached in a field that Initilize
 * loads from saved player prefs and that the matching property setter writes straight back.
 * Getters only return the cached fields, so Initilize has to run first; before it, reads give the
 * type defaults rather than saved values. A few setters do more than save: LifeCount may restart
 * the refill clock and raises LifeCountChange, InstallAppTime and OpenShopTimes re-tag the player
 * through BusinessData, and OpenShopTimes may preload an interstitial ad. Extra words per level
 * bypass the fields and go straight to CryptoPlayerPrefsX, while WordWrongTimes,
 * ShowExtraWordVideo and LoginDistanceInTwoLogin live only in memory.
 */
using System;
using System.Globalization;

public class PlayerData : IData
{
    /// <summary>
    /// Cached copy of the shared "LifeCount" key; LevelData keeps a separate field for the same
    /// key, so a write through one class does not change the other's field.
    /// </summary>
    private int m_LifeCount;
    private DateTime m_LatestLifeTime;
    private DateTime m_NearLoginTime;
    private int m_CompleteLevelPerDay;
    private int m_WordWrongTimes;
    private int m_LoginDays;
    private int m_PlayerOpenGameTimes;
    /// <summary>
    /// Until the InstallAppTime setter stores a value, the key stays absent and each Initilize
    /// falls back to the current time.
    /// </summary>
    private DateTime m_InstallAppTime;

    private int m_OpenShopTimes;
    private int m_ExtraProgress;
    private int m_ExtraTarget;
    private bool m_ShowExtraWordVideo;
    private int m_LackCoinsClose;
    private int m_TotalExtraAdded;
    private int m_VideoShowTimes;
    private bool m_IsBuy;
    private bool m_IsRemoveAd;
    private bool m_IsSubscription;
    private bool m_IsPopupSpecialOffer;

    /// <summary>
    /// Stores a LanguagesManager.Languages value as an int.
    /// </summary>
    private int PlayerLanguage;


    //奖励视频相关
    private DateTime m_ResetVideoTime;

    //通知相关
    private bool m_LocalNotification;

    private bool m_RateGame;

    private bool m_Downloadbackground;

    private bool m_FbLogined;
    private bool mapDailyGuidIsShowed;

    //dailySignClaim
    private int m_DailySignClaimCount;
    private DateTime m_LastDailySignClaimDate;

    //信息分流相关数据
    private string m_NetUrl;
    private string m_IapNetUrl;
    private string m_PlayerPreserve;
    private string m_PlayerWordGroup;

    public PlayerData()
    {

    }

    /// <summary>
    /// Lives are read under the same keys LevelData uses, so both classes share one saved value.
    /// </summary>
    public void Initilize()
    {
       
        // Every counter falls back to 0 when its key has never been saved.
        m_CompleteLevelPerDay = CUtils.GetIntPlayerPrefs("player_complete_level_per_day", 0);
        m_LoginDays = CUtils.GetIntPlayerPrefs("player_login_days", 0);
        m_OpenShopTimes = CUtils.GetIntPlayerPrefs("info_playerOpenShopTimes", 0);
        m_ExtraProgress = CUtils.GetIntPlayerPrefs("extra_progress", 0);
        m_ExtraTarget = CUtils.GetIntPlayerPrefs("extra_target", 0);
        m_LackCoinsClose = CUtils.GetIntPlayerPrefs("LackCoinsClose", 0);
        m_TotalExtraAdded = CUtils.GetIntPlayerPrefs("total_extra_added", 0);
        m_VideoShowTimes = CUtils.GetIntPlayerPrefs("shop_video_showtimes", 0);
        m_PlayerOpenGameTimes = CUtils.GetIntPlayerPrefs("PlayerOpenGameTimes", 0);

        // With nothing saved, the language defaults to LAN_EN.
        PlayerLanguage = CUtils.GetIntPlayerPrefs("Player_Languages_info_word", (int)LanguagesManager.Languages.LAN_EN);

        // A missing key means full lives.
        m_LifeCount = CPlayerPrefs.GetInt("LifeCount", Const.LifeMaxCount);
        // Here a missing refill time defaults to now, while LevelData defaults to 2018.
        m_LatestLifeTime = CUtils.ConvertTime(CPlayerPrefs.GetString("LatestLifeTime",DateTime.Now.ToString(CultureInfo.InvariantCulture)),DateTime.Now);

        // Every flag falls back to false when unsaved.
        m_IsBuy = CUtils.GetBoolPlayerPrefs("buy_item", false);
        m_IsRemoveAd = CUtils.GetBoolPlayerPrefs("remove_ads", false);
        m_RateGame = CUtils.GetBoolPlayerPrefs("rate_game", false);
        m_LocalNotification = CUtils.GetBoolPlayerPrefs("localnotification_enabled", false);
        m_Downloadbackground = CUtils.GetBoolPlayerPrefs("downloadbackground", false);
        m_FbLogined = CUtils.GetBoolPlayerPrefs("PlayerFaceBookLogined", false);
        mapDailyGuidIsShowed = CUtils.GetBoolPlayerPrefs("PlayerMapDailyGuidIsShowed", false);

        // The default is formatted with the invariant culture and also passed as ConvertTime's
        // fallback, so a missing key and an unparsable string both give the same fixed early time;
        // the first NearLoginTime set then yields a very large login gap.
        m_NearLoginTime = CUtils.ConvertTime(CPlayerPrefs.GetString("Info_playernearloginPayTime", new DateTime(1970, 1, 1, 0, 0, 0).ToString(CultureInfo.InvariantCulture)), new DateTime(1970, 1, 1, 0, 0, 0));
        m_InstallAppTime = CUtils.ConvertTime(CPlayerPrefs.GetString("FirstInstallDay",DateTime.Now.ToString(CultureInfo.InvariantCulture)),DateTime.Now);

        m_IsSubscription = CUtils.GetBoolPlayerPrefs("Player_Subscription", false);

        //视频奖励相关
        m_ResetVideoTime = CUtils.ConvertTime(CPlayerPrefs.GetString("ResetRewardVideoTime", new DateTime(1970, 1, 1, 0, 0, 0).ToString(CultureInfo.InvariantCulture)), new DateTime(1970, 1, 1, 0, 0, 0));

        // Sign-claim count and date use the same fixed early default as the login time, so with
        // nothing saved the last claim reads as long ago.
        m_DailySignClaimCount = CUtils.GetIntPlayerPrefs("PlayerDailySignClaimCount", 0);
        m_LastDailySignClaimDate = CUtils.ConvertTime(CPlayerPrefs.GetString("PlayerLastDailySignClaimDate", new DateTime(1970, 1, 1, 0, 0, 0).ToString(CultureInfo.InvariantCulture)), new DateTime(1970, 1, 1, 0, 0, 0));

        //信息分流
        m_NetUrl = CUtils.GetStringPlayerPrefs("SuperNetUrl", string.Empty);

        // The address and preserve strings default to empty.
        m_IapNetUrl = CUtils.GetStringPlayerPrefs("IapNetUrl", string.Empty);
        m_PlayerPreserve = CUtils.GetStringPlayerPrefs("PlayerPreserve", string.Empty);

        // Unlike the other strings, the word group defaults to "Default".
        m_PlayerWordGroup = CUtils.GetStringPlayerPrefs("PlayerWordGroup", "Default");
    }

    #region 快递魔块
    public int LifeCount
    {
        get
        {
            return m_LifeCount;
        }

        // The refill clock restarts when spending from a full 5 or when lives rise. The value is
        // neither clamped nor checked for being negative.
        set
        {
            if (m_LifeCount >= Const.LifeMaxCount)
            {
                // Assigning through the property, not the field, also saves the new refill time.
                LatestLifeTime = DateTime.Now;
            }
            else if(value > m_LifeCount)
            {
                LatestLifeTime = DateTime.Now;
            }
            // The checks above must read the old m_LifeCount; moving this line above them would
            // make the value > m_LifeCount test compare the new value with itself and never pass.
            m_LifeCount = value;
            CPlayerPrefs.SetInt("LifeCount", value);
            // Raised only after the field and the saved key are updated, so listeners that read
            // LifeCount see the new value.
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.LifeCountChange);
        }
    }

    public DateTime LatestLifeTime
    {
        get
        {
            return m_LatestLifeTime;
        }

        set
        {
            m_LatestLifeTime = value;
            // Formatted with the current culture, unlike ResetVideoTime and
            // LastDailySignClaimDate, which use the invariant culture.
            CPlayerPrefs.SetString("LatestLifeTime", value.ToString());
        }
    }

    #endregion

    #region Player数据
    public DateTime NearLoginTime
    {
        get
        {
            return m_NearLoginTime;
        }

        set
        {
            // Must run before the field is overwritten so the gap is measured against the previous
            // login; the gap is held only in memory.
            LoginDistanceInTwoLogin = (DateTime.Now - m_NearLoginTime).TotalDays;
            m_NearLoginTime = value;
            // Also saved in current-culture format.
            CPlayerPrefs.SetString("Info_playernearloginPayTime", value.ToString());
        }
    }

    /// <summary>
    /// Fractional days between the previous login and now, e.g. a 36-hour gap gives 1.5; it stays 0
    /// until NearLoginTime is set during the session.
    /// </summary>
    public double LoginDistanceInTwoLogin { get; set; }

    public int CompleteLevelPerDay
    {
        get
        {
            return m_CompleteLevelPerDay;
        }

        set
        {
            m_CompleteLevelPerDay = value;
            CPlayerPrefs.SetInt("player_complete_level_per_day", value);
        }
    }

    /// <summary>
    /// Not saved; it counts only within the session.
    /// </summary>
    public int WordWrongTimes
    {
        get
        {
            return m_WordWrongTimes;
        }
        set
        {
            m_WordWrongTimes = value;
        }
    }

    public int LoginDays
    {
        get
        {
            return m_LoginDays;
        }

        set
        {
            m_LoginDays = value;
            CPlayerPrefs.SetInt("player_login_days", value);
        }
    }

    /// <summary>
    /// Saved under "PlayerOpenGameTimes" even though the property name differs.
    /// </summary>
    public int PlaerOpenGameTimes
    {
        get
        {
            return m_PlayerOpenGameTimes;
        }
        set
        {
            m_PlayerOpenGameTimes = value;
            CPlayerPrefs.SetInt("PlayerOpenGameTimes", m_PlayerOpenGameTimes);
        }
    }
        
    public DateTime InstallAppTime
    {
        get
        {
            return m_InstallAppTime;
        }
        set
        {
            m_InstallAppTime = value;
            CPlayerPrefs.SetString("FirstInstallDay", value.ToString());
            // Changing the install date retags the player, since tagging may depend on install
            // age.
            AppFacade.Instance.GetDataManager().BusinessData.TaggingPlayer();
        }
    }

    #endregion

    #region Shop数据
    public int OpenShopTimes
    {
        get
        {
            return m_OpenShopTimes;
        }

        set
        {
            // The field is updated before the check below, so the test uses the new count: with a
            // configured count of 3, setting 2 gives 2 + 1 == 3 and loads the ad.
            m_OpenShopTimes = value;
            CPlayerPrefs.SetInt("info_playerOpenShopTimes", value);
            AppFacade.Instance.GetDataManager().BusinessData.TaggingPlayer();
            // Preloads an interstitial one shop opening before the configured count, so it is
            // ready when that count is reached.
            if(m_OpenShopTimes + 1 == AppFacade.Instance.GetDataManager().BusinessData.ConfigData.ADsConfig.InterstitialShopOpenTimes)
            {
                AppFacade.Instance.GetAdManager().LoadInterstitial("complete");
            }
        }
    }

    public int ExtraProgress
    {
        get
        {
            return m_ExtraProgress;
        }

        set
        {
            m_ExtraProgress = value;
            CPlayerPrefs.SetInt("extra_progress", value);
        }
    }

    public int ExtraTarget
    {
        get
        {
            return m_ExtraTarget;
        }

        set
        {
            m_ExtraTarget = value;
            CPlayerPrefs.SetInt("extra_target", value);
        }
    }

    public bool ShowExtraWordVideo
    {
        get
        {
            return m_ShowExtraWordVideo;
        }

        set
        {
            // Not saved, so it starts false on each launch.
            m_ShowExtraWordVideo = value;
        }
    }

    public int LackCoinsClose
    {
        get
        {
            return m_LackCoinsClose;
        }
        set
        {
            m_LackCoinsClose = value;
            CPlayerPrefs.SetInt("LackCoinsClose", value);
        }
    }

    public int TotalExtraAdded
    {
        get
        {
            return m_TotalExtraAdded;
        }

        set
        {
            m_TotalExtraAdded = value;
            CPlayerPrefs.SetInt("total_extra_added", value);
        }
    }

    public int VideoShowTimes
    {
        get
        {
            return m_VideoShowTimes;
        }

        set
        {
            m_VideoShowTimes = value;
            CPlayerPrefs.SetInt("shop_video_showtimes", value);
        }
    }

    public bool IsBuy
    {
        get
        {
            return m_IsBuy;
        }

        set
        {
            m_IsBuy = value;
            CPlayerPrefs.SetBool("buy_item", value);
        }
    }

    public bool IsRemoveAd
    {
        get
        {
            return m_IsRemoveAd;
        }

        set
        {
            m_IsRemoveAd = value;
            CPlayerPrefs.SetBool("remove_ads", value);
        }
    }

    public bool IsSubscription
    {
        get
        {
            return m_IsSubscription;
        }

        set
        {
            m_IsSubscription = value;
            CPlayerPrefs.SetBool("Player_Subscription", value);
        }
    }

    public bool IsPopupSpecialOffer
    {
        get
        {
            return m_IsPopupSpecialOffer;
        }

        set
        {
            m_IsPopupSpecialOffer = value;
            // Saved but never read back in Initilize, so it starts false on every launch.
            CPlayerPrefs.SetBool("Player_sop", value);
        }
    }

    #endregion

    //EVERY LEVEL EXTRA WORDS
    public void SetExtraWords(int world, int subWorld, int level, string[] extraWords)
    {
        // Key is built as extra_words_world_subWorld_level, e.g. extra_words_1_2_5; each level
        // keeps its own list.
        CryptoPlayerPrefsX.SetStringArray("extra_words_" +world+"_"+subWorld+"_"+ level, extraWords);
    }

    public string[] GetExtraWords(int world,int subWorld,int level)
    {
        // Reads with the same key layout as SetExtraWords; both must build the key identically or
        // saved lists are not found.
        return CryptoPlayerPrefsX.GetStringArray("extra_words_" + world + "_" + subWorld + "_" + level);
    }

    public int GetDaysGapInstallApp()
    {
        // Duration makes the gap positive even if the clock went backwards; the install day counts
        // as day 1.
        TimeSpan _tempspan = DateTime.Now.Subtract(m_InstallAppTime).Duration();
        // Only whole days count, e.g. 30 hours after install gives Days = 1 and a result of 2.
        return _tempspan.Days + 1;
    }

    #region UI相关方法
    public int Player_Language
    {
        get
        {
            // Returns the int read in Initilize, which LAN_EN seeds when nothing is saved.
            return PlayerLanguage;//the same at LanguagesInfoWord
        }
        set
        {
            //get information language set
            PlayerLanguage = value;//the same at LanguagesInfoWord
            CPlayerPrefs.SetInt("Player_Languages_info_word", value);
        }
    }
    #endregion

    //奖励视频相关

    public DateTime ResetVideoTime
    {
        get
        {
            return m_ResetVideoTime;
        }
        set
        {
            m_ResetVideoTime = value;
            // Invariant culture, matching the format of the default string used in Initilize.
            CPlayerPrefs.SetString("ResetRewardVideoTime", value.ToString(CultureInfo.InvariantCulture));
        }
    }

    public bool LocalNotification
    {
        get
        {
            return m_LocalNotification;
        }
        set
        {
            m_LocalNotification = value;
            // Saved here and restored in Initilize.
            CPlayerPrefs.SetBool("localnotification_enabled", value);
        }
    }

    public bool RateGame
    {
        get
        {
            return m_RateGame;
        }
        set
        {
            m_RateGame = value;
            CPlayerPrefs.SetBool("rate_game", value);
        }
    }

    public bool Downloadbackground
    {
        get
        {
            return m_Downloadbackground;
        }
        set
        {
            m_Downloadbackground = value;
            CPlayerPrefs.SetBool("downloadbackground", value);
        }
    }

    public bool FbLogined
    {
        get
        {
            return m_FbLogined;
        }
        set
        {
            m_FbLogined = value;
            // The saved key mirrors this login flag and is read back in Initilize.
            CPlayerPrefs.SetBool("PlayerFaceBookLogined", m_FbLogined);
        }
    }

    public bool MapDailyGuidIsShowed
    {
        get
        {
            return mapDailyGuidIsShowed;
        }
        set
        {
            mapDailyGuidIsShowed = value;
            CPlayerPrefs.SetBool("PlayerMapDailyGuidIsShowed", mapDailyGuidIsShowed);
        }
    }

    #region daily sign claim
    public int DailySignClaimCount
    {
        get
        {
            return m_DailySignClaimCount;
        }
        set
        {
            m_DailySignClaimCount = value;
            // The count is saved immediately, with no cap or reset logic here.
            CPlayerPrefs.SetInt("PlayerDailySignClaimCount", m_DailySignClaimCount);
        }
    }
    public DateTime LastDailySignClaimDate
    {
        get
        {
            return m_LastDailySignClaimDate;
        }

        set
        {
            m_LastDailySignClaimDate = value;
            // Invariant culture, so the saved date matches the default format used in Initilize.
            CPlayerPrefs.SetString("PlayerLastDailySignClaimDate", m_LastDailySignClaimDate.ToString(CultureInfo.InvariantCulture));
        }
    }
    #endregion

    //信息分流相关的属性
    public string SuperNetUrl
    {
        get
        {
            return m_NetUrl;
        }

        set
        {
            m_NetUrl = value;
            // Strings are stored exactly as given, with no check for null or empty values.
            CPlayerPrefs.SetString("SuperNetUrl", m_NetUrl);
        }
    }
    public string IapNetUrl
    {
        get
        {
            return m_IapNetUrl;
        }

        set
        {
            m_IapNetUrl = value;
            CPlayerPrefs.SetString("IapNetUrl", m_IapNetUrl);
        }
    }

    public string PlayerPreserve
    {
        get
        {
            return m_PlayerPreserve;
        }

        set
        {
            m_PlayerPreserve = value;
            CPlayerPrefs.SetString("PlayerPreserve", m_PlayerPreserve);
        }
    }

    public string PlayerWordGroup
    {
        get
        {
            return m_PlayerWordGroup;
        }

        set
        {
            // Any value replaces the "Default" group read at start-up.
            m_PlayerWordGroup = value;
            CPlayerPrefs.SetString("PlayerWordGroup", m_PlayerWordGroup);
        }
    }
}
