/*
 * Applies login-time resets by comparing the current time with the stored last login time, then
 * saves the current time as the new last login. A gap of eight hours or more resets the video show
 * count, and a gap of a full day or more resets daily level and offer counters. A change of
 * calendar day adds a login day and clears daily state. Promotion progress then advances if the
 * limited or regular offer window has expired, and the login is reported.
 */
using System;
using UnityEngine;

public class LoginPerDay
{
    public static void Init()
    {

        #region 关于存储第一次登陆日期，计算天数
        CUtils.SetPlayerOnToday();

        // days compares only day-of-year. A login at 23:00 followed by one at 01:00 the next day
        // gives 1, while the same date a year later gives 0.
        int currentDay = DateTime.Now.DayOfYear;

        int nearDay = AppFacade.Instance.GetDataManager().PlayerData.NearLoginTime.DayOfYear;

        int days = currentDay - nearDay;


        // Elapsed wall time drives the hour-based resets below, independently of the calendar-day
        // check.
        TimeSpan timeSpan = DateTime.Now - AppFacade.Instance.GetDataManager().PlayerData.NearLoginTime;

        if (CPlayerPrefs.HasKey("Info_playernearloginPayTime"))
        {

        }

        #endregion
        if (timeSpan.TotalHours >= 8)
        {
            AppFacade.Instance.GetDataManager().PlayerData.VideoShowTimes = 0;
        }

        if (timeSpan.TotalDays >= 1)
        {
            //24小时登陆
            PlayerLoginPer24Hours();
        }

        // Both this branch and the 24-hour branch can run on the same login.
        if (days != 0)
        {

            //逻辑-登陆天数计算
            PlayerLoginPerDay();
        }

        //重置促销
        PromoteSaleReset();
        //存储
        AppFacade.Instance.GetDataManager().PlayerData.NearLoginTime = DateTime.Now;


        //统计数据
        ReportDataManager.PlayerLogin();
    }

    static void PlayerLoginPerDay()
    {
        AppFacade.Instance.GetDataManager().PlayerData.LoginDays += 1;

        AppFacade.Instance.GetDataManager().FireBaseData.FacebookPanelShowTimes = 0;

        ReportDataManager.PostUser_new();

        // Deleting this preference clears the saved daily level progress once per calendar day.
        CPlayerPrefs.DeleteKey("Daily_level_progress");
    }

    /// <summary>
    /// 24小时后
    /// </summary>
    static void PlayerLoginPer24Hours()
    {
        AppFacade.Instance.GetDataManager().PlayerData.CompleteLevelPerDay = 0;
        //特惠商店显示
        AppFacade.Instance.GetDataManager().PlayerData.IsPopupSpecialOffer = false;
        //特惠商店弹窗30分钟次数统计
        AppFacade.Instance.GetDataManager().ShopData.PromotePopupTimesPerDay = 0;

    }

    #region 促销
    static void PromoteSaleReset()
    {

        // If the business config, the current user config or the IAP store is missing, the method
        // returns with no change and without starting the subscription timer.
        if (AppFacade.Instance.GetDataManager().BusinessData.ConfigData == null)
        {
            return;
        }

        if (AppFacade.Instance.GetDataManager().BusinessData.ConfigData.GetCurrentUserConfig() == null)
        {
            return;
        }
        //有限时促销,且过期
        IapStore iap = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.IapStore;
        if (iap == null)
        {
            return;
        }

        if (AppFacade.Instance.GetDataManager().ShopData.LimitSaleIsActive)
        {
            TimeSpan limitTimeSpan = DateTime.Now - AppFacade.Instance.GetDataManager().ShopData.LimitSaleActiveTime;

            // Expired when the hours since activation exceed exist time plus gap time; with exist
            // 24 and gap 12, it expires once more than 36 hours have passed.
            if (limitTimeSpan.TotalHours - Convert.ToInt32(iap.LimitedOfferExistTime) > Convert.ToInt32(iap.LimitedOfferGapTime))
            {
                AppFacade.Instance.GetDataManager().ShopData.PromotePopupTimes = 0;
                AppFacade.Instance.GetDataManager().ShopData.PromotePopupProgress += 1;

                AppFacade.Instance.GetDataManager().ShopData.LimitSaleIsActive = false;

                TalvoZa.Log.Info("限时促销超时，重置.");

                if (ConsoleManager._instacne.UseTestURL)
                {
                    Toast.instance.ShowMessage("限时促销超时，重置限时促销，弹版进度+1.");
                }
            }
        }
        else
        {
            TimeSpan timeSpan =DateTime.Now -AppFacade.Instance.GetDataManager().BusinessData.PreviousPayMoneyTime;
            // Days counts whole days only, so 2 days 23 hours counts as 2.
            int timeCounter =timeSpan.Days;
            if (timeCounter >= Convert.ToInt32(iap.SpecialOfferChangeAfterDays))
            {
                AppFacade.Instance.GetDataManager().ShopData.PromotePopupTimes = 0;
                AppFacade.Instance.GetDataManager().ShopData.PromotePopupProgress += 1;


                // Resetting the reference time restarts the day count, so the next advance needs
                // another full interval.
                AppFacade.Instance.GetDataManager().BusinessData.PreviousPayMoneyTime = DateTime.Now;

                TalvoZa.Log.Info("非限时弹版促销超时，重置.");

                if (ConsoleManager._instacne.UseTestURL)
                {
                    Toast.instance.ShowMessage("非限时弹版促销超时，重置非限时促销，弹版进度+1.");
                }
            }
        }
        // Runs after either branch whenever all three config checks have passed.
        PromoteController.Instance.BeginSubscriptionTimer();

    }
    #endregion 

}
