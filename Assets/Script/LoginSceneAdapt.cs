/*
 * On devices that CUtils reports as iPhone X, moves the settings button 50 units down, adding -50
 * to its local y, once at Start.
 */
using UnityEngine;

public class LoginSceneAdapt : MonoBehaviour {

    public Transform settingButtonTransform;

    private int YDirectionDistance = -50;

    // Use this for initialization
    void Start()
    {
        if (CUtils.IsIphoneX())
        {
            settingButtonTransform.localPosition = settingButtonTransform.localPosition + new Vector3(0f, YDirectionDistance, 0f);
        }
    }
}
