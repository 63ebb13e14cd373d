/*
 * A two-button dialog. Each handler invokes its optional callback if one is set, plays the default
 * button sound and closes. The handlers are virtual, so subclasses can replace this order.
 */
using UnityEngine;

public class YesNoDialog : Dialog
{
    public System.Action onYesClick;
    public System.Action onNoClick;

    public virtual void OnYesClick()
    {
        if (onYesClick != null)
        {
            onYesClick();
        }
        Sound.instance.PlayButton(Sound.Button.Default);
        Close();
    }

    public virtual void OnNoClick()
    {
        if (onNoClick != null)
        {
            onNoClick();
        }
        Sound.instance.PlayButton(Sound.Button.Default);
        Close();
    }


}
