/*
 * Keeps two scores in CPlayerPrefs. Playerscore is the per-level score: it uses a separate daily
 * key in Daily mode and otherwise counts only on the last level. All_PlayerScore is the running
 * total. The word, combo and daily helpers add to Playerscore through its setter, which raises
 * PlayerScoreChanged. Setting All_PlayerScore saves the old total in LastAllScore, clamps the new
 * value at zero, uploads it to Firebase when a Facebook user is logged in, credits the gain to the
 * SCORE event quest and uploads rank info. SyncScore overwrites the total from an outside value
 * and adjusts RankData.PreviousScore.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Facebook.Unity;

public class PlayerScore
{
    public static int Playerscore
    {
        get
        {
            if(AppFacade.Instance.GetDataManager().LevelData.gameMode == LevelData.GameMode.Daily)
            {
                return CPlayerPrefs.GetInt("Playerscore_daily", 0);
            }

            // Outside Daily mode the getter reports 0 unless the current level is the last one.
            if (!AppFacade.Instance.GetDataManager().LevelData.IsLastLevel())
                return 0;

            return CPlayerPrefs.GetInt("Playerscore", 0);
        }
        set
        {
            if (AppFacade.Instance.GetDataManager().LevelData.gameMode == LevelData.GameMode.Daily)
            {
                CPlayerPrefs.SetInt("Playerscore_daily", value);
            }
            else
            {
                // Writes outside the last level are ignored and return before PlayerScoreChanged
                // is raised, so they send no event.
                if (!AppFacade.Instance.GetDataManager().LevelData.IsLastLevel())
                    return;

                CPlayerPrefs.SetInt("Playerscore", value);
            }

            //send event data
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PlayerScoreChanged);
        }
    }

    public static int LastAllScore
    {
        get
        {
            // Until it is first set, this falls back to the current total, so the difference reads
            // as 0.
            return CPlayerPrefs.GetInt("PlayerLastAllScore", All_PlayerScore);
        }
        set
        {
            CPlayerPrefs.SetInt("PlayerLastAllScore", value);
        }
    }

    public static void ClearScore()
    {
        Playerscore = 0;
    }

    public static void ExtraWord(string word)
    {
        // Longer words score more: 3 letters or fewer give 1 and 4 to 7 letters give 2 to 5. Words
        // longer than 7 add nothing because no case matches.
        switch (word.Length)
        {
            case 0: case 1: case 2: case 3:
                Playerscore += 1;                                
                break;
            case 4:
                Playerscore += 2;                
                break;
            case 5:
                Playerscore += 3;                
                break;
            case 6:
                Playerscore += 4;                
                break;
            case 7:
                Playerscore += 5;                
                break;
        }
    }

    public static void comboword(int combo)
    {
        // The combo bonus counts only on the last level or in Daily mode and is capped at 6; combo
        // 9 adds 6, combo 4 adds 4.
        if (AppFacade.Instance.GetDataManager().LevelData.IsLastLevel() || AppFacade.Instance.GetDataManager().LevelData.gameMode == LevelData.GameMode.Daily)
        {
            if (combo > 6)
                Playerscore += 6;
            else
                Playerscore += combo;
        }
    }

    /// <summary>
    /// 赠送的分数
    /// </summary>
    /// <param name="score"></param>
    public static void GetExtraScores(int score)
    {
        Playerscore += score;
    }

    /// <summary>
    /// 获得一个词消除的分数，1分
    /// </summary>
    public static void GetOneWord()
    {
        Playerscore += 1;

    }

    public static void DailyGetAStar()
    {
        Playerscore += 3;
    }

    public static void DailyAddStarScore()
    {
        Playerscore += 3;
    }

    public static int All_PlayerScore
    {
        get
        {
            return CPlayerPrefs.GetInt("All_PlayerScore", 0);
        }
        set
        {
            // Must run before the write so LastAllScore holds the old total and the quest is
            // credited new minus old; going from 100 to 130 credits 30. A negative value is stored
            // as 0, so setting 10 to -5 credits -10.
            LastAllScore = All_PlayerScore;
            CPlayerPrefs.SetInt("All_PlayerScore", Mathf.Max(value,0));
            //send event data
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PlayerScoreChanged);

            // Uploading needs Firebase data, a Facebook login, an FBUserID longer than two
            // characters and a Firebase manager, checked in that order with short-circuiting.
            if (AppFacade.Instance.GetDataManager().FireBaseData != null
                && FB.IsLoggedIn
                && AppFacade.Instance.GetDataManager().FireBaseData.FBUserID.Length > 2
                && AppFacade.Instance.GetFireBaseManager() != null
                )
                AppFacade.Instance.GetFireBaseManager().UploadScore(All_PlayerScore.ToString());

            AppFacade.Instance.GetEventQuestManager().AddItemNum(
                    Const.EventQuestType.SCORE, All_PlayerScore - LastAllScore);

            AppFacade.Instance.GetDataManager().RankData.UpLoadInfos();
        }
    }

    public static void SyncScore(int score)
    {
        int previousValue = 0;
        // When PreviousScore parses, addValue is the local gain since that score. For example,
        // total 500 and previous 400 give addValue 100, and an incoming 450 sets PreviousScore to
        // 350. If score is not above addValue, PreviousScore becomes "0".
        if (int.TryParse(AppFacade.Instance.GetDataManager().RankData.PreviousScore, out previousValue))
        {
            int addValue = All_PlayerScore - previousValue;
            if(score> addValue)
            {
                AppFacade.Instance.GetDataManager().RankData.PreviousScore= (score- addValue).ToString();
            }
            else
            {
                AppFacade.Instance.GetDataManager().RankData.PreviousScore = "0";
            }

            AppFacade.Instance.GetDataManager().ProcessData.rankUploadInfo += "同步" + addValue + ",";
        }
        else
        {
            // An unparsable PreviousScore is replaced by the incoming score as a string.
            AppFacade.Instance.GetDataManager().ProcessData.rankUploadInfo += "同步0,";
            AppFacade.Instance.GetDataManager().RankData.PreviousScore = score + string.Empty;
        }

        
        
        // Writes the key directly instead of using the All_PlayerScore setter, so LastAllScore,
        // clamping and the quest credit are skipped.
        CPlayerPrefs.SetInt("All_PlayerScore", score);
        //send event data
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PlayerScoreChanged);

        if (AppFacade.Instance.GetDataManager().FireBaseData != null
                && FB.IsLoggedIn
                && AppFacade.Instance.GetDataManager().FireBaseData.FBUserID.Length > 2
                && AppFacade.Instance.GetFireBaseManager() != null
                )
            AppFacade.Instance.GetFireBaseManager().UploadScore(All_PlayerScore.ToString());

        AppFacade.Instance.GetDataManager().RankData.UpLoadInfos();
    }

    public static void InitDailyScore()
    {
        // Rebuilds daily-challenge score: 5 per star in DailyChallengeStarts, plus 1 per answer
        // longer than two characters for each day walked back from today while stars remain.
        int left = CUtils.DailyChallengeStarts;
        WordLib wordLib = AppFacade.Instance.GetDataManager().WordData.WordInfo;
        GameLevel gl;

        DateTime dt = DateTime.Now;
        int lastScore = 0;
        //获得每日任务的奖励
        lastScore += left * 5;
        // Looks back at most 70 days; if the stars are not used up by then, nothing is added to
        // the total.
        for (int i = 0; i < 70; i++)
        {
            // The level is chosen by day of year modulo 120, read before dt moves back a day.
            gl = wordLib.worldlist[0].subworldlist[dt.DayOfYear % 120].gamelevellist[0];
            
            int now = CUtils.GetDailyStars(
                 dt.Year,
                 dt.Month,
                 dt.Day);

            dt = dt.AddDays(-1);
            left -= now;
            if (left <= 0)
            {
                // The day that uses up the stars adds no answer points. For example, with 4 stars,
                // 3 today and 2 yesterday: the total gets 20 plus today's long answers, and
                // yesterday ends the loop.
                PlayerScore.All_PlayerScore += lastScore;
                return;
            }
            else
            {
                // Answers are stored DES-encrypted and separated by '|'.
                string[] ansList = DESEncrypt.DesDecrypt(gl.answers).Split(new[] { '|' });
                foreach (string item in ansList)
                {
                    if(item.Length >2)
                    {
                        lastScore ++;
                    }
                }
            }
        }
    }
}
