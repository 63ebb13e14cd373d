/*
 * On CUtils-detected iPhone X, sets the top offset of both rect transforms to -44 and keeps their
 * right offset.
 */
using UnityEngine;

public class PlaySceneAdapt : MonoBehaviour
{
    public RectTransform adjustUI;
    public RectTransform userGuid;
    // Use this for initialization
    void Start()
    {
        if (CUtils.IsIphoneX())
        {
            adjustUI.offsetMax = new Vector2(adjustUI.offsetMax.x, -44);
            userGuid.offsetMax = new Vector2(userGuid.offsetMax.x, -44);
        }
    }
}
