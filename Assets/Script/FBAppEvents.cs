using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Facebook app events of the shop.
/// </summary>
public static class FBAppEvents
{
    public static void SpentCoins(int coins, string contentId)
    {
        FB.LogAppEvent("fb_mobile_spent_credits", coins, new Dictionary<string, object>()
        {
            { "fb_content_id", contentId }
        });
    }
}
