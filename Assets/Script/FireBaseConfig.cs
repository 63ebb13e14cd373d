/// <summary>
/// Central string constants for the Firebase setup: DataURL becomes the database URL in
/// FireBaseGragh.InitializeFirebase, StorageURL is prefixed to each storage object name for uploads
/// and downloads, and the rest are endpoint addresses and key names.
/// </summary>
public class FireBaseConfig
{
    public const string DataURL = " https://YOUR-PROJECT-ID.firebaseio.com/";
    public const string StorageURL = "gs://YOUR-PROJECT-ID.appspot.com/";

    /// <summary>
    /// Unlike its neighbours this is a static field, not a const, so it can be reassigned at run
    /// time; {0} is a composite-format slot for the image value.
    /// </summary>
    public static string ShareURL =
        "https://us-central1-YOUR-PROJECT-ID.cloudfunctions.net/share?image={0}";

    public const string GiftURL =
        "https://us-central1-YOUR-PROJECT-ID.cloudfunctions.net/sendGift?";

    public const string NpcURL =
        "https://us-central1-YOUR-PROJECT-ID.cloudfunctions.net/checkFriends";

    public const string UserInfo = "androidUserInfo";
    public const string Message = "androidGift";
    public const string UserData = "UserData";
    public const string SyncData = "AndroidSyncData";

    public const string UploadSyncData =
        "https://us-central1-YOUR-PROJECT-ID.cloudfunctions.net/uploadAndroidSyncData";

    public const string Score = "score";
    public const string World = "world";
    public const string SubWorld = "subWorld";
    public const string Level = "level";
    public const string UserId = "id";
    public const string UserName = "name";
    public const string PhotoUrl = "photoUrl";
    public const string Friends = "Friends";
}
