/*
 * Schedules local notifications: online-gift reminders, a daily 13:00 reminder, return reminders
 * and answer hints. SendNotificationAWord schedules the online gift one day out, the daily
 * reminder and the answer hints, then calls two ReportDataManager methods. The answer hint
 * decrypts the unlocked level's answer list and picks a word using the saved level progress. Ids
 * used are 1–3 for hints, 101 or 401 for daily, 202–203 for return and 301 for the online gift.
 * Each scheduling method catches its own exceptions, so a failure is logged or ignored and never
 * reaches the caller.
 */
using UnityEngine;
using TalvoZa;
using System;
using System.Collections.Generic;

public class LocalNotificationManager : MonoBehaviour
{
    public void SendNotificationAWord()
    {
        SendNotification_Online(1, 0, 0, 0);
        SendNotification_Daily();
        SendAnswerNotification();
        ReportDataManager.InitLocalNotification();
        ReportDataManager.LocalNoticeSend();
    }

    public void SendAnswerNotification()
    {
        try
        {
            // The unlocked world, subworld and level indices select the level. An out-of-range
            // index throws and is caught below, and then no hint is scheduled.
            GameLevel currentEndlessTargetLevel = AppFacade.Instance.GetDataManager().WordData.WordInfo.worldlist[AppFacade.Instance.GetDataManager().LevelData.UnlockedWorld]
                                    .subworldlist[AppFacade.Instance.GetDataManager().LevelData.UnlockedSubWorld]
                                        .gamelevellist[AppFacade.Instance.GetDataManager().LevelData.UnlockedLevel];
            // The answers are DES-decrypted and split on '|' into the level's word list.
            List<string> solution = XUtils.BuildListFromString<string>(DESEncrypt.DesDecrypt(currentEndlessTargetLevel.answers), '|');

            string[] currentProgress = AppFacade.Instance.GetDataManager().LevelData.LevelProgress;
            string wordStr = string.Empty;

            if (currentProgress == null)
            {
                wordStr = solution[0];
            }
            else if (currentProgress.Length == 0 || currentProgress.Length < solution.Count)
            {
                for (int i = 0; i < solution.Count; i++)
                {
                    wordStr = solution[0];
                }
            }
            else
            {
                // The first progress entry containing '0' picks the answer at the same index,
                // clamped to the last answer. For example, progress {"11","10"} with answers {A,B}
                // picks B. If no entry contains '0', wordStr stays empty.
                for (int i = 0; i < currentProgress.Length; i++)
                {
                    if (currentProgress[i].Contains("0"))
                    {
                        if (i >= solution.Count)
                        {
                            wordStr = solution[solution.Count - 1];
                        }
                        else
                        {
                            wordStr = solution[i];
                        }
                        break;
                    }
                }
            }
            ActualSendAnswerNotification(Language.Get("GAME_TITLE"), wordStr);

        }
        catch (Exception e)
        {
            Log.Info(e.StackTrace);
        }
    }
    public void ActualSendAnswerNotification(string title, string message)
    {
        try
        {
            // Inserts the word into the localized Noti_Answer_Des template, then schedules it
            // three times under ids 1, 2 and 3, at 2, 3 and 4 days ahead.
            string message_content = string.Format(Language.Get("Noti_Answer_Des"), message);

            LocalNotification.SendNotification(1, new TimeSpan(2, 0, 0, 0), 16200, title, message_content, "Answer", Language.Get("Noti_Answer_Title"));
            LocalNotification.SendNotification(2, new TimeSpan(3, 0, 0, 0), 16200, title, message_content, "Answer", Language.Get("Noti_Answer_Title"));
            LocalNotification.SendNotification(3, new TimeSpan(4, 0, 0, 0), 16200, title, message_content, "Answer", Language.Get("Noti_Answer_Title"));
        }
        catch
        {
            Log.Error("ActualSendAnswerNotification");
        }
    }

