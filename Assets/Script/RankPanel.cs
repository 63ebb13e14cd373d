/*
 * Builds the friends leaderboard panel. Start reports open events and loads the send record
 * through InitTimes. It sends the invite reward email once, guarded by the FireBaseManager flag,
 * and then may start loadData. loadData adds the player to the list when missing, sizes the
 * content for the rows and sorts by score, highest first. It then creates one RankInfoCard per
 * friend, one per frame, and passes each card the sent-id string from InitTimes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
public class RankPanel : BasePanel
{
    public GameObject infoCardPrefab;
    public RectTransform friendsInfoTrans;
    List<FBFriendItem> Friends;
    int playerScore;
    int playerRankNum;
    string sendIds;
    bool sendinviteGift=false;


    public GameObject loading;

    private System.TimeSpan distanceDateTime;
    private DateTime olDateTime;
    private MapSidebar mapSidebar;
    void Start()
    {
        base.Start();
        ReportDataManager.RankPanelOpen();
        ReportDataManager.RankOpen();
        playerScore = PlayerScore.All_PlayerScore;
        InitTimes();
        if (!AppFacade.Instance.GetFireBaseManager().sendInviteGift)
        {
            AppFacade.Instance.GetFireBaseManager().SendInviteRewardEmail();
            AppFacade.Instance.GetFireBaseManager().sendInviteGift = true;
        }
            // Cards are built now only if the friend download has finished or the list already
            // holds real entries. Otherwise OnFBFriendGetSuccess has to start loadData later.
            ShowPanelFriends();
    }
    
    void OnDestroy()
    {
    }
	
	public override void SetNecessaryElement(MapSidebar mapsidebar)
	{
		mapSidebar = mapsidebar;
	}
	
    private void ShowPanelFriends()
    {
        if (AppFacade.Instance.GetDataManager().FireBaseData.FireBaseFriendDownLoadFinished )
        {
            StartCoroutine(loadData());
        }
        else
        {
            // Counts as ready when there are more entries than the fake friends plus one. With 3
            // fake friends, at least 5 entries are needed.
            if(AppFacade.Instance.GetDataManager().FireBaseData.listFriend.Count> AppFacade.Instance.GetDataManager().FireBaseData.FakeFriends.Count+1)
            {
                StartCoroutine(loadData());
            }
        }
    }
    /// <summary>
    /// Reads the send record "time!ids". If its time is more than 6 hours old, the record is
    /// restarted with the current time and no ids. For example, stored 10:00 and now 17:00 clears
    /// it. Otherwise the ids after '!' stay as sendIds.
    /// </summary>
    void InitTimes()
    {
        sendIds = CUtils.GetSendFriend();

        string[] temp = sendIds.Split('!');
        string time = temp[0].ToString();
        olDateTime = CUtils.ConvertTime(time, DateTime.MinValue);
        DateTime nowTime;
        nowTime = System.DateTime.Now;
        if (olDateTime.CompareTo(nowTime.AddHours(-6)) < 0)
        {
            CUtils.SetClearFriend(DateTime.Now.ToString());
            sendIds = string.Empty;
        }
        else
            sendIds = temp[1];
    }
    IEnumerator loadData()
    {
        loading.SetActive(false);
        Friends = CUtils.GetOrderedFriendsIncludeSelf();
        List<FBFriendItem> lis =
            Friends.FindAll(x => x.id == AppFacade.Instance.GetDataManager().FireBaseData.FBUserID);
        // If the player's own entry is missing, it is added and the ordered list is fetched again,
        // so the player always gets a row.
        if (lis.Count == 0)
        {
            AppFacade.Instance.GetFireBaseManager().AddMyItem2FriendList();
            Friends = CUtils.GetOrderedFriendsIncludeSelf();
        }
        // Each row takes 200 units of content height.
        friendsInfoTrans.sizeDelta = new Vector2(friendsInfoTrans.sizeDelta.x, Friends.Count * 200);
        SortList();
        for (int i = 0; i < Friends.Count; i++)
        {
            GameObject info = Instantiate(infoCardPrefab, friendsInfoTrans);
            // Yielding a GameObject makes Unity wait one frame, so cards appear one per frame.
            yield return info;
            RankInfoCard tempCard = info.GetComponent<RankInfoCard>();
            // Zero-based index; the card shows it plus one, so index 0 reads "1".
            int tempScoreIndex = i;

            tempCard.SetCardInfo(Friends[i].photoUrl, tempScoreIndex, Friends[i].name, (Friends[i].score).ToString(), false, Friends[i].id, sendIds,null);
        }
    }

    void SortList()
    {
        // A score that isn't a valid int makes int.Parse throw inside Sort. The exception is
        // swallowed and the list is left in whatever order Sort reached.
        try
        {
            Friends.Sort(delegate (FBFriendItem info1, FBFriendItem info2)
            {
                return int.Parse(info2.score).CompareTo(int.Parse(info1.score));
            });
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

    #region--invite--

    /// <summary>
    /// Hides the sidebar panel only when both Facebook and Firebase report a login; otherwise it
    /// shows the connection toast. mapSidebar must first be set through SetNecessaryElement.
    /// </summary>
    public void InviteFriend()
    {
        if (FB.IsLoggedIn&&AppFacade.Instance.GetFireBaseManager().isLogIn)
        {
            mapSidebar.HidePanel();
        }
        else
        {
            Toast.instance.ShowMessage(Language.Get("CHECK_CONNECTION"), 1.5f, ToastPositionEnum.low, 35);
        }

    }

    #endregion

    #region--fird ui--


    #endregion
}
