/*
 * Plain holders for configuration values: per-channel ad settings, an email-code reward,
 * extra-word rewards, friend-invite lists and daily rewards. They carry no logic. The constructors
 * give defaults that stay in place for any key the JSON leaves out. Most values, numbers and flags
 * included, are kept as strings, so whoever reads them must parse them.
 */
using UnityEngine;


/// <summary>
/// Groups a channel's settings with its interstitial and reward-video sub-objects. These three
/// classes use public fields with no JsonProperty names and no constructor, so JSON keys map by
/// field name and any missing key leaves null.
/// </summary>
public class ChannelAdsData
{
    public string id;
    public string channelKey;
    public string BannerBeginLevel; //BeginLevel-Banner开始关卡	
    /// <summary>
    /// A string rather than a bool, so readers must compare or parse its text.
    /// </summary>
    public string GameVideoOpenOrClose;
    public ChannelInterstitialData interstitialData;
    public ChannelRewardVideoData rewardVideoData;
}

public class ChannelInterstitialData
{
    public string ShopOpenTimes; //ShopOpenTimes-Interstitial进商店打开次数
    public string BeginLevel; //BeginLevel-Interstitial开始关卡
    public string ShowTimes; //ShowTimes-Interstitial游戏中展示间隔
    public string CompelteWaitTime; //CompelteWaitTime-Interstitial强制广告展示间隔
}

public class ChannelRewardVideoData
{
    public string BeginLevel; // BeginLevel_-RewardVideo开始关卡
    /// <summary>
    /// The fields below without comments are strings as well; any waiting times or levels they hold
    /// have to be parsed by the reader.
    /// </summary>
    public string GameVideoBeginLevel;
    public string CycleHours; // CycleHours-RewardVideo展示时间间隔
    public string MaxCounts; // MaxCounts-RewardVideo最大展示数量
    public string GameRewardVideoWaitTime;
    public string WinRewardVideoWaitTime;
    public string ExtraRewardVideoWaitTime;
    public string ShopRewardVideoWaitTime;
}

public class EmailCodeConfig
{
    public EmailCodeConfig()
    {
        Enable = true;
        // Levels is a comma-separated string, "15,25" by default, and has to be split and parsed
        // by its reader.
        Levels = "15,25";
        RewardCoins = 1000;
    }

    [Newtonsoft.Json.JsonProperty("Enable")]
    public bool Enable { get; set; }
    [Newtonsoft.Json.JsonProperty("Levels")]
    public string Levels { get; set; }
    [Newtonsoft.Json.JsonProperty("RewardCoins")]
    public int RewardCoins { get; set; }
}
public class ExtraWordData
{
    /// <summary>
    /// Defaults: first, second and third target counts of 5, 10 and 20, a normal target of 30, and
    /// a reward of 25 for each of the four.
    /// </summary>
    public ExtraWordData()
    {
        NormalTargetCount = 30;
        NormalReward = 25;
        FirstTargetCount = 5;
        FirstReward = 25;
        SecondTargetCount = 10;
        SecondReward = 25;
        ThirdTargetCount = 20;
        ThirdReward = 25;
    }

    [Newtonsoft.Json.JsonProperty("NormalTargetCount")]
    public int NormalTargetCount { get; set; }
    [Newtonsoft.Json.JsonProperty("NormalReward")]
    public int NormalReward { get; set; }

    [Newtonsoft.Json.JsonProperty("FirstTargetCount")]
    public int FirstTargetCount { get; set; }
    [Newtonsoft.Json.JsonProperty("FirstReward")]
    public int FirstReward { get; set; }

    [Newtonsoft.Json.JsonProperty("SecondTargetCount")]
    public int SecondTargetCount { get; set; }
    [Newtonsoft.Json.JsonProperty("SecondReward")]
    public int SecondReward { get; set; }

    [Newtonsoft.Json.JsonProperty("ThirdTargetCount")]
    public int ThirdTargetCount { get; set; }
    [Newtonsoft.Json.JsonProperty("ThirdReward")]
    public int ThirdReward { get; set; }
}

public class FacebookScoreData
{
    public FacebookScoreData()
    {
        // Both defaults are comma-separated strings of five entries each, so they have equal
        // lengths until the JSON replaces one of them.
        InviteFriendCount= "5,10,20,40,80";
        InviteFriendReward = "25,50,80,100,250";
    }

    [Newtonsoft.Json.JsonProperty("InviteFriendReward")]
    public string InviteFriendReward{ get; set; }
    [Newtonsoft.Json.JsonProperty("InviteFriendCount")]
    public string InviteFriendCount { get; set; }
}
public class DailyRewardData
{
    public DailyRewardData()
    {
        // The flag defaults to the text "true", not a bool. The three coin rates default to 50, 35
        // and 15, which sum to 100, while Rate_HintHalf defaults to 40 apart from them.
        showDailyReward = "true";
        Rate_HintHalf = "40";
        Rate_Coin1 = "50";
        Rate_Coin2 = "35";
        Rate_Coin3 = "15";
        Coin1_value = "10";
        Coin2_value = "20";
        Coin3_value = "30";
    }
    [Newtonsoft.Json.JsonProperty("showDailyReward")]
    public string showDailyReward { get; set; }
    [Newtonsoft.Json.JsonProperty("Rate_HintHalf")]
    public string Rate_HintHalf { get; set; }
    [Newtonsoft.Json.JsonProperty("Rate_Coin1")]
    public string Rate_Coin1 { get; set; }
    [Newtonsoft.Json.JsonProperty("Rate_Coin2")]
    public string Rate_Coin2 { get; set; }
    [Newtonsoft.Json.JsonProperty("Rate_Coin3")]
    public string Rate_Coin3 { get; set; }
    [Newtonsoft.Json.JsonProperty("Coin1_value")]
    public string Coin1_value { get; set; }
    [Newtonsoft.Json.JsonProperty("Coin2_value")]
    public string Coin2_value { get; set; }
    [Newtonsoft.Json.JsonProperty("Coin3_value")]
    public string Coin3_value { get; set; }
}
