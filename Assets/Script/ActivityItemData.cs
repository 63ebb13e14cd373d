/*
 * Holds one activity's settings as read from JSON, together with the player's progress in it, and
 * advances that progress as game events arrive. GetActivitysProgress creates SelfProgress when it
 * is missing and adds an entry for each configured gear type, saving the activity data whenever it
 * added one. IncreaseProgress calls it first, so each configured gear has an entry before anything
 * is counted. Events count only while progressIncress is set and the event name equals
 * activityType, and Combo and Level events count only on the highest unlocked level.
 */
#region
using System;
using System.Linq;
using Newtonsoft.Json;
using System.Collections.Generic;
#endregion

public class ActivityItemData
{
    public ActivityItemData()
    {
        // These defaults stay for any key the JSON leaves out. Both version codes default to 0, so
        // IsVersioncodeMatchCondition then passes only for build 0. StartLevel defaults to 99999,
        // so the level check fails until that level is unlocked.
        activityID = string.Empty;
        activityType = string.Empty;
        Tags = string.Empty;
        // Both times default to the current local time, formatted as a string in the current
        // culture.
        startTime = DateTime.Now.ToString();
        endTime = DateTime.Now.ToString();
        SrartVersionCode = 0;
        EndVersionCode = 0;
        posterImageURL = string.Empty;
		activeRule= string.Empty;
        activeRuleTittle= "RULE";
        StartLevel = 99999;
        gearItems = new List<ActivityItemGearData>();
        SelfProgress = new ActivitysProgress();
		AutoShowDialog = true;
    }

    [JsonProperty("activityID")]
    public string activityID { get; set; }

    [JsonProperty("activityType")]
    public string activityType { get; set; }

    [JsonProperty("startTime")]
    public string startTime { get; set; }

    [JsonProperty("endTime")]
    public string endTime { get; set; }

    [JsonProperty("SrartVersionCode")]
    public int SrartVersionCode { get; set; }

    [JsonProperty("EndVersionCode")]
    public int EndVersionCode { get; set; }

    [JsonProperty("Tags")]
    public string Tags { get; set; }

    [JsonProperty("StartLevel")]
    public int StartLevel { get; set; }

    [JsonProperty("posterImageURL")]
    public string posterImageURL { get; set; }

    [JsonProperty("activeRuleTittle")]
    public string activeRuleTittle { get; set; }


    [JsonProperty("activeRule")]
    public string activeRule { get; set; }

	[JsonProperty("AutoShowDialog")]
	public bool AutoShowDialog { get; set; }


    [JsonProperty("gearItems")]
    public List<ActivityItemGearData> gearItems { get; set; }

    /// <summary>
    /// Has no JsonProperty name of its own. ActivityData's merge copies it over from the previously
    /// held item of the same id.
    /// </summary>
    public ActivitysProgress SelfProgress { get; set; }

    /// <summary>
    /// Returns the same SelfProgress object each time, creating it first if it is null. It adds a
    /// fresh ActivityItemNativeData entry for every gear type not yet keyed in GearDictionary. With
    /// gears 1, 2 and 3 and entries for 1 and 2 only, entry 3 is added and the data is saved once.
    /// </summary>
    public ActivitysProgress GetActivitysProgress()
    {
        var isChanged = false;
        if (SelfProgress == null)
        {
            SelfProgress = new ActivitysProgress();
        }
        for(int i=0;i<gearItems.Count;i++)
        {
            if(!SelfProgress.GearDictionary.ContainsKey(gearItems[i].gearType))
            {
                SelfProgress.GearDictionary.Add(gearItems[i].gearType,new ActivityItemNativeData());
                isChanged = true;
            }
        }

        if (isChanged)
        {
            // Saves only when an entry was added, so repeated reads cause no writes.
            AppFacade.Instance.GetDataManager().CurrentActivityData.SaveActivityData();
        }
        return SelfProgress;
    }