    public void SendNotification(string title, List<string> message)
    {
        try
        {
            // Random.Range with int bounds excludes the upper bound, so any list index can be
            // chosen. An empty list throws on indexing and is caught. The text is fixed English,
            // not localized, and uses id 1, the same id as the first answer hint.
            string message_content = "Stuck on current level? try the word \"" + message[UnityEngine.Random.Range(0, message.Count)] + "\"";

            LocalNotification.SendNotification(1, new TimeSpan(2, 0, 0, 0), 16200, title, message_content, string.Empty, string.Empty);
        }
        catch
        {
            Log.Error("CancalNotification_Online");
        }
    }
    public void SendNotification_Online(int day, int h, int m, int s)//在线礼包 
    {
        try
        {
            // The delay is built from the four arguments; SendNotificationAWord passes one day
            // with zero hours, minutes and seconds.
            LocalNotification.SendNotification(301, new TimeSpan(day, h, m, s), 16200, Language.Get("GAME_TITLE"), Language.Get("Noti_Reward_Des"), "OnlineGift", Language.Get("Noti_Reward_Title"));

            ReportDataManager.SendDailyNotification();
                 
        }
        catch (Exception e)
        {
            Log.Error("CancalNotification_Online"+e);
            ReportDataManager.PostUseExceptoin_new("SendNotification_Online", e.StackTrace);
        }
    }

    
    //回归推送
    public void SendNotification_backPlay()
    {
        try
        {
            // Return reminders go out at 3 and 4 days under ids 202 and 203. Any exception is
            // swallowed without logging.
            string Title = Language.Get("Noti_Back_Title");
            string message_content = Language.Get("Noti_Back_Des");

            LocalNotification.SendNotification(202, new TimeSpan(3, 0, 0, 0), 16200, Language.Get("GAME_TITLE"), message_content, "OnlineGift", Title);
            LocalNotification.SendNotification(203, new TimeSpan(4, 0, 0, 0), 16200, Language.Get("GAME_TITLE"), message_content, "OnlineGift", Title);

            ReportDataManager.SendDailyNotification();
        }
        catch (Exception)
        {
        }
    }

    public void SendNotification_Daily()//每日推送
    {
        try
        {
            // The single value 401 is stored under LocalNotification_Daily, whichever id is
            // scheduled below.
            int[] CurrentDays = new int[1] { 401 };
            System.DateTime today = DateTime.Today;//当天
            DateTime hour = System.DateTime.Now;//现在
            System.DateTime time = today.AddHours(13);

            // At 15:00 this difference is −2 hours, so after the rollover the delay becomes 22
            // hours.
            System.TimeSpan ts = time.Subtract(hour);
            // Once 13:00 has passed, the target rolls over to 13:00 tomorrow.
            if (ts.Ticks < 0)
            {
                time = today.AddDays(1);
                time = time.AddHours(13);
                ts = time.Subtract(hour);
            }
            bool nosendtoday;
            // When CUtils reports today as not played, the Noti_Daily_Des2 text is scheduled under
            // id 401; otherwise the regular daily text is scheduled under id 101.
            if (CUtils.GetTodayisnotPlayed(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day))
            {
                nosendtoday = true;
            }
            else
            {
                nosendtoday = false;
            }

            if (nosendtoday)
                LocalNotification.SendNotification(401, ts, 16200, Language.Get("GAME_TITLE"), Language.Get("Noti_Daily_Des2"), "Daily", Language.Get("Noti_Daily_Title2"));
            else
                LocalNotification.SendNotification(101, ts, 16200, Language.Get("GAME_TITLE"), Language.Get("Noti_Daily_Des"), "Daily", Language.Get("Noti_Daily_Title"));
            
            CryptoPlayerPrefsX.SetIntArray("LocalNotification_Daily", CurrentDays);

        }
        catch (Exception e)
        {
            Log.Error("LocalNotification_Daily" + e);
            ReportDataManager.PostUseExceptoin_new("SendNotification_Online", e.StackTrace);
        }
    }
}
