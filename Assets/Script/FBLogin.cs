using System.Linq;
using Facebook.Unity;

/// <summary>
/// Facebook login state.
/// </summary>
public static class FBLogin
{
    /// <summary>
    /// True when the player granted publish_actions, which posting a score needs.
    /// </summary>
    public static bool HavePublishActions
    {
        get
        {
            return FB.IsLoggedIn && AccessToken.CurrentAccessToken != null && AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions");
        }
    }
}
