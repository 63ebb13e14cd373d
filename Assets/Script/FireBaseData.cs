/*
 * Keeps Facebook-related profile data in memory: username, ID, email, image URL, a dictionary of
 * friends, a dictionary of fake friends, and two gift lists. Of all these, only GiftList is loaded
 * from or written to saved data. It is read from the "PlayerGiftList" JSON when the object is
 * constructed, and written back when SaveGiftList is called. Initilize only writes a log line.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class FireBaseData
{
    private string fBUsername = string.Empty;
    private string fBUserID = string.Empty;
    private string fBUserEmail = string.Empty;
    /// <summary>
    /// This runs once, at construction. When no saved value exists, the "[]" default deserializes
    /// to an empty list. Edits made through giftList stay in memory until SaveGiftList runs.
    /// </summary>
    private List<Gift> GiftList = JsonConvert.DeserializeObject<List<Gift>>(CPlayerPrefs.GetString("PlayerGiftList", "[]"));
    public void Initilize()
    {
        Debug.Log("+++ firebase1");
    }

    public List<Gift> giftList
    {
        get
        {
          return GiftList;
        }


    }

    /// <summary>
    /// Writes under the same key the field initializer reads, so the next instance reloads whatever
    /// giftList holds now.
    /// </summary>
    public void SaveGiftList()
    {
        CPlayerPrefs.SetString("PlayerGiftList", JsonConvert.SerializeObject(giftList));
    }


    public string FBUsername
    {
        get
        {
            return fBUsername;
        }

        set
        {
            fBUsername = value;
        }
    }

    public string FBUserID
    {
        get
        {
            return fBUserID;
        }
        set
        {
            fBUserID = value;
        }
    }

    public string FBUserEmail
    {
        get
        {
            return fBUserEmail;
        }
        set
        {
            fBUserEmail = value;
        }
    }
    /// <summary>
    /// The setter swaps in a new dictionary, so code still holding the old reference keeps seeing
    /// the old entries.
    /// </summary>
    private Dictionary<string, FBFriendItem> m_listFriend = new Dictionary<string,FBFriendItem>();
    public Dictionary<string, FBFriendItem> listFriend
    {
        get
        {
            return m_listFriend;
        }
        set
        {
            m_listFriend = value;
        }
    }
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    bool friendDownLoadFinished;
    /// <summary>
    /// Starts false, and this class never changes it; other code must set it.
    /// </summary>
    public bool FireBaseFriendDownLoadFinished
    {
        get
        {
            return friendDownLoadFinished;
        }
        set
        {
            friendDownLoadFinished = value;
        }
    }

    /// <summary>
    /// Separate from GiftList: it starts empty for every instance, and this class never saves it.
    /// </summary>
    List<Gift> _Gifts = new List<Gift>();
    public List<Gift> Gifts
    {
        get
        {
            return _Gifts;
        }
        set
        {
            _Gifts = value;
        }
    }
    /// <summary>
    /// 假好友，机器人用的
    /// </summary>
    /// <value>The fake friends.</value>
    Dictionary<string, FBFriendItem> m_fakeFriends = new Dictionary<string, FBFriendItem>();
    public Dictionary<string, FBFriendItem> FakeFriends
    {
        get
        {
            return m_fakeFriends;
        }
        set
        {
            m_fakeFriends = value;
        }
    }
    /// <summary>
    /// Starts at 0 and is not persisted.
    /// </summary>
    int facebookPanelShowTimes;
    public int FacebookPanelShowTimes
    {
        get
        {
            return facebookPanelShowTimes;
        }
        set
        {
            facebookPanelShowTimes = value;
        }
    }
    string FacebookImageUrl = string.Empty;
    public string FaceBookImageUrl
    {
        get
        {
            return FacebookImageUrl;
        }
        set
        {
            FacebookImageUrl = value;
        }
    }
}
