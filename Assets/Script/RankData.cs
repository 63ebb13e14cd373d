/*
 * Tracks the player's weekly leaderboard bookkeeping: device id, display name, default image, last
 * uploaded score and level, a week counter, the last server refresh stamp, and which weekly
 * rewards have been paid. The constructor loads these values from player prefs, and Init fills in
 * a missing id or name. SubWeeks compares the server's refersTime with the stored RefreshTime to
 * count weeks. NeedGetRewards calls SubWeeks, then pays last week's rank reward through GiveGifts
 * at most once per year_refersTime marker, and GiveGifts maps the rank to a coin string and queues
 * a gift. UpLoadInfos posts the score gained since the last successful upload, and the success
 * callback moves that baseline up to the current total.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;
using UnityEngine;


public class RankData
{
    /// <summary>
    /// 领奖的时间 2018_15|2018_16|
    /// </summary>
    private string getedRewardTime = string.Empty;
    /// <summary>
    /// The last refersTime seen from the server, kept as a string; empty means no week has been
    /// recorded yet.
    /// </summary>
    private string m_refreshTime = string.Empty;
    /// <summary>
    /// Starts at 1 on the first refresh stamp and goes up by one each time a new stamp arrives.
    /// </summary>
    private int currentweek = 0;
    private string idfaID = string.Empty;
    private bool initedScore = false;
    private string defaultImage;
    /// <summary>
    /// The constructor does not load this field, so it starts null until the setter is called.
    /// </summary>
    private string rewardTime;
    private string previousScore;
    private int previouslevel;
    private string tempName;

    /// <summary>
    /// Used by NeedGetRewards and SubWeeks as the source of refersTime and lastWeekRanking;
    /// NeedGetRewards falls back to its argument only when this is null.
    /// </summary>
    public ScoreRankData ScoreRankData;
    public List<GloInfoCardModel> lastWeekList;

    public RankData()
    {
        this.idfaID = CPlayerPrefs.GetString("PlayerIDFAID", string.Empty);
        this.defaultImage = CPlayerPrefs.GetString("PlayerDefaultImage", string.Empty);
        this.previousScore = CPlayerPrefs.GetString("PlayerPreviousScore", "0");
        this.tempName = CPlayerPrefs.GetString("PlayerTempName", string.Empty);
        this.getedRewardTime = CPlayerPrefs.GetString("PlayerGetedRewardTimes");
        this.m_refreshTime = CPlayerPrefs.GetString("PlayerRefreshRewardTimes", string.Empty);
        this.initedScore = CPlayerPrefs.GetBool("PlayerInitRankScore", false);
        this.currentweek = CPlayerPrefs.GetInt("PlayerGetedRewardWeeks", 0);
        // The level is read from UPlayerPrefs rather than CPlayerPrefs, to match the Previouslevel
        // setter.
        this.previouslevel = UPlayerPrefs.GetInt("PPLevel", 0);
    }

    public string GetedRewardTime
    {
        get
        {
            return getedRewardTime;
        }

        set
        {
            getedRewardTime = value;
             CPlayerPrefs.SetString("PlayerGetedRewardTimes", value);
        }
    }

    public int Currentweek
    {
        get
        {
            return currentweek;
        }
        set
        {
            currentweek = value;
            CPlayerPrefs.SetInt("PlayerGetedRewardWeeks", value);
        }
    }

    public string RefreshTime
    {
        get
        {
            return m_refreshTime;
        }

        set
        {
            m_refreshTime = value;
            CPlayerPrefs.SetString("PlayerRefreshRewardTimes", value);
        }
    }

    public string IdfaID
    {
        get
        {
            return idfaID;
        }

        set
        {
            idfaID = value;
            CPlayerPrefs.SetString("PlayerIDFAID", value);
        }
    }

    public bool InitedScore
    {
        get
        {
            return initedScore;
        }
        set
        {
            initedScore = value;
            CPlayerPrefs.SetBool("PlayerInitRankScore", value);
        }
    }

    public string DefaultImage
    {
        get
        {
            return defaultImage;
        }

        set
        {
            defaultImage = value;
            CPlayerPrefs.SetString("PlayerDefaultImage", value);
        }
    }

   

    /// <summary>
    /// Fills missing identity fields. The id is fetched once and persisted through IdfaID.
    /// defaultImage is assigned to the field and not saved, so "default" is reapplied on each call.
    /// For example, the 12-character id ABCDEFGHIJKL becomes the temp name IDABCDEFGH; an id of 10
    /// characters or fewer is used whole.
    /// </summary>
    public void Init()
    {
        if (string.IsNullOrEmpty(idfaID))
        {
            IdfaID = IronSourceAgent.GetIDFA();        
        }
        if (string.IsNullOrEmpty(defaultImage))
        {
            defaultImage = "default";
        }
        if (string.IsNullOrEmpty(tempName))
        {
            if (this.idfaID.Length > 10)
            {
                TempName = "ID" + idfaID.Substring(0, 8);
            }
            else
            {
                TempName = "ID" + idfaID;
            }
        }
    }

    /// <summary>
    /// The field ScoreRankData takes priority, and the argument is used only when the field is
    /// null. SubWeeks must run first so that Currentweek reflects the latest refresh stamp. A week
    /// count of 0 or 1 returns without paying anything.
    /// </summary>
    public void NeedGetRewards(ScoreRankData scoreRankData = null)
    {
       
        ScoreRankData useScoreRankData;
        if (ScoreRankData == null && scoreRankData != null)
        {
            useScoreRankData = scoreRankData;
            SubWeeks(scoreRankData);
        }
        else
        {
            useScoreRankData = ScoreRankData;
            SubWeeks();
        }
        if (Currentweek == 1 || Currentweek == 0)//上周给了
        {
            return;
        }
        var tempCalendar = new GregorianCalendar();
        // The marker is the current year and refersTime joined by an underscore, for example year
        // Y with refersTime 28 gives Y_28. It is appended with a trailing '|' before GiveGifts
        // runs, so the reward counts as paid even before the gift list is saved.
        if (!GetedRewardTime.Contains(string.Format("{0}_{1}", DateTime.Today.Year, useScoreRankData.data.refersTime)))//2017_28表示给过
        {
            TalvoZa.Log.Info(@"需要给上周的奖励");
            GetedRewardTime = GetedRewardTime + string.Format("{0}_{1}", DateTime.Today.Year, useScoreRankData.data.refersTime) + "|";
            GiveGifts(useScoreRankData.data.lastWeekRanking);
        }
    }


    /// <summary>
    /// RankRewardCoins must split on '|' into at least eight entries. Ranks map as follows: 1→entry
    /// 0, 2→1, 3→2, 4–10→3, 11–100→4, 101–500→5, 501–1000→6, and anything else, including 0 and
    /// ranks above 1000, →7. For example, rank 57 gets entry 4.
    /// </summary>
    public void GiveGifts(int index)
    {
        string coins = string.Empty;
        var tempValues = AppFacade.Instance.GetDataManager().SourceData.RankRewardCoins.Split('|');
        if (index == 1)
        {
            coins = tempValues[0];
        }
        else if (index == 2)
        {
            coins = tempValues[1];
        }
        else if (index == 3)
        {
            coins = tempValues[2];
        }
        else if (index >= 4 && index <= 10)
        {
            coins = tempValues[3];
        }
        else if (index >= 11 && index <= 100)
        {
            coins = tempValues[4];
        }
        else if (index >= 101 && index <= 500)
        {
            coins = tempValues[5];
        }
        else if (index >= 501 && index <= 1000)
        {
            coins = tempValues[6];

        }
        else
        {
            coins = tempValues[7];
        }
        // The coin string is stored as-is on a RewardCoinsInRank gift, added to the shared gift
        // list and saved straight away.
        var giftItem = new Gift();
        giftItem.RankRewardGifts = coins;
        giftItem.type = "RewardCoinsInRank";
        AppFacade.Instance.GetDataManager().FireBaseData.giftList.Add(giftItem);
        AppFacade.Instance.GetDataManager().FireBaseData.SaveGiftList();
    }

    public string RewardTime
    {
        get
        {
            return rewardTime;
        }

        set
        {
            rewardTime = value;
            CPlayerPrefs.SetString("PlayerPresRewardDataTime", value);
        }
    }

    public string PreviousScore
    {
        get
        {
            return previousScore;
        }

        set
        {
            previousScore = value;
            CPlayerPrefs.SetString("PlayerPreviousScore", previousScore);
        }
    }

    public int Previouslevel
    {
        get
        {
            return previouslevel;
        }

        set
        {
            previouslevel = value;
            UPlayerPrefs.SetInt("PPLevel", previouslevel);

        }
    }

    public string TempName
    {
        get
        {
            return tempName;
        }

        set
        {
            tempName = value;
            CPlayerPrefs.SetString("PlayerTempName", tempName);
        }
    }

    /// <summary>
    /// Skips the upload unless it is forced or the current total differs from the stored score
    /// text. The uploaded score is CUtils.GetCurrentWeekScore applied to the total minus the parsed
    /// PreviousScore.
    /// </summary>
    public void UpLoadInfos(bool forceUpload = false)
    {
        
        if (!forceUpload && PreviousScore == PlayerScore.All_PlayerScore + string.Empty)
            return;
        int previousScore = 0;
        // If the stored score is not numeric, the baseline stays 0 and the stored score is reset
        // to the current total. A total above Previouslevel×300 is then logged in rankUploadInfo
        // and the baseline becomes the total. For example, total 5000 at level 10 exceeds 3000, so
        // the difference sent is 0.
        if (!int.TryParse(PreviousScore, out previousScore))
        {
            PreviousScore = PlayerScore.All_PlayerScore.ToString();
            if (PlayerScore.All_PlayerScore - previousScore > Previouslevel * 300)
            {
                AppFacade.Instance.GetDataManager().ProcessData.rankUploadInfo += string.Format("关卡{0}-分数{1}存在作弊", Previouslevel, PlayerScore.All_PlayerScore - previousScore);
                previousScore = PlayerScore.All_PlayerScore;
            }
        }

        JObject jsonProperties = new JObject(
            new JProperty("deviceId", IdfaID),
            new JProperty("fbId", AppFacade.Instance.GetDataManager().FireBaseData.FBUserID),
            new JProperty("headUrl", AppFacade.Instance.GetDataManager().FireBaseData.FaceBookImageUrl),
            new JProperty("fbName", AppFacade.Instance.GetDataManager().FireBaseData.FBUsername),
            new JProperty("tempName", TempName),
            new JProperty("lastScore", PreviousScore),
            new JProperty("score", CUtils.GetCurrentWeekScore(PlayerScore.All_PlayerScore - previousScore).ToString()));
        TalvoZa.Log.Info("上传的分数是:" + (PlayerScore.All_PlayerScore - previousScore));
        var form = new WWWForm();
        form.AddField("row", jsonProperties.ToString());
        string url = "https://scores.example/uploadScore";
        // The sandbox endpoint is used whenever AppIsRelease is false.
        if (!ConsoleManager._instacne.AppIsRelease)
        {
            url = "https://scores.example/uploadScoreSandbox";
        }
        AppFacade.Instance.GetDownloadManager().PostForm(url, form, httpSuceed, httpFailed);
    }



    /// <summary>
    /// Moves the baseline to the current total and resets the level count, both persisted, so the
    /// next upload sends only the score gained after this one.
    /// </summary>
    void httpSuceed(string text, Dictionary<string, string> responseHeaders)
    {        
        PreviousScore = PlayerScore.All_PlayerScore.ToString();
        Previouslevel = 0;//上传成功后进入1关
        TalvoZa.Log.Info("上传分数成功:" + text);
        AppFacade.Instance.GetDataManager().ProcessData.rankUploadInfo += "upOK,";
    }

    /// <summary>
    /// The baseline is left unchanged, so the next upload includes the score this one failed to
    /// send.
    /// </summary>
    void httpFailed(string error)
    {
        TalvoZa.Log.Error("上传分数失败:" + error);
        AppFacade.Instance.GetDataManager().ProcessData.rankUploadInfo += "upFail,";
    }

    /// <summary>
    /// Appends the player's own entry with the full running total as the score, not the weekly
    /// difference.
    /// </summary>
    public void GetcurrentWeekList(List<GloInfoCardModel> tempInfoList)
    {
        GloInfoCardModel infoModel = new GloInfoCardModel();
        infoModel.fbName = AppFacade.Instance.GetDataManager().FireBaseData.FBUsername;
        infoModel.headUrl = AppFacade.Instance.GetDataManager().FireBaseData.FaceBookImageUrl;
        infoModel.score = PlayerScore.All_PlayerScore + string.Empty;
        infoModel.deviceId = IdfaID;
        infoModel.fbId = AppFacade.Instance.GetDataManager().FireBaseData.FBUserID;
        infoModel.tempName = TempName;
        tempInfoList.Add(infoModel);
    }

    /// <summary>
    /// Appends the same entry as GetcurrentWeekList, but with the score fixed at "0".
    /// </summary>
    public void InsertSelf(List<GloInfoCardModel> tempInfoList)
    {
        GloInfoCardModel infoModel = new GloInfoCardModel();
        infoModel.fbName = AppFacade.Instance.GetDataManager().FireBaseData.FBUsername;
        infoModel.headUrl = AppFacade.Instance.GetDataManager().FireBaseData.FaceBookImageUrl;
        infoModel.score = "0";
        infoModel.deviceId = IdfaID;
        infoModel.fbId = AppFacade.Instance.GetDataManager().FireBaseData.FBUserID;
        infoModel.tempName = TempName;
        tempInfoList.Add(infoModel);

    }

    /// <summary>
    /// 设置周
    /// </summary>
    public void SubWeeks(ScoreRankData scoreRankData = null)
    {
        // Here the argument takes priority over the field, the reverse of NeedGetRewards.
        ScoreRankData useScoreRankData;
        if (scoreRankData != null)
        {
            useScoreRankData = scoreRankData;
        }
        else
        {
            useScoreRankData = ScoreRankData;
        }
        // On first use the stamp is stored, the week count starts at 1, and the current total
        // becomes the score baseline. That baseline is written through the data manager's RankData
        // rather than through this instance's property.
        if (string.IsNullOrEmpty(RefreshTime))//全新数据
        {
            RefreshTime = useScoreRankData.data.refersTime.ToString();
            Currentweek = 1;
            AppFacade.Instance.GetDataManager().RankData.PreviousScore = PlayerScore.All_PlayerScore + string.Empty;
        }
        else
        {
            // Any difference in stamp counts as one week. For example, stored 27 and server 28
            // moves the count from n to n+1, and a jump from 27 to 30 also adds just 1.
            if (RefreshTime != useScoreRankData.data.refersTime.ToString())
            {
                TalvoZa.Log.Info("刷新获取刷新时间并且周数+1:新时间:" + useScoreRankData.data.refersTime);
                Currentweek++;
                RefreshTime = useScoreRankData.data.refersTime.ToString();
            }
        }
    }

}
