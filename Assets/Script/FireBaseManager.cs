using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using Firebase;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The signed-in player's Firebase side: their record under androidUserInfo/&lt;id&gt;, their
/// gifts under androidGift/&lt;id&gt;, and the sendGift/checkFriends cloud functions.
/// </summary>
public class FireBaseManager : MonoBehaviour
{
    public FirebaseApp firebaseApp;

    /// <summary>
    /// Signed in to Facebook with a usable user id.
    /// </summary>
    public bool isLogIn;

    /// <summary>
    /// The invite reward mail went out in this run.
    /// </summary>
    public bool sendInviteGift;

    /// <summary>
    /// Invited friends who now play.
    /// </summary>
    public int invitedSuccessCount;

    void Start()
    {
        isLogIn = FB.IsLoggedIn;
        FireBaseGragh.Init();
    }

    private static FireBaseData Data
    {
        get { return AppFacade.Instance.GetDataManager().FireBaseData; }
    }

    private static string UserPath(string fbid)
    {
        return string.Format("{0}/{1}", FireBaseConfig.UserInfo, fbid);
    }

    public string GetGiftPath()
    {
        return string.Format("{0}/{1}", FireBaseConfig.Message, Data.FBUserID);
    }

    /// <summary>
    /// The player's gift list as JSON.
    /// </summary>
    public void GetGiftData(Action<string> result)
    {
        FireBaseGragh.GetJsonFormFirebaseData(GetGiftPath(), result);
    }

    /// <summary>
    /// Writes the gift list back after gifts were claimed.
    /// </summary>
    public void UpdateGifts(Action<bool> success)
    {
        FireBaseGragh.UploadJsonToFirebaseData(GetGiftPath(), JsonConvert.SerializeObject(Data.Gifts), success);
    }

    /// <summary>
    /// A friend's record as JSON.
    /// </summary>
    public void GetFriendsItem(string fbid, Action<string> result)
    {
        FireBaseGragh.GetJsonFormFirebaseData(UserPath(fbid), result);
    }

    private FBFriendItem MyItem()
    {
        LevelData levelData = AppFacade.Instance.GetDataManager().LevelData;
        FBFriendItem item = new FBFriendItem();
        item.id = Data.FBUserID;
        item.name = Data.FBUsername;
        item.photoUrl = Data.FaceBookImageUrl;
        item.world = levelData.UnlockedWorld.ToString();
        item.subWorld = levelData.UnlockedSubWorld.ToString();
        item.level = levelData.UnlockedLevel.ToString();
        item.score = PlayerScore.All_PlayerScore.ToString();
        return item;
    }

    /// <summary>
    /// Uploads the player's name, picture, progress and score.
    /// </summary>
    public void UploadMyData()
    {
        FBFriendItem me = MyItem();
        Dictionary<string, object> values = new Dictionary<string, object>();
        values[FireBaseConfig.UserId] = me.id;
        values[FireBaseConfig.UserName] = me.name;
        values[FireBaseConfig.PhotoUrl] = me.photoUrl;
        values[FireBaseConfig.World] = me.world;
        values[FireBaseConfig.SubWorld] = me.subWorld;
        values[FireBaseConfig.Level] = me.level;
        values[FireBaseConfig.Score] = me.score;
        FireBaseGragh.UpdateChildrenAsyncToFirebaseData(UserPath(me.id), values);
    }

    public void UploadScore(string score)
    {
        FireBaseGragh.UploadValueToFirebaseData(string.Format("{0}/{1}", UserPath(Data.FBUserID), FireBaseConfig.Score), score);
    }

    /// <summary>
    /// Puts the player in the friend list, so they rank among their friends.
    /// </summary>
    public void AddMyItem2FriendList()
    {
        FaceBookManager.AddFriendItem(MyItem());
    }

    /// <summary>
    /// Keeps the ids the player invited, locally and under their record.
    /// </summary>
    public void UploadInviteFriend(List<string> friendIds)
    {
        List<string> invited = InvitedFriends().Union(friendIds).ToList();
        string json = JsonConvert.SerializeObject(invited);
        CPlayerPrefs.SetString("FBInvitedFriends", json);
        FireBaseGragh.UploadJsonToFirebaseData(string.Format("{0}/{1}", UserPath(Data.FBUserID), FireBaseConfig.Friends), json);
    }

    private List<string> InvitedFriends()
    {
        return JsonConvert.DeserializeObject<List<string>>(CPlayerPrefs.GetString("FBInvitedFriends", "[]")) ?? new List<string>();
    }

    /// <summary>
    /// Counts the invited friends among those who play (playingIds).
    /// </summary>
    public void InvitedSuccessCount(List<string> playingIds)
    {
        List<string> invited = InvitedFriends();
        invitedSuccessCount = playingIds.Count(id => invited.Contains(id));
    }

    /// <summary>
    /// Sends a friend coins through the sendGift cloud function, which files the gift in their
    /// inbox.
    /// </summary>
    public void SendNormalGift(string fbid, string count, Action<bool> success)
    {
        SendGift(Data.FBUserID, fbid, "NormalGift", count, success);
    }

    /// <summary>
    /// Test aid: a gift from a friend to the player.
    /// </summary>
    public void SendNormalGift_OtherToMe(string fbid)
    {
        SendGift(fbid, Data.FBUserID, "NormalGift", "1", null);
    }

    /// <summary>
    /// Tells the cloud how many invited friends joined, so the invite reward lands in the inbox.
    /// </summary>
    public void SendInviteRewardEmail()
    {
        SendGift(Data.FBUserID, Data.FBUserID, "InviteReward", invitedSuccessCount.ToString(), null);
    }

    private void SendGift(string from, string to, string type, string count, Action<bool> success)
    {
        string url = string.Format("{0}fromid={1}&toid={2}&type={3}&count={4}", FireBaseConfig.GiftURL,
            Uri.EscapeDataString(from), Uri.EscapeDataString(to), type, count);
        AppFacade.Instance.GetDownloadManager().GetString(url,
            (string text, Dictionary<string, string> responseHeaders) =>
            {
                if (success != null)
                {
                    success(true);
                }
            },
            (string error) =>
            {
                TalvoZa.Log.Info("sendGift failed: " + error);
                if (success != null)
                {
                    success(false);
                }
            });
    }

    /// <summary>
    /// Asks the checkFriends cloud function which invitable friends are robots; they rank among
    /// the friends, to be invited from there.
    /// </summary>
    public void CheckFakeFriends(string friendsJson)
    {
        WWWForm form = new WWWForm();
        form.AddField("fbid", Data.FBUserID);
        form.AddField("friends", friendsJson);
        AppFacade.Instance.GetDownloadManager().PostForm(FireBaseConfig.NpcURL, form,
            (string text, Dictionary<string, string> responseHeaders) =>
            {
                Data.FakeFriends = JsonConvert.DeserializeObject<Dictionary<string, FBFriendItem>>(text);
                foreach (FBFriendItem robot in Data.FakeFriends.Values)
                {
                    Data.listFriend[robot.id] = robot;
                }
            },
            (string error) => TalvoZa.Log.Info("checkFriends failed: " + error));
    }

    /// <summary>
    /// Hands the file to Storage; downloadUrl gets its address, or "error".
    /// </summary>
    public void UploadFileFirebaseStorage(string filePath, string uploadName, Action<string> downloadUrl)
    {
        FireBaseGragh.UploadFileFirebaseStorage(filePath, uploadName, downloadUrl);
    }
}
