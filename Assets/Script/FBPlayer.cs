/*
 * Serializable player record for a Facebook user, with every field stored as a string. The
 * constructor copies the current score, unlocked level and coin balance from the game's live
 * state. It starts the invite count at "0" and adds one empty Gift.
 */
using System.Collections.Generic;

[System.Serializable]
public class FBPlayer
{
    public string fbname;
    public string fbid;
    public string email;
    public string invita_coun;
    public string coins;
    public string abslevel;
    public string score;
    public List<Gift> Gifts;
    public FBPlayer(string fbname, string fbid)
    {
        this.fbname = fbname;
        this.fbid = fbid;
        invita_coun = "0";
        // Appending string.Empty turns the numeric values into strings, to match the field types.
        score = ScoreController.Instance.GetScore() + string.Empty;
        abslevel = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel + string.Empty;
        coins = AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance + string.Empty;
        Gifts = new List<Gift>();
        Gift defaultGift = new Gift();
        Gifts.Add(defaultGift);
    }
}

[System.Serializable]
public class Gift
{
    public string id;
    public string title;
    public string type;
    public string des;
    public string count;
    public string time;
    public string fromfbid;
    public string fromfbName;
    public string fromfbPhotoUrl;
    public string RankRewardGifts;
}