    public void IncreaseProgress(ActivityEnum activityenum, int progress)
    {
        // Combo and Level events are ignored while the player replays a lower level, that is when
        // the current level differs from the highest unlocked one.
        if (activityenum == ActivityEnum.Combo || activityenum == ActivityEnum.Level)
        {
            if (AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel !=
                AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel)
            {
                TalvoZa.Log.Info("活动:不是最新关卡");
                return;
            }
        }

        var selfProgress = GetActivitysProgress();
        if (selfProgress.progressIncress)
        {
            // Compares the enum's name with activityType exactly, case included, so
            // ActivityEnum.Level counts only for activityType "Level".
            if (activityenum.ToString().Equals(activityType))
            {
                if (activityenum == ActivityEnum.Combo)
                {
                    TalvoZa.Log.Error("Comb:" + progress);
                    IncreaseCombProgress(selfProgress, progress);
                }
                else
                {
                    // Non-combo events add the full amount to the overall Progress and pass that
                    // same amount to every gear's entry.
                    selfProgress.Progress += progress;
                    for (int i = 0; i < gearItems.Count; i++)
                    {
                        if (selfProgress.GearDictionary.ContainsKey(gearItems[i].gearType))
                        {
                            selfProgress.GearDictionary[gearItems[i].gearType].IncreaseProgress(gearItems[i],
                                progress);
                        }
                        else
                        {
                            TalvoZa.Log.Info(activityType + "不存在这一个" + gearItems[i].gearType);

                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Credits one combo to a single gear. The combo size is capped at 5, and the size itself must
    /// be a gear key; for example, a 7-combo becomes 5 and needs key 5. The gears whose type ends
    /// in that digit, such as 5, 15 and 25, are sorted ascending, and the first one not yet
    /// rewarded gets +1. If 5 is rewarded, 15 gets the credit.
    /// </summary>
    private void IncreaseCombProgress(ActivitysProgress selfProgress, int progress)
    {
        if (progress >= 5)
        {
            progress = 5;
        }
        if (selfProgress.GearDictionary.ContainsKey(progress))
        {
            var temArray = gearItems.FindAll(x => x.gearType % 10 == progress);
            if (temArray.Count > 0)
            {
                temArray = temArray.OrderBy(x => x.gearType).ToList();
                for (int i = 0; i < temArray.Count; i++)
                {
                    // Every gear type has an entry here, since GetActivitysProgress ran in
                    // IncreaseProgress before this call.
                    if (!selfProgress.GearDictionary[temArray[i].gearType].rewarded)
                    {
                        selfProgress.GearDictionary[temArray[i].gearType].IncreaseProgress(temArray[i], 1);
                        break;
                    }
                }
            }
            else
            {
                TalvoZa.Log.Error("Combo不存在这个活动ID" + progress);
            }
        }
        else
        {
            TalvoZa.Log.Info("Combo不存在这一个combo配置" + progress);
        }
    }
}

/// <summary>
/// Describes one gear: gearType is the key that progress entries use and that combo matching reads,
/// alongside a gear value and two reward id/amount pairs. Without JSON, gear defaults to 20 and the
/// rest to 0.
/// </summary>
public class ActivityItemGearData
{
    public ActivityItemGearData()
    {
        gearType = 0;
        gear = 20;
        gearReward1 = 0;
        gearReward1Num = 0;
        gearReward2 = 0;
        gearReward2Num = 0;
    }
    [JsonProperty("gearType")]
    public int gearType { get; set; }
    [JsonProperty("gear")]
    public int gear { get; set; }

    [JsonProperty("gearReward1")]
    public int gearReward1 { get; set; }

    [JsonProperty("gearReward1Num")]
    public int gearReward1Num { get; set; }

    [JsonProperty("gearReward2")]
    public int gearReward2 { get; set; }

    [JsonProperty("gearReward2Num")]
    public int gearReward2Num { get; set; }
}
