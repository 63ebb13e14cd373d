/*
 * Collects the words a player enters so they can be reported, but only on configured levels and
 * inside configured date and hour windows. The constructor parses that configuration once. OnInit
 * resets the list for each level and decides whether reporting applies; Update advances the
 * spacing timer. CollectReportWord filters each word, and ReportWordList posts the list when
 * reporting applies and always clears it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class WordCollector
{
    private const float REPORT_MIN_INTERVEL = 0.5f;
    private const int REPORT_MIN_WORD_LENGTH = 2;

    /// <summary>
    /// Seconds since the last collect attempt. OnInit starts it at the interval so the first word
    /// is not dropped.
    /// </summary>
    private float _tick = 0f;
    public List<string> wordList = new List<string>();

    List<int> _levelList = new List<int>();
    List<string[]> _timeList = new List<string[]>();
    bool _isCurrentLevelNeedToReportWordList = false;

    string[] _dateList = null;

    /// <summary>
    /// Level ranges come as "a,b|c,d" and are inclusive, so "5,7|20,22" gives 5, 6, 7, 20, 21 and
    /// 22. A range whose end is not above its start adds nothing, so "8,8" adds none. A segment
    /// that fails to parse is logged and skipped.
    /// </summary>
    public WordCollector()
    {
        string[] levels = AppFacade.Instance.GetDataManager().ReportWordData.ReportWordlistAbslevel.Split('|');
        string[] lev;
        for (int i = 0; i < levels.Length; i++)
        {
            if (String.IsNullOrEmpty(levels[i]))
            {
                continue;
            }
            lev = levels[i].Trim().Split(',');
            int level1 = -1;
            int level2 = -1;
            try
            {
                level1 = int.Parse(lev[0]);
                level2 = int.Parse(lev[1]);
                if (level2 > level1)
                {
                    for (int j = level1; j <= level2; j++)
                    {
                        _levelList.Add(j);
                    }
                }
            }
            catch 
            {
                UnityEngine.Debug.LogError("level is not right : ");
            }
        }

        // The date setting splits on '-' into a start and an end date. Each comma-separated hour
        // window also splits on '-' into a start and an end time.
        _dateList = AppFacade.Instance.GetDataManager().ReportWordData.ReprotWordlistDate.Split('-');
        string[] times = AppFacade.Instance.GetDataManager().ReportWordData.ReportWordlstsHour.Split(',');
        for (int i = 0; i < times.Length; i++)
        {
            string[] dur = times[i].Split('-');
            _timeList.Add(dur);
        }
    }
    
    public void OnInit()
    {
        wordList.Clear();
        _tick = REPORT_MIN_INTERVEL;
        InitCurrentLevelReportWordList();
    }

    public void Update()
    {
        if (!_isCurrentLevelNeedToReportWordList)
        {
            return;
        }
        _tick += Time.deltaTime;
    }
    
    public void ReportWordList(string word)
    {
        if (_isCurrentLevelNeedToReportWordList)
        {
            ReportDataManager.PostUserWordListData(wordList, word);
        }
        wordList.Clear();
    }

    /// <summary>
    /// Any attempt less than 0.5 s after the previous one resets the timer and drops the word.
    /// Words of two letters or fewer and duplicates are ignored. Words are added while the list
    /// holds 100 or fewer, so it can reach 101.
    /// </summary>
    public void CollectReportWord(string word)
    {
        if (!_isCurrentLevelNeedToReportWordList)
        {
            return;
        }

        if (_tick < REPORT_MIN_INTERVEL)
        {
            _tick = 0;
            return;
        }
        _tick = 0;

        if (word.Length <= REPORT_MIN_WORD_LENGTH)
        {
            return;
        }

        if (wordList.Count > 100)
        {
            return;
        }

        if (wordList.Contains(word))
        {
            return;
        }
        wordList.Add(word);
    }

    private void InitCurrentLevelReportWordList()
    {
        if (this.IsInDate() && AppFacade.Instance.GetDataManager().ReportWordData.ReportWordlist 
            && this._levelList.Contains(AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel))
        {
            _isCurrentLevelNeedToReportWordList = true;
            return ;
        }
        _isCurrentLevelNeedToReportWordList = false;
    }

    /// <summary>
    /// Each window joins a date part (yyyyMMdd) with an hour part (HH:mm). It matches when today
    /// falls between the start and end dates and the time of day falls between that window's hours.
    /// A window missing a part, or one that fails to parse, returns false even if a later window
    /// would match.
    /// </summary>
    bool IsInDate()
    {
        if (_dateList.Length < 2)
        {
            return false;
        }
        for (int i = 0; i < _timeList.Count; i++)
        {
            if (_timeList[i].Length < 2)
            {
                return false;
            }
            string d1 = _dateList[0]+_timeList[i][0];
            string d2 = _dateList[1]+_timeList[i][1];

            try
            {
                DateTime dt1 = DateTime.ParseExact(d1, "yyyyMMddHH:mm", CultureInfo.CurrentCulture);
                DateTime dt2 = DateTime.ParseExact(d2, "yyyyMMddHH:mm", CultureInfo.CurrentCulture);
                if (dt1.Date <= DateTime.Now.Date 
                    && dt2.Date >= DateTime.Now.Date)
                {
                    if (dt1.TimeOfDay <= DateTime.Now.TimeOfDay && dt2.TimeOfDay >= DateTime.Now.TimeOfDay)
                    {
                        return true;
                    }
                }
            }
            catch 
            {
                UnityEngine.Debug.LogError("datetime is error : date1 : "+ d1 + "  date2 : " + d2);
                return false;
            }
        }
        return false;
    }
}
