/*
 * Runs the optional onOkClick callback when OK is pressed, then closes the dialog; a null callback
 * is skipped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OkDialog : Dialog
{
    public Action onOkClick;

    public virtual void OnOkClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);

        if (onOkClick != null)
        {
            onOkClick();
        }

        Sound.instance.PlayButton(Sound.Button.Default);
        Close();
    }
}
