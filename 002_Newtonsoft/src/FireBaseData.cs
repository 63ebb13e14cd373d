using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Every property ignores writes and returns a constant. Collections return null, strings return
/// "+++", the download flag returns true and the show count returns 1. Nothing assigned is ever
/// read back.
/// </summary>
public class FireBaseData
{
    private string fBUsername = string.Empty;
    private string fBUserID = string.Empty;
    private string fBUserEmail = string.Empty;
    private List<Gift> GiftList = new List<Gift>();
    public void Initilize()
    {
        Debug.Log("+++ firebase1");
    }

    public List<Gift> giftList
    {
        get
        {
          // Callers must handle null here even though a list field exists.
          return null;
        }


    }

    public void SaveGiftList()
    {
    }


    public string FBUsername
    {
        get
        {
            return "+++";
        }

        set
        {
        }
    }

    public string FBUserID
    {
        get
        {
            return "+++";
        }
        set
        {
        }
    }

    public string FBUserEmail
    {
        get
        {
            return "+++";
        }
        set
        {
        }
    }
    private Dictionary<string, FBFriendItem> m_listFriend = new Dictionary<string,FBFriendItem>();
    public Dictionary<string, FBFriendItem> listFriend
    {
        get
        {
            // Callers must handle null, so friend lookups need a null check.
            return null;
        }
        set
        {
        }
    }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    bool friendDownLoadFinished;
    public bool FireBaseFriendDownLoadFinished
    {
        get
        {
            // Always true, so anything waiting for the friend download proceeds at once.
            return true;
        }
        set
        {
        }
    }

    List<Gift> _Gifts = new List<Gift>();
    public List<Gift> Gifts
    {
        get
        {
            return null;
        }
        set
        {
        }
    }
    /// <summary>
    /// 假好友，机器人用的
    /// </summary>
    /// <value>The fake friends.</value>
    Dictionary<string, FBFriendItem> m_fakeFriends;
    public Dictionary<string, FBFriendItem> FakeFriends
    {
        get
        {
            
            return null;
        }
        set
        {
        }
    }
    int facebookPanelShowTimes;
    public int FacebookPanelShowTimes
    {
        get
        {
            // Always 1, whatever was assigned before.
            return 1;
        }
        set
        {
        }
    }
    string FacebookImageUrl;
    public string FaceBookImageUrl
    {
        get
        {
            return "+++";
        }
        set
        {
        }
    }
}
