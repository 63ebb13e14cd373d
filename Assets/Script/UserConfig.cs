using UnityEngine;

/// <summary>
/// One tier's settings, selected by ConfigName. The UserConfigData accessors return these sections
/// as they are, so a missing section reads as null.
/// </summary>
public class UserConfig
{
    public string ConfigName;

    public UserConfigADs   ConfigADs;

    public IapStore ConfigStoreData;

    /// <summary>
    /// GetDailySign reads DailySign from this without a null check.
    /// </summary>
    public UserConfigGiftReward ConfigGiftReward;

    public UserConfigLevelDifficulty ConfigLevelDifficulty;

    public ConfigRateDialog ConfigRateDialog;
}

/// <summary>
/// 广告配置
/// </summary>
public class UserConfigADs
{
    /// <summary>
    /// 商店广告
    /// </summary>
    public ShopRewardVideoConfig ShopRewardVideoConfig;

    /// <summary>
    /// 游戏广告
    /// </summary>
    public GamePlayRewardVideoConfig GamePlayRewardVideoConfig;

    /// <summary>
    /// 金币不足广告
    /// </summary>
    public LackCoinRewardVideoConfig LackCoinRewardVideoConfig;

    public BonusWordRewardVideoConfig BonusWordRewardVideoConfig;
    /// <summary>
    /// 【分世界】分世界通关奖励
    /// </summary>
    public SubworldRewardVideoConfig SubworldRewardVideoConfig;
    /// <summary>
    /// 广告冷却时间
    /// </summary>
    public int VideoCycleHours;

    /// <summary>
    /// 广告一次显示总数
    /// </summary>
    public int VideoMaxCount;

    /// <summary>
    /// 插屏商店次数
    /// </summary>
    public int InterstitialShopOpenTimes;

    /// <summary>
    /// 插屏结算时间
    /// </summary>
    public int InterstitialCompleteWaitTime;


    /// <summary>
    /// 插屏开始关卡
    /// </summary>
    public int InterstitialBeginLevel;


    /// <summary>
    /// 插屏一次显示总数
    /// </summary>
    public int InterstitialMaxCount;

    public int BannerBeginLevel;

}

/// <summary>
/// 广告配置
/// </summary>
public class BaseRewardVideoConfig
{
    /// <summary>
    /// Fields shared by each reward-video placement config.
    /// </summary>
    public bool IsShown;

    public int BeginLevel;

    public int RewardCoin;

    public bool RewardHint;
    //客户端游戏中弹出看广告选择框的时间
    public int VideoWaitTime;
}

/// <summary>
/// 商店广告配置
/// </summary>
public class ShopRewardVideoConfig : BaseRewardVideoConfig
{

}

/// <summary>
/// 游戏内广告配置
/// </summary>
public class GamePlayRewardVideoConfig : BaseRewardVideoConfig
{
    //游戏内金币不足次数显示广告
    public int WrongTimes;
}
