/*
 * Logs the click, then opens a store page in the browser when OnClickPlay fires.
 */
using UnityEngine;
using UnityEngine.UI;


public class AdDialog : Dialog
{
    protected override void Start()
    {
        base.Start();
    }

    public void OnClickPlay()
    {
        TalvoZa.Log.Info("Click AdDialog");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.elrorix.wordswipe.search");
    }
}
