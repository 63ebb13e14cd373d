using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Facebook sign-in, and the friends, scores and pictures FBGraph fetches. The friend data is
/// static, shared by every screen.
/// </summary>
public class FaceBookManager : MonoBehaviour
{
    private static readonly Dictionary<string, FBFriendItem> s_friends = new Dictionary<string, FBFriendItem>();
    private static readonly List<IFBListener> s_listeners = new List<IFBListener>();

    /// <summary>
    /// Friends not playing yet, to invite.
    /// </summary>
    public static List<FBFriendItem> InvitableFriends = new List<FBFriendItem>();

    /// <summary>
    /// The friends' leaderboard entries.
    /// </summary>
    public static List<FBFriendItem> Scores = new List<FBFriendItem>();

    public static Dictionary<string, Texture> FriendImages = new Dictionary<string, Texture>();

    public static Texture FBUserTexture;

    /// <summary>
    /// Set once the gift list has come from the database.
    /// </summary>
    public static bool FacebookFriendGiftLoad;

    /// <summary>
    /// Adds or replaces a friend, by id.
    /// </summary>
    public static void AddFriendItem(FBFriendItem item)
    {
        if (item == null || item.id == null)
        {
            return;
        }
        s_friends[item.id] = item;
    }

    public static void RemoveFriendItem(string id)
    {
        s_friends.Remove(id);
    }

    public static List<FBFriendItem> GetFriendList()
    {
        return s_friends.Values.ToList();
    }

    /// <summary>
    /// Friends whose furthest level is in the world with this index.
    /// </summary>
    public static List<FBFriendItem> GetFriendsByWorld(int world)
    {
        string worldText = world.ToString();
        return s_friends.Values.Where(x => x.world == worldText).ToList();
    }

    public static void RemoveListener(IFBListener listener)
    {
        s_listeners.Remove(listener);
    }

    /// <summary>
    /// Tells the listeners that the friend list has arrived.
    /// </summary>
    public static void TriggerOnFriendSuccess()
    {
        foreach (IFBListener listener in s_listeners.ToArray())
        {
            listener.OnFBFriendGetSuccess();
        }
    }

    /// <summary>
    /// Starts the SDK and calls back when it is ready.
    /// </summary>
    public void Init(Action callback)
    {
        FB.Init(() =>
        {
            TalvoZa.Log.Info("FB init finished");
            callback();
            // A login kept from an earlier run counts once the database is ready: the player's info, friends and invitable contacts are fetched as after a login.
            if (FB.IsLoggedIn)
            {
                StartCoroutine(GetPlayerInfoWhenReady());
            }
        });
    }

    private System.Collections.IEnumerator GetPlayerInfoWhenReady()
    {
        yield return new WaitUntil(() => FireBaseGragh.data != null);
        AppFacade.Instance.GetFireBaseManager().isLogIn = true;
        FBGraph.GetPlayerInfo();
        FBGraph.GetFriends();
        FBGraph.GetInvitableFriends();
    }

    /// <summary>
    /// Signs in with read permissions. The first sign-in brings the login gift (a Gift dialog);
    /// then the player's info, friends and invitable contacts are fetched.
    /// </summary>
    public void OnLoginClick()
    {
        var permissions = new List<string>();
        permissions.Add("public_profile");
        permissions.Add("email");
        permissions.Add("user_friends");
        FB.LogInWithReadPermissions(permissions, OnLogin);
    }

    private void OnLogin(ILoginResult result)
    {
        if (!FB.IsLoggedIn)
        {
            TalvoZa.Log.Info("FB login cancelled");
            FBEvents.LoginFaild(result.Error);
            return;
        }
        DataManager dataManager = AppFacade.Instance.GetDataManager();
        dataManager.PlayerData.FbLogined = true;
        AppFacade.Instance.GetFireBaseManager().isLogIn = true;
        if (!CPlayerPrefs.GetBool("GetFacebookLoginGift", false))
        {
            CPlayerPrefs.SetBool("GetFacebookLoginGift", true);
            DialogController.instance.ShowDialog(DialogType.Gift, DialogShow.STACK, new DialogData(Const.FBLogin_REWARD));
        }
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.FaceBookLoginedSuccessful);
        FBEvents.LoginSucceed();
        FBGraph.GetPlayerInfo();
        FBGraph.GetFriends();
        FBGraph.GetInvitableFriends();
    }
}
