/*
 * Opens a fixed social page in the device browser on the follow button.
 */
using UnityEngine;

public class PromotionIPhoneXDialog : Dialog
{
    public void OnClickFollowUs()
    {
        var fbLink = "https://www.facebook.com/100000000000000";
        Application.OpenURL(fbLink);
    }
}
