/*
 * Merges a newly received activity set into the one already held, through the + operator on
 * ActivityData. Activities already held are replaced by the incoming copy but keep the player's
 * progress. A new activity is added only when the player is not already listed as having been in
 * it and passes the tag, level and build-version checks. Each one added is recorded, and every
 * check reads shared state from the data manager reached through AppFacade.Instance.
 */
#region
using System;
using System.Collections.Generic;
using System.Linq;
using TalvoZa;
using Newtonsoft.Json;
#endregion

/// <summary>
/// Wraps an ActivityData together with an integer code, matching a JSON object that has data and
/// code fields.
/// </summary>
public class JsonActivityData
{
    public ActivityData data;
    public int code;
}

public class ActivityData
{
    public ActivityData()
    {
        // Starts empty so a fresh instance can take part in a merge, but deserialization can still
        // set the dictionary to null, so the operator tests for that.
        activitys = new Dictionary<string, ActivityItemData>();
    }

    [JsonProperty("activitys")]
    public Dictionary<string, ActivityItemData> activitys { get; set; }

    /// <summary>
    /// Changes self in place and returns it when both sides have a dictionary. It returns self as
    /// it is when other or its dictionary is null, and returns other when self or its dictionary is
    /// null. Activities held only by self are kept, and incoming items move into self by reference.
    /// </summary>
    public static ActivityData operator +(ActivityData self, ActivityData other)
    {
        if (other == null || other.activitys == null)
        {
            return self;
        }

        if (self != null && self.activitys != null)
        {
            foreach (var pair in other.activitys.Keys)
            {
                if (self.activitys.ContainsKey(pair))
                {
                    // Hands the old item's progress to the incoming item before it replaces the
                    // old one, so an updated activity does not reset what the player has done.
                    // GetActivitysProgress first adds any missing gear entries to that progress.
                    other.activitys[pair].SelfProgress = self.activitys[pair].GetActivitysProgress();
                    self.activitys[pair] = other.activitys[pair];
                }
                else if(!AppFacade.Instance.GetDataManager().CurrentActivityData.Activitys_Player_everbeen.Contains(pair))
                {
                    // All three checks must pass. On failure, the else branch runs the tag, level
                    // and version tests again one by one, only to log which ones failed.
                    if (IsTagMatchCondition(other.activitys[pair].Tags)
                        && IsLevelMatchCondition(other.activitys[pair].StartLevel)
                        && IsVersioncodeMatchCondition(other.activitys[pair].SrartVersionCode,
                            other.activitys[pair].EndVersionCode))
                    {
                        self.activitys.Add(pair, other.activitys[pair]);
                        // The id is recorded through the same current activity data whose
                        // Activitys_Player_everbeen list the check above reads.
                        AppFacade.Instance.GetDataManager().CurrentActivityData.RecordActivityID(pair);
                    }
                    else
                    {
                        TalvoZa.Log.Info("活动ID" + other.activitys[pair].activityType);
                        if (!other.activitys[pair].Tags.Contains(AppFacade.Instance.GetDataManager().BusinessData.PlayerTag))
                        {
                            TalvoZa.Log.Info(AppFacade.Instance.GetDataManager().BusinessData.PlayerTag
                                             + "用户标签不满足参加活动的条件" + other.activitys[pair].Tags);
                        }
                        if (AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel <
                            other.activitys[pair].StartLevel)
                        {
                            TalvoZa.Log.Info("用户关卡不满足参加活动的条件");
                        }
                        if (!IsVersioncodeMatchCondition(other.activitys[pair].SrartVersionCode,
                            other.activitys[pair].EndVersionCode))
                        {
                            TalvoZa.Log.Info("用户版本号不满足参加活动的条件");
                        }
                    }
                }
                else
                {
                    TalvoZa.Log.Info("参加过这个活动");
                }
            }
            return self;
        }
        return other;
    }

    /// <summary>
    /// This is a substring test, so player tag "A" passes against Tags "A,B" and also against any
    /// other Tags text that contains "A".
    /// </summary>
    static bool IsTagMatchCondition(string tags)
    {
        return tags.Contains(AppFacade.Instance.GetDataManager().BusinessData.PlayerTag);
    }

    /// <summary>
    /// Passes when the build code lies in the closed range. For example, start 100, end 120 and
    /// build 110 passes, while build 121 fails.
    /// </summary>
    public static bool IsVersioncodeMatchCondition(int startVersioncode, int EndVersioncode)
    {
        int bulidVersionCode = 0;
        // If the build id is not a number, TryParse leaves 0, so only ranges with start <= 0 <=
        // end pass.
        int.TryParse(IronSourceAgent.GetBuildId(), out bulidVersionCode);
        TalvoZa.Log.Info(string.Format("当前版本号{0}开始版本号{1}结束版本号{2}", bulidVersionCode, startVersioncode, EndVersioncode));
        return (startVersioncode <= bulidVersionCode)
               && EndVersioncode >= bulidVersionCode;
    }

    /// <summary>
    /// Passes once the highest unlocked level reaches startLevel, so startLevel 10 is met from
    /// unlocked level 10 onward.
    /// </summary>
    static bool IsLevelMatchCondition(int startLevel)
    {
        return AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel >= startLevel;
    }
}
