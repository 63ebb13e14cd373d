/*
 * Opens the settings UI through the StaticUI singleton on click and plays the panel-show sound.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class SettingButtonScript : MonoBehaviour
{
    public Transform ParenTransform;

    public void SettingButtonClick()
    {
        MonoSingleton<StaticUI>.Instance.ShowSetting(true);
        Sound.instance.Play(Sound.Others.PanelShow);
    }


}
