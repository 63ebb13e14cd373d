/*
 * Keeps the saved progress for one gear of an activity and is written to JSON under the listed
 * keys. IncreaseProgress adds to the count and sets Finish once the count reaches the gear's
 * target. Both mutators then save the whole current activity data.
 */
using Newtonsoft.Json;
using UnityEngine;


public class ActivityItemNativeData
{
    [JsonProperty("Finish")] public bool Finish;

    [JsonProperty("progress")] public int progress;

    [JsonProperty("rewarded")] public bool rewarded;

    [JsonProperty("LastDisplayProgress")] public int LastDisplayProgress;

    public ActivityItemNativeData()
    {
        Finish = false;
        progress = 0;
        rewarded = false;
        LastDisplayProgress = 0;
    }

    public void IncreaseProgress(ActivityItemGearData ActivityItemGearData, int num)
    {
        // If the count is already strictly above the target, this only sets Finish and returns,
        // with no add and no save. A count exactly equal to the target falls through and still
        // adds num.
        if (progress > ActivityItemGearData.gear)
        {
            TalvoZa.Log.Info("此档位满足奖励条件了");
            Finish = true;
            return;
        }

        progress += num;
        if (progress >= ActivityItemGearData.gear)
        {
            Finish = true;
            TalvoZa.Log.Info("此档位已经满足奖励条件");
        }
        // Saves on every call that gets past the early return, whether or not this call finished
        // the gear.
        AppFacade.Instance.GetDataManager().CurrentActivityData.SaveActivityData();
    }
    
    public void SetActivityRewarded()
    {
        rewarded = true;
        AppFacade.Instance.GetDataManager().CurrentActivityData.SaveActivityData();
    }
}
