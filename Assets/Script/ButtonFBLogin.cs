/*
 * Logs the user into Facebook when the button is clicked, asking for three read permissions. It
 * logs the token's user id and permissions, or a cancel message. In Start it also subscribes to
 * the shared FBEvents login events, and on their success it asks FBSdkAgent for the friend list.
 * OnDestroy removes those handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonFBLogin : MyButton
{
    protected override void Start()
    {
        base.Start();

        FBEvents.onLoginSucceed += FBLoginSuccess;
        FBEvents.onLoginFaild += FBLoginFailed;

    }
    public override void OnButtonClick()
    {
        base.OnButtonClick();

        var fbReadPermission = new List<string>();
        fbReadPermission.Add("public_profile");
        fbReadPermission.Add("email");
        fbReadPermission.Add("user_friends");

        Facebook.Unity.FB.LogInWithReadPermissions(fbReadPermission, AuthCallback);
    }
    private void AuthCallback(Facebook.Unity.ILoginResult result)
    {
        // Decides on FB.IsLoggedIn rather than the result object, so any outcome that leaves no
        // session is logged as a cancel.
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            // AccessToken class will have session details
            TalvoZa.Log.Info("FB login success");
            var aToken = Facebook.Unity.AccessToken.CurrentAccessToken;
            TalvoZa.Log.Info(aToken.UserId);
            // Print current access token's granted permissions
            foreach (string perm in aToken.Permissions)
            {
                TalvoZa.Log.Info(perm);
            }
        }
        else
        {
            TalvoZa.Log.Info("FB User cancelled login");
        }
    }
    private void FBLoginSuccess()
    {
        TalvoZa.Log.Info("FB login success");
        FBSdkAgent.GetFriends();
    }
    private void FBLoginFailed(string error)
    {
        TalvoZa.Log.Info("FB login fail");
    }

    /// <summary>
    /// The handlers are added through the FBEvents class, so they must be removed here or the
    /// events keep calling into this destroyed button.
    /// </summary>
    void OnDestroy()
    {
        FBEvents.onLoginSucceed -= FBLoginSuccess;
        FBEvents.onLoginFaild -= FBLoginFailed;
    }

}
