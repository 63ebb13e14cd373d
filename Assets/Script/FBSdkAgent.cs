/// <summary>
/// Facebook calls made from the UI.
/// </summary>
public static class FBSdkAgent
{
    public static void GetFriends()
    {
        FBGraph.GetFriends();
    }
}
