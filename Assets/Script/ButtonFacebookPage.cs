/*
 * Opens a fixed Facebook page URL after the shared button click handling runs.
 */
using UnityEngine;

public class ButtonFacebookPage : MyButton
{
    public string facebookPageID;

    public override void OnButtonClick()
    {
        base.OnButtonClick();
        Application.OpenURL("https://www.facebook.com/000000000000000/");
    }
}
