/*
 * Fetches the player's profile, friends, invitable friends and scores through the Facebook Unity
 * SDK, and sends invites and gift requests. The results go into AppFacade's
 * DataManager.FireBaseData and the Firebase layer. Each public entry point sends one request with
 * FB.API or FB.AppRequest, and a static callback parses the returned dictionary. That callback
 * writes into FireBaseData or FaceBookManager's static collections and raises EventUtil events.
 * The profile callback also uploads the player's data and loads gifts, and either it or the
 * invitable friends callback uploads a short friend list once both the user id and invitable
 * friends are known. Invites go out in batches of at most 50, with the remaining ids held in a
 * shared static list and sent from the request callback.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using Newtonsoft.Json;
using System.Linq;

public static class FBGraph
{
    /// <summary>
    /// Retry counters, one each for the profile, friends and invitable friends requests. A callback
    /// re-sends its request only while its counter is below 5, and the counters only grow here, so
    /// each kind gets at most five retries over the process's life.
    /// </summary>
    private static int restartCount = 0;
    private static int restartCountGF = 0;
    private static int restartCountGIF = 0;
    /// <summary>
    /// Ids still waiting to be invited. InvitaFriendWithIDs fills it with everything past the first
    /// 50 ids, and the request callbacks send the next batch from it.
    /// </summary>
    private static List<string> InviteList = new List<string>();

    public static void GetPlayerInfo()
    {
        // Asks for id, name, email and a 120x120 picture; the callback reads exactly these keys
        // from ResultDictionary.
        string query = "/me?fields=id,name,email,picture.width(120).height(120)";

        FacebookDelegate<IGraphResult> coll = GetPlayerInfoCallback;
        FB.API(query, HttpMethod.GET, coll,null);
    }

    /// <summary>
    /// On error it retries or gives up and logs. On success it copies name, email, id and picture
    /// URL into FireBaseData when that object exists, then starts the Firebase uploads and the gift
    /// load, and raises the login events.
    /// </summary>
    static void GetPlayerInfoCallback(IGraphResult result)
    {
        if (result == null)
            return;

        if (result.Error != null)
        {
            // The retry is sent before the increment: with restartCount at 4 a retry goes out and
            // the count becomes 5, so the next error marks login as failed instead of retrying.
            // The error is logged in both cases.
            if (restartCount < 5)
            {
                GetPlayerInfo();
                restartCount++;
            }
            else
            {
                AppFacade.Instance.GetFireBaseManager().isLogIn = false;
            }


            TalvoZa.Log.Error(result.Error);
            return;
        }



        string name;
        // Each field is written only when its key is present and FireBaseData exists; a missing
        // key leaves the earlier value in place.
        if (result.ResultDictionary.TryGetValue("name", out name) && AppFacade.Instance.GetDataManager().FireBaseData!=null)
        {
            AppFacade.Instance.GetDataManager().FireBaseData.FBUsername = name;
        }
        string email;
        if (result.ResultDictionary.TryGetValue("email", out email)&& AppFacade.Instance.GetDataManager().FireBaseData!=null)
        {
            AppFacade.Instance.GetDataManager().FireBaseData.FBUserEmail = email;
        }

        string userId;
        if (result.ResultDictionary.TryGetValue("id", out userId))
        {
            // A null or empty id marks the Firebase login as failed, but the id is still stored
            // below, so FBUserID can end up empty.
            if (userId == null || userId == string.Empty || userId == string.Empty)
            {
                if(AppFacade.Instance.GetFireBaseManager() != null )
                {
                    AppFacade.Instance.GetFireBaseManager().isLogIn = false;
                }
               
            }
            if( AppFacade.Instance.GetDataManager().FireBaseData!=null)
            {
                AppFacade.Instance.GetDataManager().FireBaseData.FBUserID = userId;
            }
            
        }

        if (AppFacade.Instance.GetDataManager().FireBaseData != null)
        {
            AppFacade.Instance.GetDataManager().FireBaseData.FaceBookImageUrl = GraphUtil.DeserializePictureURL(result.ResultDictionary);
        }
       

        if (AppFacade.Instance.GetFireBaseManager() != null)
        {
            // The player's data is uploaded and the player is added to their own friend list
            // before gifts are requested; SetGiftData runs later, when the gift data arrives.
            AppFacade.Instance.GetFireBaseManager().UploadMyData();
            AppFacade.Instance.GetFireBaseManager().AddMyItem2FriendList();
            AppFacade.Instance.GetFireBaseManager().GetGiftData(SetGiftData);

            // This upload needs both the user id and a non-empty invitable friends list.
            // GetInvitableFriendsCallback makes the same check, so whichever of the two callbacks
            // sees both present sends it.
            if (FaceBookManager.InvitableFriends.Count > 0 && AppFacade.Instance.GetDataManager().FireBaseData.FBUserID != null)
            {
                UploadFakeFriends();
            }
        }

        // The combined success event fires only while login is still considered valid;
        // FaceBookUserInfoLoaded fires on every successful response, even after an empty id.
        if (AppFacade.Instance.GetFireBaseManager().isLogIn)
        {
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.FaceBookLoginedAndInfoLoadedSuccessful);
        }
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.FaceBookUserInfoLoaded);
    }

    private static void SetGiftData(string result)
    {
        List<Gift> giftlistTemp = new List<Gift>();
        // Replaces the stored gift list outright with what the database returned; nothing stored
        // (an empty answer) gives an empty list.
        giftlistTemp = JsonConvert.DeserializeObject<List<Gift>>(result) ?? new List<Gift>();
        AppFacade.Instance.GetDataManager().FireBaseData.Gifts = giftlistTemp;
        // Lets other code see that the gift list has been loaded at least once.
        FaceBookManager.FacebookFriendGiftLoad = true;
        TalvoZa.Log.Info("Gift Data load success");
        TalvoZa.Log.Info("FireBase_ 14");
    }

    /// <summary>
    /// Loads the player's 128x128 picture as a texture. On success it replaces
    /// FaceBookManager.FBUserTexture; on error or with no texture it keeps the old one.
    /// </summary>
    public static void GetPlayerPicture()
    {
        string query = GraphUtil.GetPictureQuery("me", 128, 128);
        FacebookDelegate<IGraphResult> coll = (IGraphResult result) =>
        {
            TalvoZa.Log.Info("FireBase_ 15");
            TalvoZa.Log.Info("PlayerPictureCallback");
            if (result.Error != null)
            {
                TalvoZa.Log.Error(result.Error);
                return;
            }
            if (result.Texture == null)
            {
                TalvoZa.Log.Info("PlayerPictureCallback: No Texture returned");
                return;
            }

            FaceBookManager.FBUserTexture = result.Texture;
        };
        FB.API(query, HttpMethod.GET, coll, null);
    }

    public static void GetFriends()
    {
        // Asks for up to 1000 friends at once; the callback reads only the "data" array of this
        // single response.
        string queryGetFriend = "/me/friends?fields=id,name,picture.width(120).height(120)&limit=1000";
        FacebookDelegate<IGraphResult> coll = GetFriendsCallback;
        FB.API(queryGetFriend, HttpMethod.GET, coll, null);
        TalvoZa.Log.Info("FireBase_ 9");

    }

    /// <summary>
    /// On error it re-sends the request while restartCountGF is below 5 and otherwise only logs;
    /// there is no give-up action here. On success the "data" list goes to CacheFriends.
    /// </summary>
    static void GetFriendsCallback(IGraphResult result)
    {
        TalvoZa.Log.Info("FireBase_ 10");
        TalvoZa.Log.Info("GetFriendsCallback");
        if (result.Error != null)
        {
            if (restartCountGF < 5)
            {
                GetFriends();
                restartCountGF++;
            }
            TalvoZa.Log.Error(result.Error);
            return;
        }
        TalvoZa.Log.Info(result.RawResult);
        object entries;
        if (result.ResultDictionary.TryGetValue("data", out entries))
        {
            // The SDK's JSON parsing yields List<object> for arrays and Dictionary<string, object>
            // for objects, and these casts rely on that shape.
            var friendsResult = (List<object>)entries;
            CacheFriends(friendsResult);
        }
    }

    public static void GetInvitableFriends()
    {
        string queryGetFriend = "/me/invitable_friends?fields=id,name,picture.width(120).height(120)&limit=1000";
        FacebookDelegate<IGraphResult> coll = GetInvitableFriendsCallback;
        FB.API(queryGetFriend, HttpMethod.GET, coll, null);
        TalvoZa.Log.Info("FireBase_ 11");
    }

    /// <summary>
    /// Builds one FBFriendItem per entry with id, name and an optional picture URL, then replaces
    /// InvitableFriends with the de-duplicated list. It then raises FacebookInviteFriendData and
    /// may upload the short friend list.
    /// </summary>
    static void GetInvitableFriendsCallback(IGraphResult result)
    {
        TalvoZa.Log.Info("FireBase_ 12");
        TalvoZa.Log.Info("GetInvitableFriendsCallback" + result);
        if (result.Error != null)
        {
            if (restartCountGIF < 5)
            {
                GetInvitableFriends();
                restartCountGIF++;
            }

            TalvoZa.Log.Error(result.Error);
            return;
        }

        object entries;
        if (result.ResultDictionary.TryGetValue("data", out entries))
        {
            List<object> invitableFriends = (List<object>)entries;

            List<FBFriendItem> otherFriendsList = new List<FBFriendItem>();
            for (int i = 0; i < invitableFriends.Count; ++i)
            {
                FBFriendItem item = new FBFriendItem();

                Dictionary<string, object> user = invitableFriends[i] as Dictionary<string, object>;
                // An entry without an id or name ends the whole callback. InvitableFriends then
                // stays as it was and no event is raised.
                if (!(user.ContainsKey("id") && user.ContainsKey("name")))
                {
                    return;
                }
                item.id = (string)user["id"];
                item.name = (string)user["name"];
                object pictureResult;
                // The picture URL sits at picture.data.url; if any level is missing, photoUrl is
                // left unset.
                if (user.TryGetValue("picture", out pictureResult))
                {
                    var picture = (Dictionary<string, object>)pictureResult;
                    if (picture != null && picture.ContainsKey("data"))
                    {
                        var pictureData = (Dictionary<string, object>)picture["data"];
                        if (pictureData.ContainsKey("url"))
                        {
                            item.photoUrl = (string)pictureData["url"];
                        }
                    }
                }
                otherFriendsList.Add(item);
            }

            FaceBookManager.InvitableFriends.Clear();
            FaceBookManager.InvitableFriends = otherFriendsList;
            // Keeps only the first item for each id: an item survives when the first index with
            // its id is its own index. For ids [a, b, a] the first-match indices are 0, 1, 0, so
            // the third item is dropped. The check is quadratic in the list length.
            FaceBookManager.InvitableFriends = FaceBookManager.InvitableFriends.Where((x, i) => FaceBookManager.InvitableFriends.FindIndex(z => z.id == x.id) == i).ToList();

            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.FacebookInviteFriendData);

            if (FaceBookManager.InvitableFriends.Count > 0 && AppFacade.Instance.GetDataManager().FireBaseData.FBUserID != null)
            {
                UploadFakeFriends();
            }
        }
    }

    /// <summary>
    /// Asks Firebase for each friend's stored item; the answers come back asynchronously and each
    /// one increments a shared counter. When the counter reaches the number of friends, the
    /// collected dictionary replaces FireBaseData.listFriend and the download is marked finished.
    /// Listeners are then notified and the ids of friends with stored data are passed to
    /// InvitedSuccessCount.
    /// </summary>
    private static void CacheFriends(List<object> newFriends)
    {
        int count = 0;
        List<string> listId = new List<string>();

        if (newFriends == null)
        {
            return;
        }
        // With no friends no request goes out, so the counter could never reach its target; the
        // empty dictionary and the finished flag are set here directly.
        if (newFriends.Count == 0 && AppFacade.Instance.GetDataManager().FireBaseData != null)
        {
            AppFacade.Instance.GetDataManager().FireBaseData.listFriend = new Dictionary<string, FBFriendItem>();
            AppFacade.Instance.GetDataManager().FireBaseData.FireBaseFriendDownLoadFinished = true;
        }
        Dictionary<string, FBFriendItem> listFriend_temp = new Dictionary<string, FBFriendItem>();
        for (int i = 0; i < newFriends.Count; i++)
        {
            var user = newFriends[i] as Dictionary<string, object>;
            // count, listId and listFriend_temp are captured by every callback and carry the state
            // across answers. The final block runs once the last answer arrives, whatever order
            // the answers come in: with 3 friends, the third answer to arrive makes count equal 3.
            AppFacade.Instance.GetFireBaseManager().GetFriendsItem((string)user["id"], (string result) =>
            {
            try
            {
                FBFriendItem fbFriendItem_temp;
                fbFriendItem_temp = JsonConvert.DeserializeObject<FBFriendItem>(result);

                // A null result, meaning nothing is stored for this friend, still counts toward
                // completion, but its id is not added to listId.
                if (fbFriendItem_temp == null)
                {
                    count += 1;
                    if (count == newFriends.Count && AppFacade.Instance.GetDataManager().FireBaseData != null)
                    {
                        AppFacade.Instance.GetDataManager().FireBaseData.listFriend = listFriend_temp;
                        AppFacade.Instance.GetDataManager().FireBaseData.FireBaseFriendDownLoadFinished = true;
                        FaceBookManager.TriggerOnFriendSuccess();
                        AppFacade.Instance.GetFireBaseManager().InvitedSuccessCount(listId);
                    }
                    return;
                }

                // If an id arrives twice, the first item received is kept.
                if (listFriend_temp.ContainsKey(fbFriendItem_temp.id))
                {

                }
                else
                {
                    listFriend_temp.Add(fbFriendItem_temp.id, fbFriendItem_temp);
                }
            }
            catch (Exception e)
            {
                TalvoZa.Log.Error("FBFriendItem Exception");
                ReportDataManager.PostUseExceptoin_new("FBFriendItem Exception", e.StackTrace);
            }
            // This is reached after a successful parse and also after a caught exception, so an
            // entry that failed to parse still adds its id and counts toward completion.
            listId.Add((string)user["id"]);
            count += 1;
            if (count == newFriends.Count && AppFacade.Instance.GetDataManager().FireBaseData != null)
            {
                AppFacade.Instance.GetDataManager().FireBaseData.listFriend = listFriend_temp;
                AppFacade.Instance.GetDataManager().FireBaseData.FireBaseFriendDownLoadFinished = true;
                FaceBookManager.TriggerOnFriendSuccess();
                AppFacade.Instance.GetFireBaseManager().InvitedSuccessCount(listId);
            }
            });
        }

    }

    /// <summary>
    /// Adds the friend item parsed from result to FaceBookManager and notifies friend listeners.
    /// </summary>
    private static void SetFirebaseFirend(string result)
    {
        FaceBookManager.AddFriendItem(JsonConvert.DeserializeObject<FBFriendItem>(result));
        FaceBookManager.TriggerOnFriendSuccess();
        TalvoZa.Log.Info(result);
    }

    /// <summary>
    /// Builds a list whose first entry is the player: id, name, picture, unlocked world, sub-world
    /// and level, and total score, all as strings. Up to 10 invitable friends follow. The list is
    /// serialized to JSON and passed to CheckFakeFriends.
    /// </summary>
    private static void UploadFakeFriends()
    {
        List<FBFriendItem> list = new List<FBFriendItem>();

        FBFriendItem fBFriendItem = new FBFriendItem
        {
            id = AppFacade.Instance.GetDataManager().FireBaseData.FBUserID,
            name = AppFacade.Instance.GetDataManager().FireBaseData.FBUsername,
            photoUrl = AppFacade.Instance.GetDataManager().FireBaseData.FaceBookImageUrl,
            world = (AppFacade.Instance.GetDataManager().LevelData.UnlockedWorld).ToString(),
            subWorld = (AppFacade.Instance.GetDataManager().LevelData.UnlockedSubWorld).ToString(),
            level = (AppFacade.Instance.GetDataManager().LevelData.UnlockedLevel).ToString(),
            score = (PlayerScore.All_PlayerScore).ToString(),
        };

        list.Add(fBFriendItem);
        int baseFriendCount = 0;
        if (FaceBookManager.InvitableFriends.Count >= 10)
        {
            baseFriendCount = 10;
        }
        else
        {
            baseFriendCount = FaceBookManager.InvitableFriends.Count;
        }
        // Walks backwards from baseFriendCount - 1. With 15 invitable friends, items 9 down to 0
        // follow the player entry; with 3, items 2, 1, 0 follow it.
        for (int i = baseFriendCount - 1; i >= 0; i--)
        {
            list.Add(FaceBookManager.InvitableFriends[i]);
        }

        var listString = JsonConvert.SerializeObject(list);
        AppFacade.Instance.GetFireBaseManager().CheckFakeFriends(listString);
    }


    /// <summary>
    /// Sends one invite dialog for at most 50 ids. For 120 ids, the first call sends ids 0–49 and
    /// keeps 70 in InviteList. The callback re-enters with those 70, sends 50 and keeps 20, and the
    /// third call sends the last 20 and clears the list. The re-entry passes no hasTips, so later
    /// batches use AppRequestCallback.
    /// </summary>
    public static void InvitaFriendWithIDs(List<string> friendsId, bool hasTips = false)
    {
        InviteList = new List<string>(friendsId);
        List<string> frinedIds = new List<string>();

        if (InviteList.Count <= 50)
        {
            frinedIds.AddRange(friendsId);
            InviteList.Clear();
        }
        else
        {
            List<string> list = new List<string>();
            // Copies from friendsId by index while removing from the front of InviteList, so
            // InviteList ends up holding friendsId[50] onward.
            for (int i = 0; i < 50; i++)
            {
                list.Add(friendsId[i]);
                InviteList.RemoveAt(0);
            }
            frinedIds.AddRange(list);
        }


        // With hasTips the request carries "Word Invite" as its data and the callback shows a
        // toast; otherwise the data is empty. Exceptions thrown by FB.AppRequest are swallowed in
        // both branches.
        if (hasTips)
        {
            string subject = AppFacade.Instance.GetDataManager().FireBaseData.FBUsername + " " + Language.Get("INVITE_TEXT");
            try
            {
                FB.AppRequest(
                 subject,
                 frinedIds,
                 null,
                 null,
                 null,
                 "Word Invite",
                 string.Empty, AppRequestCallbackWithTips);
            }
            catch (Exception e)
            {

            }
        }
        else
        {
            string subject = AppFacade.Instance.GetDataManager().FireBaseData.FBUsername + " " + Language.Get("INVITE_TEXT");
            try
            {
                FB.AppRequest(
                 subject,
                 frinedIds,
                 null,
                 null,
                 null,
                 string.Empty,
                 string.Empty, AppRequestCallback);
            }
            catch (Exception e)
            {

            }
        }
    }


    /// <summary>
    /// Unless the dialog was cancelled, it splits the comma-separated "to" value into recipient
    /// ids, uploads them through UploadInviteFriend and sends the next batch from InviteList. A
    /// cancel or an error stops the chain and leaves the remaining ids in InviteList.
    /// </summary>
    static void AppRequestCallback(IAppRequestResult result)
    {
        TalvoZa.Log.Info("FireBase_ 7");
        TalvoZa.Log.Info("AppRequestCallback");

        if (result.Error != null)
        {
            TalvoZa.Log.Error(result.Error);
            return;
        }

        TalvoZa.Log.Info(result.RawResult);
        object obj;
        if (result.ResultDictionary.TryGetValue("cancelled", out obj))
        {
            TalvoZa.Log.Info("Request cancelled");
        }
        else if (result.ResultDictionary.TryGetValue("to", out obj))
        {
            List<string> invitedFriendList = new List<string>(obj.ToString().Split(','));
            AppFacade.Instance.GetFireBaseManager().UploadInviteFriend(invitedFriendList);
            if (InviteList.Count > 0)
            {
                InvitaFriendWithIDs(InviteList);
            }
        }
    }

    /// <summary>
    /// Follows the same flow as AppRequestCallback and adds a success toast. It also accepts a
    /// "did_complete" key, whose value's string is split and uploaded as if it were the recipient
    /// list.
    /// </summary>
    static void AppRequestCallbackWithTips(IResult result)
    {
        TalvoZa.Log.Info("AppRequestCallback");
        TalvoZa.Log.Info("FireBase_ 6");

        if (result.Error != null)
        {
            TalvoZa.Log.Error(result.Error);
            return;
        }

        TalvoZa.Log.Info(result.RawResult);

        object obj;
        if (result.ResultDictionary.TryGetValue("cancelled", out obj))
        {
            TalvoZa.Log.Info("Request cancelled");
        }
        else if (result.ResultDictionary.TryGetValue("to", out obj))
        {
            Toast.instance.ShowMessage("Send Success", 1.5f, ToastPositionEnum.low);
            List<string> invitedFriendList = new List<string>(obj.ToString().Split(','));
            AppFacade.Instance.GetFireBaseManager().UploadInviteFriend(invitedFriendList);
            if (InviteList.Count > 0)
            {
                InvitaFriendWithIDs(InviteList);
            }

        }
        else if (result.ResultDictionary.TryGetValue("did_complete", out obj))
        {
            Toast.instance.ShowMessage("Send Success", 1.5f, ToastPositionEnum.low);
            List<string> invitedFriendList = new List<string>(obj.ToString().Split(','));
            AppFacade.Instance.GetFireBaseManager().UploadInviteFriend(invitedFriendList);
            if (InviteList.Count > 0)
            {
                InvitaFriendWithIDs(InviteList);
            }

        }
    }


    public static void GetScores()
    {
        // Asks for the app's scores with user info; the callback treats a missing "data" key as an
        // empty list, which still replaces the stored scores.
        string query = "/app/scores?fields=score,user.limit(20)";
        FacebookDelegate<IGraphResult> coll = GetScoresCallback;
        FB.API(query, HttpMethod.GET, coll, null);

    }

    static void GetScoresCallback(IGraphResult result)
    {
        TalvoZa.Log.Info("GetScoresCallback");
        TalvoZa.Log.Info("FireBase_ 5");

        if (result.Error != null)
        {
            TalvoZa.Log.Error(result.Error);
            TalvoZa.Log.Info("FireBase_ 4");

            return;
        }
        TalvoZa.Log.Info(result.RawResult);

        List<object> scoresResponse = new List<object>();

        object obj;
        if (result.ResultDictionary.TryGetValue("data", out obj))
        {
            scoresResponse = (List<object>)obj;
        }

        HandleScoresData(scoresResponse);
    }

    /// <summary>
    /// For each entry it builds an FBFriendItem with id, name, score and a Graph picture URL, and
    /// the whole list replaces FaceBookManager.Scores. The player's own entry is kept like any
    /// other. Each user not yet in FriendImages gets a picture request, and the texture is added
    /// when it arrives.
    /// </summary>
    static void HandleScoresData(List<object> scoresResponse)
    {
        var scores = new List<FBFriendItem>();
        List<object> scoreDataList = new List<object>();

        foreach (var entry in scoresResponse)
        {
            var entryDictionary = (Dictionary<string, object>)entry;

            var user = (Dictionary<string, object>)entryDictionary["user"];
            var userId = (string)user["id"];
            if (string.Equals(userId, Facebook.Unity.AccessToken.CurrentAccessToken.UserId))
            {
            }

            scoreDataList.Add(entryDictionary);

            // The presence check happens when the picture request is sent, not when it returns.
            if (!FaceBookManager.FriendImages.ContainsKey(userId))
            {
                LoadFriendImgFromID(userId, (Texture pictureTexture) =>
                {
                    if (pictureTexture != null)
                    {
                        FaceBookManager.FriendImages.Add(userId, pictureTexture);
                    }
                });
            }

            var scoreInfo = new FBFriendItem();
            scoreInfo.id = (string)user["id"];
            scoreInfo.name = (string)user["name"];
            scoreInfo.score = entryDictionary["score"].ToString();
            scoreInfo.photoUrl = "http://graph.facebook.com/" + (string)user["id"] + "/picture?width=120&height=120";
            scores.Add(scoreInfo);
        }
        FaceBookManager.Scores = scores;
    }

    /// <summary>
    /// With publish permission it posts the score and reloads the score list when the post answers.
    /// The callback runs right after sending, before that answer. Without permission it shows the
    /// publish prompt and does not call callback.
    /// </summary>
    public static void PostScore(int score, Action callback = null)
    {

        if (FBLogin.HavePublishActions)
        {
            Dictionary<string, string> scoreData = new Dictionary<string, string>();
            scoreData["score"] = score.ToString();

            FacebookDelegate<IGraphResult> coll = delegate (IGraphResult result)
            {
                TalvoZa.Log.Error("PostScore Result: " + result.RawResult);
                FBGraph.GetScores();
            };

            FB.API("/me/scores", HttpMethod.POST, coll, scoreData);

            if (callback != null)
            {
                callback();
            }
        }
        else
        {
            DialogController.instance.ShowDialog(DialogType.PromptForPublishDialog, DialogShow.OVER_CURRENT, null);
        }
    }

    /// <summary>
    /// callback runs only when the request succeeds with a texture; on an error or a missing
    /// texture it is never called.
    /// </summary>
    static void LoadFriendImgFromID(string userID, Action<Texture> callback)
    {
        FB.API(GraphUtil.GetPictureQuery(userID, 128, 128), HttpMethod.GET, delegate (IGraphResult result)
        {
            if (result.Error != null)
            {
                TalvoZa.Log.Error(result.Error + ": for friend " + userID);
                TalvoZa.Log.Info("FireBase_ 2");
                return;
            }
            if (result.Texture == null)
            {
                TalvoZa.Log.Info("LoadFriendImg: No Texture returned");
                TalvoZa.Log.Info("FireBase_ 3");
                return;
            }

            callback(result.Texture);
        }, null);
    }

    /// <summary>
    /// Opens an app request to one friend with a fixed English message built from the player's
    /// name. Exceptions from FB.AppRequest are swallowed by the inner catch, so the outer catch
    /// only sees failures while building the message.
    /// </summary>
    public static void SendGiftMessage(string fbid)
    {
        try
        {
            List<string> ids = new List<string>();
            ids.Add(fbid);

            string subject = AppFacade.Instance.GetDataManager().FireBaseData.FBUsername + " has given you coins. Use them now!";
            try
            {
                FB.AppRequest(
                               subject,
                               ids,
                               null,
                               null,
                               null,
                               string.Empty,
                               string.Empty, SendGiftCallback);
            }
            catch (Exception e)
            {

            }
        }
        catch (Exception e)
        {
            TalvoZa.Log.Error("SendGiftMessage :" + e.StackTrace);
            ReportDataManager.PostUseExceptoin_new("SendGiftMessage exception", "SendGiftMessage has exception");
        }

    }

    /// <summary>
    /// Only logs: an error, a cancel or a created request changes no state.
    /// </summary>
    static void SendGiftCallback(IAppRequestResult result)
    {
        TalvoZa.Log.Info("FireBase_ 1");
        if (result.Error != null)
        {
            TalvoZa.Log.Error(result.Error);
            return;
        }

        object obj;
        if (result.ResultDictionary.TryGetValue("cancelled", out obj))
        {

        }
        else if (result.ResultDictionary.TryGetValue("request", out obj))
        {
            TalvoZa.Log.Info("FireBase_ 2");
        }
    }
}
