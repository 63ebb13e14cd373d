using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public static class CExtension
{
    /// <summary>
    /// Does nothing if the object has no Text component.
    /// </summary>
    public static void SetText(this GameObject obj, string value)
    {
        Text text = obj.GetComponent<Text>();
        if (text != null)
        {
            text.text = value;
        }
    }

    public static void SetText(this Text objText, string value)
    {
		objText.text = value;
	}
		
    /// <summary>
    /// time is in seconds and hours are dropped. For example, 3725 shows preFix plus "02:05".
    /// </summary>
    public static void SetTimeText(this Text text, string preFix, int time)
    {
        TimeSpan timeSpan = TimeSpan.FromSeconds(time);
        text.text = preFix + string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
    }
}
