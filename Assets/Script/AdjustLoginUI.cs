/*
 * Shifts three assigned objects between ad and no-ad layouts through the base adjustItemHeight,
 * passing true in ShowAd, which always returns true, and false in RemoveAd.
 */
using UnityEngine;

public class AdjustLoginUI : AdjustUI
{
    public GameObject fbObj;
    public GameObject playObj;
    public GameObject obj1;

    public override void RemoveAd()
    {
        adjustItemHeight(fbObj, false);
        adjustItemHeight(playObj, false);
        adjustItemHeight(obj1, false);
    }

    public override bool ShowAd()
    {
        adjustItemHeight(fbObj, true);
        adjustItemHeight(playObj, true);
        adjustItemHeight(obj1, true);
        return true;
    }
}
