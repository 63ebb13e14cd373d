using System;
using UnityEngine;


/// <summary>
/// Gift settings read from user config. The lucky wheel values are kept as strings and parsed
/// elsewhere.
/// </summary>
public class UserConfigGiftReward
{
    /// <summary>
    /// 轮盘广告功能 重置赠送次数 每天
    /// </summary>
    public string LuckyWheelRewadCount;
    /// <summary>
    /// 每次进入赠送次数百分比
    /// </summary>
    public string LuckyWheelProbability;

    /// <summary>
    /// 每日签到 配置
    /// </summary>
    public UserConfigDailySign DailySign;
}
/// <summary>
/// Daily sign-in settings. The daily round starts at DailyStartHour:DailyStartMinutes, which
/// defaults to 03:00.
/// </summary>
public class UserConfigDailySign
{
    /// <summary>
    /// 1轮 定时 3点开始
    /// </summary>
    public int DailyStartHour = 3;
    /// <summary>
    /// 1轮 定时 0分开始
    /// </summary>
    public int DailyStartMinutes = 0;
    /// <summary>
    /// 奖品列表
    /// </summary>
    public UserConfigDailyGiftRound[] DailyGifts;

   /// <summary>
   /// Builds the time of day the round starts. For example, 3 and 0 give 03:00:00. Hours outside
   /// 0-23 or minutes outside 0-59 roll over into days or hours.
   /// </summary>
   public TimeSpan GetStartTimeSpan()
    {
        TimeSpan startTime = new TimeSpan(DailyStartHour, DailyStartMinutes, 0);

        return startTime;
    } 
}
/// <summary>
/// One round of sign-in gifts, holding one item per entry in Items.
/// </summary>
public class UserConfigDailyGiftRound
{
    public int Round;
    public UserConfigDailyGiftItem[] Items;
}

public class UserConfigDailyGiftItem
{
    public int Coins;
    public int WheelTimes;

    public int Hint1Count;
    public int Hint2Count;
    public int Hint3Count;
    public bool Hint3Unlock;

    public int Hint1SaleDuration;
    public int Hint2SaleDuration;
    public int Hint3SaleDuration;
}
