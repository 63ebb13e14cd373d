/*
 * Static helpers that read and write player statistics, mostly as counters in CPlayerPrefs under
 * fixed keys. Each Set method reads the current value through its getter and stores it plus one.
 * Several getters catch exceptions and return a fallback of 0, 1 or -1 instead of throwing.
 */
using System;

public class PlayerInfoUtils
{
    /// <summary>
    /// 上次登录的天数差
    /// </summary>
    /// <returns></returns>
    public static double GetLoginDistanceTime()
    {
        // Any exception while reaching PlayerData, such as a null manager along the chain, returns
        // 0.
        try
        {
            return AppFacade.Instance.GetDataManager().PlayerData.LoginDistanceInTwoLogin;
        }
        catch
        {
            return 0;
        }
    }

    const string playerADcompletedTimes = "info_player_ad_completed_times";

    public static void Setad_video_completed()
    {
        // Counts completed ad videos; the variable is named day but holds that count.
        int day = CPlayerPrefs.GetInt(playerADcompletedTimes, 0);
        day++;
        CPlayerPrefs.SetInt(playerADcompletedTimes, day);
    }

    public static int Get_ad_video_completedTimes()
    {
        return CPlayerPrefs.GetInt(playerADcompletedTimes, 0);
    }

    public static void Set1stWeekPassLevel(int day)
    {
        // The key includes the day number. For example, day 3 raises passlevel_day3 from its
        // stored value (0 if absent) by one. If the read fails and returns -1, the stored value
        // becomes 0.
        CPlayerPrefs.SetInt(string.Format("passlevel_day{0}", day.ToString()), Get1stWeekPassLevel(day) + 1);
    }

    public static int Get1stWeekPassLevel(int day)
    {
        try
        {
            return CPlayerPrefs.GetInt(string.Format("passlevel_day{0}", day.ToString()), 0);
        }
        catch (Exception)
        {
            return -1;
        }
    }

    /// <summary>
    /// 连续登录天数,单机为1
    /// </summary>
    /// <returns></returns>
    public static int GetLoginContinueDay()
    {
        try
        {
            // Defaults to 1 when the key has never been set; -1 means the read threw.
            return CPlayerPrefs.GetInt("Login_Continue_day", 1);
        }
        catch (Exception)
        {
            return -1;
        }
    }

    /// <summary>
    /// 平均登录天数
    /// </summary>
    /// <returns></returns>
    public static int GetLoginDays()
    {
        try
        {
            return CPlayerPrefs.GetInt("login_days_average", 1);
        }
        catch
        {
            return 1;
        }
    }

    public static void SetPassLevelDay()
    {
        CPlayerPrefs.SetInt("passlevel_day_average", GetPassLevelDay() + 1);
    }

    public static int GetPassLevelDay()
    {
        return CPlayerPrefs.GetInt("passlevel_day_average", 0);
    }


    public static string GetNearLoginUnlockLevels()
    {
        return CPlayerPrefs.GetString("Info_nearLogin_passLevels", "0");
    }

    public static void PlayerPurchaserSucceed(string productId)
    {
        // The product id itself is used as the preference key and stored as true.
        CPlayerPrefs.SetBool(productId, true);
    }

    public static int keeplogingamedays
    {
        get { return CPlayerPrefs.GetInt("keeplogingamedays", 0); }

        set { CPlayerPrefs.SetInt("keeplogingamedays", value); }
    }

    public static int keeplogingamedays_max
    {
        get { return CPlayerPrefs.GetInt("keeplogingamedays_max", 0); }

        set { CPlayerPrefs.SetInt("keeplogingamedays_max", value); }
    }

    public static int usehint_All
    {
        get { return CPlayerPrefs.GetInt("usehint_All", 0); }

        set { CPlayerPrefs.SetInt("usehint_All", value); }
    }
    public static float usehint_avg
    {
        // Divides total hints used by CurrentAbsUnlockLevel; for example, 30 hints over 10 levels
        // gives 3.0. Because this is float division, a level of 0 gives infinity or NaN instead of
        // throwing.
        get { return ((float)usehint_All) / AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel; }
    }

    public static int retry_timers_aug
    {
        get { return CPlayerPrefs.GetInt("retry_timers_aug", 0); }

        set { CPlayerPrefs.SetInt("retry_timers_aug", value); }
    }
}
