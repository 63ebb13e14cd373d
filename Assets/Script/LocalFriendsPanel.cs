/*
 * Shows the friends leaderboard. When Facebook, the saved login flag and the friend download all
 * show no sign-in, it only opens the login prompt. Otherwise it restores the record of friends
 * already sent gifts and sends the invite reward email if the manager's flag is unset. It then
 * loads the friends list including the player, sorts it by score and hands the count to a
 * recycling list that fills each row through onInitializeItem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class LocalFriendsPanel : MonoBehaviour
{

    public GameObject infoCardPrefab;
    public RectTransform friendsInfoTrans;
    List<FBFriendItem> Friends;
    private int playerScore, playerRankNum;
    private string sendIds;
    private bool sendinviteGift;
    public GameObject loading;
    private TimeSpan distanceDateTime;
    private DateTime olDateTime;
    private MapSidebar mapSidebar;

    void Start()
    {
        ReportDataManager.RankPanelOpen();
        ReportDataManager.RankOpen();

        if (!NeedShowFBLoginPanel())
        {
            playerScore = PlayerScore.All_PlayerScore;
            InitTimes();
            if (!AppFacade.Instance.GetFireBaseManager().sendInviteGift)
            {
                AppFacade.Instance.GetFireBaseManager().SendInviteRewardEmail();
                AppFacade.Instance.GetFireBaseManager().sendInviteGift = true;
            }
            ShowPanelFriends();
        }
    }

    private bool NeedShowFBLoginPanel()
    {
        if (!Facebook.Unity.FB.IsLoggedIn && !AppFacade.Instance.GetDataManager().PlayerData.FbLogined && !AppFacade.Instance.GetDataManager().FireBaseData.FireBaseFriendDownLoadFinished)
        {
            FBLoginPanel.SetActive(true);
            return true;
        }
        return false;
    }

    void OnDestroy()
    {

    }

    /// <summary>
    /// Must be called before InviteFriend, which uses the sidebar without a null check.
    /// </summary>
    public void SetNecessary(MapSidebar mapSidebar)
    {
        this.mapSidebar = mapSidebar;
    }

    void ShowPanelFriends()
    {
        if (AppFacade.Instance.GetDataManager().FireBaseData.FireBaseFriendDownLoadFinished)
        {
            StartCoroutine(loadData());
        }
        else if (AppFacade.Instance.GetDataManager().FireBaseData.listFriend.Count > AppFacade.Instance.GetDataManager().FireBaseData.FakeFriends.Count + 1)
        {
            StartCoroutine(loadData());
        }
    }

    private void InitTimes()
    {
        sendIds = CUtils.GetSendFriend();
        // The stored value is split on '!': the first field is a time and the second the sent ids.
        // A time more than six hours old resets the record to now and clears the ids.
        string[] parts = sendIds.Split('!');
        string str = parts[0].ToString();
        olDateTime = CUtils.ConvertTime(str, DateTime.MinValue);
        DateTime timeNow = DateTime.Now, timeOld = DateTime.Now.AddHours(-6);

        if (olDateTime.CompareTo(timeOld) < 0)
        {
            CUtils.SetClearFriend(DateTime.Now.ToString());
            sendIds = string.Empty;
        }
        else
        {
            sendIds = parts[1];
        }

    }

    IEnumerator loadData()
    {

        if (loading)
        {
            loading.SetActive(false);
        }

        Friends = CUtils.GetOrderedFriendsIncludeSelf();
        var selfInfoList = Friends.FindAll(x => x.id == AppFacade.Instance.GetDataManager().FireBaseData.FBUserID);
        // If the player's own Facebook id is missing, an entry is added and the list is read again
        // so the player appears in the ranking.
        if (selfInfoList.Count == 0)
        {
            AppFacade.Instance.GetFireBaseManager().AddMyItem2FriendList();
            Friends = CUtils.GetOrderedFriendsIncludeSelf();
        }

        // Each row takes 200 units of content height.
        friendsInfoTrans.sizeDelta = new Vector2(friendsInfoTrans.sizeDelta.x, Friends.Count * 200);

        SortList();

        TalvoZa.Log.Info(JsonConvert.SerializeObject(Friends), null);

        // Waits one frame before initializing the recycled list.
        yield return null;

        warpContent.onInitializeItem = onInitializeItem;
        warpContent.Init(Friends.Count);

    }

    void onInitializeItem(GameObject go, int dataIndex)
    {

        RankInfoCard info = go.GetComponent<RankInfoCard>();

        // dataIndex also serves as the rank position, matching the descending sort.
        info.SetCardInfo(Friends[dataIndex].photoUrl, dataIndex, Friends[dataIndex].name, Friends[dataIndex].score.ToString(), false, Friends[dataIndex].id, this.sendIds, this.selfItem);

    }

    private void SortList()
    {
        try
        {
            // Scores are strings. A value that does not parse as an int throws, and the empty
            // catch lets loading continue without a complete sort.
            Friends.Sort((FBFriendItem info1, FBFriendItem info2) =>
            { return int.Parse(info2.score).CompareTo(int.Parse(info1.score)); });

        }
        catch (Exception)
        {

        }

    }

    public void OnFBFriendGetSuccess()
    {
        StartCoroutine(loadData());
    }

    public void OnFBFriendGetFailer()
    {

    }

    public void InviteFriend()
    {
        // Both the Facebook login and the Firebase manager's login must be true; otherwise only a
        // connection toast appears.
        if (Facebook.Unity.FB.IsLoggedIn && AppFacade.Instance.GetFireBaseManager().isLogIn)
        {
            mapSidebar.HidePanel();
        }
        else
        {
            Toast.instance.ShowMessage(Language.Get("CHECK_CONNECTION"), 1.5f, ToastPositionEnum.low, 35);
        }
    }

    [UnityEngine.SerializeField]
    UIWarpContent warpContent;

    [UnityEngine.SerializeField]
    Transform selfItem;

    [UnityEngine.SerializeField]
    GameObject FBLoginPanel;

    public void ClickLoginFB()
    {

        if (mapSidebar)
        {

            mapSidebar.HidePanel();
        }

        AppFacade.Instance.GetFaceBookManager().OnLoginClick();
        // After starting the login, any open global rank panel is closed as well.
        GlobalRankPanel globalRank = FindObjectOfType<GlobalRankPanel>();
        if (globalRank)
        {
            globalRank.Close();
        }
    }
}
