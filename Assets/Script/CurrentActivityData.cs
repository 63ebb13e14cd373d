/*
 * Holds the activity configuration from the operations platform and the list of activities the
 * player has joined, persisting both as JSON in player prefs. Incoming data is merged into the
 * stored ActivityData. HandleValidActivitys then checks each activity against the server time and
 * version-code limits, drops those outside them, toggles progress and icon flags, and saves.
 * Setting ServerTimeSynchroed reruns that check against whatever ServerTime holds at that moment,
 * so the time should be assigned first. Player progress goes to the event quest manager and, when
 * the console allows activities, to every stored activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;
using TalvoZa;
using UnityEngine.UI;

public class CurrentActivityData
{
    private ActivityData m_ActivityData;
    /// <summary>
    /// 玩家参与过得活动
    /// </summary>
    private List<string> m_Activitys_Player_everbeen;
    private bool serverTimeSynchroed;//服务器时间戳是否同步了
    private DateTime serverTime; //服务器时间戳
    public ActivityData ActivityData
    {
        get
        {
            // Lazily creates an empty ActivityData, so callers of this getter never receive null.
            if (m_ActivityData == null)
            {
                m_ActivityData = new ActivityData();
            }
            return m_ActivityData;
        }
    }

    //游戏中出现的icon标记
    public bool ShowCombItem = false;
    public bool ShowLevelItem = false;
    public bool ShowCoinItem = false;
    //在headbar中对应的文本显示
    public Text CombText;
    public Text LevelText;
    public Text CoinText;

    public int ActivitysNum = 0; //有效活动个数
    public List<string> Activitys_Player_everbeen
    {
        get
        {
            if (m_Activitys_Player_everbeen == null)
            {
                m_Activitys_Player_everbeen = new List<string>();
            }
            return m_Activitys_Player_everbeen;
        }
    }
    public bool ServerTimeSynchroed
    {
        get
        {
            return serverTimeSynchroed;
        }
        set
        {
            // Changing the sync flag revalidates at once, so activities are shown or hidden as
            // soon as the sync state changes.
            serverTimeSynchroed = value;
            //再次校准活动时间
            HandleValidActivitys();
        }
    }
    public DateTime ServerTime
    {
        get
        {
            return serverTime;
        }
        set
        {
            // Assigning the time only logs it and raises ServerTimeGetFinished; validation reruns
            // only through ServerTimeSynchroed.
            serverTime = value;
            Log.Info("校准服务器时间:"+serverTime.ToString());
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ServerTimeGetFinished);
        }
    }
    //加载本地数据
    public void Initilize()
    {
        // If deserialization yields null, the ActivityData and Activitys_Player_everbeen getters
        // substitute empty instances on first access.
        m_ActivityData = JsonConvert.DeserializeObject<ActivityData>(CUtils.GetStringPlayerPrefs("PlayerActivityConfig",string.Empty));
        Log.Info("本地活动配置" + CUtils.GetStringPlayerPrefs("PlayerActivityConfig", string.Empty));
        m_Activitys_Player_everbeen = JsonConvert.DeserializeObject<List<string>>(CPlayerPrefs.GetString("ActivitysPlayerEverBeen"));
    }
   
    /// <summary>
    /// 更改运营平台上对应的活动数据
    /// </summary>
    /// <param name="ActivityDatas">重复的id会以新替代老</param>
    public void ChangeActivityData(ActivityData ActivityDatas)
    {
        Log.Info("本地活动数据"+this.ActivityData);
        // Merges through ActivityData's + operator, then validates before saving, so the stored
        // JSON reflects removals and updated flags.
        m_ActivityData = this.ActivityData + ActivityDatas;
        HandleValidActivitys();
        CPlayerPrefs.SetString("PlayerActivityConfig", JsonConvert.SerializeObject(this.ActivityData));
    }

    public void SaveActivityData()
    {
        CPlayerPrefs.SetString("PlayerActivityConfig", JsonConvert.SerializeObject(this.ActivityData));
    }
      /// <summary>
    /// 去掉过期活动或者不满足条件活动，刷新icon显示
    /// </summary>
    public void HandleValidActivitys()
    {
        if (ServerTimeSynchroed)
        {
            // Ids to drop are collected first, because removing entries while enumerating Keys
            // would invalidate the enumeration.
            List<string> list = new List<string>();
            foreach (var item in ActivityData.activitys.Keys)
            {
                DateTime starttime;
                DateTime endtime;
                bool start = DateTime.TryParse(ActivityData.activitys[item].startTime, out starttime);
                bool end = DateTime.TryParse(ActivityData.activitys[item].endTime, out endtime);
                // If either date fails to parse, the activity is marked for removal without
                // touching its flags.
                if (start == false || end == false)
                {
                    list.Add(item);
                    Log.Info("活动配置出问题  按照过期处理");
                    continue;
                }
                // Both bounds are inclusive. For example, with start 10:00, end 12:00 and server
                // time 12:30, endtime < ServerTime holds and the activity is removed, while at
                // exactly 12:00 it stays active. Failing the version-code check also removes it.
                if (starttime > ServerTime || endtime < ServerTime|| ActivityData.IsVersioncodeMatchCondition(ActivityData.activitys[item].SrartVersionCode, ActivityData.activitys[item].EndVersionCode)==false)
                {
                    ActivityData.activitys[item].GetActivitysProgress().progressIncress = false;
                    ActivityData.activitys[item].GetActivitysProgress().showIcon = false;
                    list.Add(item);
                    // A removed activity also clears the matching ProcessData icon flag, found by
                    // comparing activityType text against the enum name.
                    if (ActivityData.activitys[item].activityType == ActivityEnum.Coin.ToString())
                    {
                        AppFacade.Instance.GetDataManager().ProcessData.CoinIconShow = false;
                    }
                    else if (ActivityData.activitys[item].activityType == ActivityEnum.Level.ToString())
                    {
                        AppFacade.Instance.GetDataManager().ProcessData.LevelIconShow = false;
                    }
                    else if (ActivityData.activitys[item].activityType == ActivityEnum.Combo.ToString())
                    {
                        AppFacade.Instance.GetDataManager().ProcessData.ComboIconShow = false;
                    }
                    Log.Info("活动不在时间段内 或者版本号不满足条件");
                }
                else
                {
                    Log.Info("符合活动条件");
                    ActivityData.activitys[item].GetActivitysProgress().progressIncress = true;
                    ActivityData.activitys[item].GetActivitysProgress().showIcon = true;
                }

            }
            //清理掉过期或者不符合条件的活动数据
            for (int i = 0; i < list.Count; i++)
            {
                Log.Info("清理掉过期活动ID" + list[i]);
                ActivityData.activitys.Remove(list[i]);
                SaveActivityData();
            }
        }
        else
        {
            Log.Info("服务器时间还没拿到");
            // Without server time nothing is removed; every activity is only paused and hidden
            // until sync arrives.
            foreach (var item in ActivityData.activitys.Keys)
            {
                ActivityData.activitys[item].GetActivitysProgress().progressIncress =false;
                ActivityData.activitys[item].GetActivitysProgress().showIcon = false;
            }
            
        }
    }
    /// <summary>
    /// 玩家增长活动对应的进度
    /// </summary>
    /// <param name="activityenum"></param>
    /// <param name="progress"></param>
    public void PlayerIncreaseActivityProgress(ActivityEnum activityenum ,int progress)
    {
        //将进度投入任务系统
        switch (activityenum)
        {
            case ActivityEnum.Combo:
                AppFacade.Instance.GetEventQuestManager().AddItemNum(Const.EventQuestType.COMBO, progress);
                break;
            case ActivityEnum.Coin:
                break;
            case ActivityEnum.Level:
                AppFacade.Instance.GetEventQuestManager().AddItemNum(Const.EventQuestType.LEVEL, progress);
                break;
            default:
                break;
        }
        // When ConsoleManager has activities switched off, only the activity progress is skipped;
        // the quest progress above has already been applied.
        if (ConsoleManager._instacne.OpenActivity == false)
        {
            return;
        }
        // Every stored activity receives the same enum and amount, including activities whose type
        // differs.
        foreach (var item in ActivityData.activitys.Keys)
        {
            ActivityData.activitys[item].IncreaseProgress(activityenum, progress);
        }
    }


    /// <summary>
    /// 记录玩家参与过得活动
    /// </summary>
    /// <param name="id"></param>
    public void RecordActivityID(string id)
    {
        // Duplicate ids are ignored, so the list is saved and the join is reported once per id.
        if (Activitys_Player_everbeen.Contains(id) == false)
        {
            Activitys_Player_everbeen.Add(id);
            CPlayerPrefs.SetString("ActivitysPlayerEverBeen", JsonConvert.SerializeObject(Activitys_Player_everbeen));

            //记录活动数据，以报表形式呈现
            ReportDataManager.PlayerJoinActivity(id);
        }
    }
}
