using UnityEngine;


/// <summary>
/// Dialog type. dialog类型
/// </summary>
public enum DialogType
{
    /// <summary>
    /// Values are implicit from 0 in listed order, so Pause is 0 and the default. Adding a member
    /// anywhere except the end renumbers every member after it.
    /// </summary>
    Pause,
    Shop,
    HowtoPlay,
    ExtraWord,
    Win,
    rate,
    email,
    Gift,
    ShopSuccess,
    RewardVideoDialog,//观看视频弹出框
    NoAdsOnSaleDialog,//超值大优惠
    DailyRewardDialog,
    DailyRewardCoinDialog,
    DailyRewardCostLessDialog,
    SettingDialog,	// 设置面板
    FBLoginGift,  // faceboor登陆礼包	
    InviteFriends,// faceboor 邀请弹出框	
    Friends,// faceboor list
    FBSignIn,
    PromptForPublishDialog,//faceboor 发布分享视频
    Inbox,
    PromotionIphoneX,
    DailyWinDialog, //每日挑战闯关win
    StoneDialog,//离谱词宝箱friends界面
    ShopSuccessDialog,//购买超值礼包成功界面
    AnswerDialog,//答题放小鸭界面
    BackDialog,//返回提示界面
    ShareScoreDialog,//分享成绩界面
    ShareRankDialog,//分享排名界面
    FBLoginFail, //FB重新登录提示界面
    PromotionNormal, //超值礼包1
    PromotionNoAds,//超值礼包无广告
    PromotionHalfHint, //超值礼包半价提示
    PromotionFreeHint, //超值礼包免费提示
    LimitSale,//限时促销
    SpecialOfferGift,//互动赢钥匙的礼包
    SevenDialog,//限时促销
    LuckyDialog,//幸运大放送
    ConsoleDialog,
    DailyGiftWheel,//新日历界面
    DailySignHelp,//每周help界面
    DailySignHint3Guide,//签到提示3引导
    ActivityReward, //活动领取界面
    MultiHintGuideDialog,//mutliHint引导界面
    ActivityCombDesDialog,
    ActivityCoinDesDialog,
    ActivityLevelDesDialog,
    ActivityHelpDialog,
    WaitDialog,
    QuitDialog,
    SubscriptionDialog,
    SubscriptionPrivilegeDialog,
    ChooseSyncDataDialog,
    ChooseSyncDataTipDialog,
    SubscriptionSuccessDialog,
    SelectHowToPlayDialog,//两关限时选择界面
    ShopPiggyBankDialog,//我的存钱罐界面
    CommentText,//评论id界面
    PushDialog,
    PushDisAbleDialog,
    PushContinueDialog,
    ShopAccountSuccessDialog,
    PiggyBankAccountDialog,
    PromoteVideoDialog,
    HintRewardDialog,
    RateGiftDialog,
    WinVideoRewardDialog,//成功关卡视频获取视频
    SpecialLevelDialog,//特殊关卡界面
    BonusWordDialog,//奖励词界面
    PiggyBankWinDialog,//赢取金钥匙弹窗
    HowToPlayGoodScoreDialog,
    OldRateDialog,
    EmailGiftDialog,//邮箱礼品码(2018.07)功能
    /// <summary>
    /// Add new members after this one so that existing numbers stay unchanged.
    /// </summary>
    EmailCodeDialog,//输入邮箱礼品码【宝箱打开】后界面(2018.07)功能
}
