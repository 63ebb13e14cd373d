/// <summary>
/// A Facebook friend's record as stored in the friend list: where they are in the game and
/// their score, all as text.
/// </summary>
public class FBFriendItem
{
    public string id;
    public string name;
    public string photoUrl;
    public string world;
    public string subWorld;
    public string level;
    /// <summary>
    /// "0" for an invitable contact, who has no record.
    /// </summary>
    public string score = "0";

    /// <summary>
    /// The score as a number; 0 when it is missing or not a number.
    /// </summary>
    public int GetScore()
    {
        int result;
        int.TryParse(score, out result);
        return result;
    }
}
