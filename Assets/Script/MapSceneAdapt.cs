/*
 * On devices that CUtils reports as iPhone X, lowers the settings transform, map button list and
 * daily button by 50 local units each, once at Start; e.g. a y of 300 becomes 250.
 */
using UnityEngine;

public class MapSceneAdapt : MonoBehaviour
{
    public Transform settingTransform;
    public Transform MapButtonList;
    public Transform DailyButtonTransform;
    private int YDirectionDistance = -50;

    // Use this for initialization
    void Start()
    {
        if (CUtils.IsIphoneX())
        {
            settingTransform.localPosition = settingTransform.localPosition + new Vector3(0f, YDirectionDistance, 0f);
            MapButtonList.localPosition = MapButtonList.localPosition + new Vector3(0f, YDirectionDistance, 0f);
            DailyButtonTransform.localPosition = DailyButtonTransform.localPosition + new Vector3(0f, YDirectionDistance, 0f);
        }
    }
}
