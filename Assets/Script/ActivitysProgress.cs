/*
 * A plain container for an activity's overall progress and its per-gear records keyed by int,
 * starting at zero with an empty dictionary.
 */
using System.Collections.Generic;

public class ActivitysProgress
{
    public int Progress;
    public Dictionary<int, ActivityItemNativeData> GearDictionary;
    public bool showIcon;
    public bool progressIncress;

    public ActivitysProgress()
    {
        Progress = 0;
        GearDictionary = new Dictionary<int, ActivityItemNativeData>();
    }
}
