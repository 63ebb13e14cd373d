/*
 * Applies the base adjustItemHeight to every object in the objects array, with true when an ad
 * shows (always returning true) and false when it is removed.
 */
using UnityEngine;

public class AdjustMapUI : AdjustUI
{
    public GameObject[] objects;

    public override bool ShowAd()
    {

        for (int i = 0; i < objects.Length; i++)
        {
            adjustItemHeight(objects[i], true);
        }
        return true;
    }

    public override void RemoveAd()
    {
        for (int i = 0; i < objects.Length; i++)
        {
            adjustItemHeight(objects[i], false);
        }
    }
}
