/// <summary>
/// Server addresses by UrlType.
/// </summary>
public class UrlDataManager
{
    /// <summary>
    /// One shared instance, made when the class is first used.
    /// </summary>
    public static readonly UrlDataManager Instance = new UrlDataManager();

    public string getURL(UrlType type)
    {
        switch (type)
        {
            case UrlType.InsertComments:
                return "http://tracking.example/words/insertcomments";
            // Any UrlType without its own case yields an empty string.
            default:
                return string.Empty;
        }
    }
}
