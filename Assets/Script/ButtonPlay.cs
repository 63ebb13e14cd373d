/*
 * Logs the click, runs the shared handling, then loads the scene at gotoIndex, optionally through
 * the screen fader.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonPlay : MyButton
{
    public int gotoIndex;
    public bool useScreenFader;

    public override void OnButtonClick()
    {
        Debug.Log("+++ OnClickPlay");
        base.OnButtonClick();

        CUtils.LoadScene(gotoIndex, useScreenFader);
    }
}
