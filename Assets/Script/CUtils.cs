/*
 * Static helpers shared across the game, grouped loosely into scene loading, list splitting,
 * weighted random picks, camera and geometry math, persisted player flags, word-library loading
 * and activity rewards. Most persisted state goes through CPlayerPrefs under fixed string keys, so
 * a getter and its setter must use the same key to see each other's value. Much game state is read
 * or written through AppFacade.Instance.GetDataManager(), so those helpers assume the data manager
 * and its sub-data are already set up. The word-library loaders try the asset-bundle
 * ResourcesManager first. When that yields nothing, the loaders with a fallback delete the folder
 * at Common.PATH and load the built-in Resources copy instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using jaltavex;
using System.IO;
using UnityEngine.Purchasing;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using jaltavex.AssetBundlePacker;
using Newtonsoft.Json;
using Facebook.Unity;
using TalvoZa;
using UnityEngine.UI;

public class CUtils {
    /// <summary>
    /// The UnityPlayer Java class and the current Android activity, looked up once in the static
    /// constructor.
    /// </summary>
    private static AndroidJavaClass cls_UnityPlayer;
    private static AndroidJavaObject obj_Activity;
    public static bool IsShowRewardVideoBtn = false;
    public static IronSourceData IronSrcData = new IronSourceData ();
    public static bool QuitTimerEnd = false;
    public static string SubWorldItemName = string.Empty;

    /// <summary>
    /// Runs on first use of any CUtils member; it attaches the calling thread to the JVM before the
    /// Java lookups.
    /// </summary>
    static CUtils () {
        AndroidJNI.AttachCurrentThread ();
        cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
    }


    /// <summary>
    /// With the fader, the ScreenFader singleton drives the transition; otherwise the scene loads
    /// asynchronously with no fade and the call returns at once.
    /// </summary>
    public static void LoadScene (int sceneIndex, bool useScreenFader = false) {
        if (useScreenFader) {
            ScreenFader.instance.GotoScene (sceneIndex);
        } else {
            SceneManager.LoadSceneAsync (sceneIndex);
        }
    }

    public static void LoadScene (string sceneName, bool useScreenFader = false) {
        if (useScreenFader) {
            ScreenFader.instance.GotoScene (sceneName);
        } else {
            SceneManager.LoadSceneAsync (sceneName);
        }
    }

    /// <summary>
    /// The sprite covers the texture from its lower-left corner to width by height pixels, with a
    /// centred pivot and 100 pixels per unit.
    /// </summary>
    public static Sprite CreateSprite (Texture2D texture, int width, int height) {
        return Sprite.Create (texture, new Rect (0f, 0f, (float)width, (float)height), new Vector2 (0.5f, 0.5f), 100f);
    }

    /// <summary>
    /// Items that match split act as separators and are dropped, and each run of non-matching items
    /// becomes one group; the flag marks that a group is open, so consecutive separators never make
    /// empty groups. For example [1,0,2,3,0,0,4] split on zero gives [[1],[2,3],[4]].
    /// </summary>
    public static List<List<T>> Split<T> (List<T> source, Predicate<T> split) {
        List<List<T>> list = new List<List<T>> ();
        bool flag = false;
        for (int i = 0; i < source.Count; i++) {
            T item = source [i];
            if (split (item)) {
                flag = false;
            } else {
                if (!flag) {
                    flag = true;
                    list.Add (new List<T> ());
                }
                list [list.Count - 1].Add (item);
            }
        }
        return list;
    }

    /// <summary>
    /// The inverse of Split: keeps each run of consecutive items that satisfy take as one group and
    /// drops the rest, so [1,0,2,3,0,4] taking non-zero gives [[1],[2,3],[4]].
    /// </summary>
    public static List<List<T>> GetArrList<T> (List<T> source, Predicate<T> take) {
        List<List<T>> list = new List<List<T>> ();
        bool flag = false;
        foreach (T item in source) {
            if (take (item)) {
                if (!flag) {
                    flag = true;
                    list.Add (new List<T> ());
                }
                list [list.Count - 1].Add (item);
            } else {
                flag = false;
            }
        }
        return list;
    }

    public static List<T> ToList<T> (T obj) {
        List<T> list = new List<T> ();
        list.Add (obj);
        return list;
    }

    /// <summary>
    /// Picks index i with chance probs[i] divided by the sum of all weights, so the weights need
    /// not add up to one. For probs [1,3], sum is 4; a draw of 2.5 is not below 1, becomes 1.5
    /// after subtracting, and is below 3, so index 1 is returned. An empty array returns -1.
    /// </summary>
    public static int ChooseRandomWithProbs (float[] probs)
    {
        float sum = 0;
        foreach (float var in probs) {
            sum += var;
        }

        float rand = UnityEngine.Random.value * sum;
        for (int i = 0; i < probs.Length; i++)
        {
            if (rand < probs[i])
            {
                return i;
            }
            rand -= probs[i];
        }
        // never on this
        return probs.Length - 1;
    }


    /// <summary>
    /// Viewport coordinates run 0 to 1 across the view and z is positive only in front of the
    /// camera; delta widens the accepted range on every side, so 0.1 also accepts points slightly
    /// off screen.
    /// </summary>
    public static bool IsObjectSeenByCamera(Camera camera, GameObject gameObj, float delta = 0f)
    {
        Vector3 pos = camera.WorldToViewportPoint(gameObj.transform.position);
        return pos.z > 0 && pos.x > -delta && pos.x < 1 + delta && pos.y > -delta && pos.y < 1 + delta;
    }

    /// <summary>
    /// Returns the midpoint pushed sideways by delta along the unit normal in the XY plane. For
    /// begin (0,0,0) and end (2,0,0) the normal is (0,1,0), so delta 1 gives (1,1,0); if begin
    /// equals end the normal is zero and the plain midpoint comes back.
    /// </summary>
    public static Vector3 GetMiddlePoint(Vector3 begin, Vector3 end, float delta = 0f)
    {
        Vector3 mid = Vector3.Lerp(begin, end, 0.5f);
        Vector3 d = end - begin;
        Vector3 n = new Vector3(-d.y, d.x, 0).normalized;

        Vector3 outPos = mid + n * delta;
        return outPos;
    }

    /// <summary>
    /// Returns the first clip in the controller whose name matches exactly, or null when none does.
    /// </summary>
    public static AnimationClip GetAnimationClip(Animator anim, string name)
    {
        RuntimeAnimatorController rac = anim.runtimeAnimatorController;

        for (int i = 0; i < rac.animationClips.Length; ++i)
        {
            if (rac.animationClips[i].name == name)
            {
                return rac.animationClips[i];
            }
        }

        return null;
    }

    public static void Swap<T>(ref T lhs, ref T rhs)
    {
        T temp;
        temp = lhs;
        lhs = rhs;
        rhs = temp;
    }


    public static void Pause()
    {
    }

    /// <summary>
    /// Takes the number before the first '%', so "30%" and "30" both give 30; a parse failure or
    /// null string is logged and leaves the default of 20. Range(0, 100) yields 0 to 99, so 30
    /// returns true for 30 of the 100 values.
    /// </summary>
    public static bool RandomPlayAds(string strProbality)
    {
        int iProbality=20;
        try
        {
            iProbality= int.Parse(strProbality.Split('%')[0]);
        }
        catch(Exception err)
        {
            Log.Error(err.Message);
        }
        int playerRes = UnityEngine.Random.Range(0, 100);
        return playerRes < iProbality;
    }

    /// <summary>
    /// Set once when the class is first touched, until the setter replaces it.
    /// </summary>
    private static DateTime _dailyChallengeDateTime = DateTime.Now;

    public static DateTime DailyChallengeDateTime {
        get {
            return _dailyChallengeDateTime;
        }
        set {
            _dailyChallengeDateTime = value;
        }
    }

    /// <summary>
    /// Counts weeks from the Sunday on or before January 1. If January 1 is a Sunday (DayOfWeek 0),
    /// January 8 has DayOfYear 8 and gives (0 + 7) / 7 + 1 = 2; if it is a Saturday (6), January 2
    /// already gives (6 + 1) / 7 + 1 = 2.
    /// </summary>
    public static int WeekOfYear (DateTime day) {
        DateTime fitstDay = new DateTime (day.Year, 1, 1);
        return (Convert.ToInt32 (fitstDay.DayOfWeek) + day.DayOfYear - 1) / 7 + 1;
    }

    public static bool TriggeOnSalerActionTime () {
        return false;
    }

    public static void SetFirstBuy () {
        CPlayerPrefs.SetBool ("first_buy_onsale", false);
    }

    /// <summary>
    /// Reads true until SetFirstBuy has stored false under the same key.
    /// </summary>
    public static bool IsFirstBuy () {
        return CPlayerPrefs.GetBool ("first_buy_onsale", true);
    }

    public static DateTime DailyChalengeFirstDay () {
        return new DateTime (2017, 7, 7);
    }

    /// <summary>
    /// Parses with the current culture, the same culture whose short date format
    /// SetUserFirstLoginDay used when it wrote the value.
    /// </summary>
    public static DateTime UserFirstLoginDay () {
        string userFisrtloginDayStr = CPlayerPrefs.GetString ("UserFirstLoginDay");
        Log.Info (System.Convert.ToDateTime (userFisrtloginDayStr));
        return System.Convert.ToDateTime (userFisrtloginDayStr);
    }

    /// <summary>
    /// Writes only when the key is absent, so the first recorded day is never overwritten.
    /// </summary>
    public static void SetUserFirstLoginDay () {
        if (!CPlayerPrefs.HasKey ("UserFirstLoginDay")) {
            CPlayerPrefs.SetString ("UserFirstLoginDay", DateTime.Now.ToShortDateString ());
        }
    }

    public static DateTime DailyChalengeLastDay () {
        return DailyChalengeFirstDay ().AddDays (100);
    }

    public static string GetActiveTime () {
        return CPlayerPrefs.GetString ("ActiveTime", string.Empty);
    }

    public static string GetUserID () {
        return CPlayerPrefs.GetString ("UserID", string.Empty);
    }

    public static void SetUserID (string id) {
        CPlayerPrefs.SetString ("UserID", id);
    }

    public static void SetActiveTime (string ActiveTime) {
        CPlayerPrefs.SetString ("ActiveTime", ActiveTime);
    }

    public static string GetCountryCode () {
        if (AppFacade.Instance.GetDataManager ().BusinessData == null) {
            return string.Empty;
        }
        return AppFacade.Instance.GetDataManager ().BusinessData.CountryCode;
    }

    public static void SetPlayerBuy () {
        CPlayerPrefs.SetBool ("Playerinfo_shoped_any_item", true);
    }

    /// <summary>
    /// Turns the "shoped_player" flag into the strings "true" or "false".
    /// </summary>
    public static string GetUserType () {
        bool shoped = CPlayerPrefs.GetBool ("shoped_player", false);
        if (shoped) {
            return "true";
        } else {
            return "false";
        }
    }

    public static bool IsShopedPlayer () {
        return CPlayerPrefs.GetBool ("shoped_player", false);
    }

    public static string GetShopType () {
        bool needPromptAction = CPlayerPrefs.GetBool ("shop_open_hint", false);
        if (needPromptAction) {
            return "hint";
        } else {
            return "coin";
        }
    }

    public static void SetPlayerOnToday () {
        SetPlayerOnTime ();
    }

    /// <summary>
    /// Only when the "FirstInstallDay" key exists does it measure the distance between the stored
    /// install time and now; Duration makes it absolute, and the +1 counts the install day as day
    /// 1, so 2.5 days gives 3. A failure returns -1, and a missing key returns 0.
    /// </summary>
    public static int GetDays () {
        try {
            if (CPlayerPrefs.HasKey ("FirstInstallDay")) {
                DateTime installDate = AppFacade.Instance.GetDataManager ().PlayerData.InstallAppTime;

                DateTime availDate = DateTime.Now;
                TimeSpan installSpan = new TimeSpan (installDate.Ticks);
                TimeSpan availSpan = new TimeSpan (availDate.Ticks);
                TimeSpan totalSpan = installSpan.Subtract (availSpan).Duration ();
                return totalSpan.Days + 1;
            }
        } catch (Exception) {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// Stores the install time only on the first call for a fresh prefs store, as decided by
    /// isFirstOn.
    /// </summary>
    private static void SetPlayerOnTime () {
        if (isFirstOn ()) {
            DateTime playerInstall = DateTime.Now;
            AppFacade.Instance.GetDataManager ().PlayerData.InstallAppTime = playerInstall;
        }
    }

    /// <summary>
    /// Uses plain PlayerPrefs: the first call writes a marker and returns true, and every later
    /// call sees the marker and returns false.
    /// </summary>
    private static bool isFirstOn () {
        if (PlayerPrefs.GetString ("FirstPlayInstall", string.Empty).Length == 0) {
            PlayerPrefs.SetString ("FirstPlayInstall", "not");
            return true;
        }
        return false;
    }

    /// <summary>
    /// The key's presence is the guard, so the first daily play date is written once only.
    /// </summary>
    public static void PlayerFirstPlayDaily () {
        if (CPlayerPrefs.HasKey ("Player_firstCome_dailyed")) {
            return;
        }
        CPlayerPrefs.SetBool ("Player_firstCome_dailyed", true);
        CPlayerPrefs.SetString ("Player_first_on_daily", (DateTime.Now.ToLongDateString ()));
    }

    /// <summary>
    /// The key is "Day" followed by year, month and day with no separator between them;
    /// SetDailyStars writes the same key.
    /// </summary>
    public static int GetDailyStars (int year, int month, int day) {
        return CPlayerPrefs.GetInt ("Day" + year + string.Empty + month + string.Empty + day, 0);
    }

    /// <summary>
    /// Returns the "Played" flag for that day, which SetDailyStars sets to true.
    /// </summary>
    public static bool GetTodayisnotPlayed (int year, int month, int day)
    {
        return CPlayerPrefs.GetBool("Played" + year + string.Empty + month + string.Empty + day, false);
    }

    /// <summary>
    /// Stores the day's stars, marks the day played and adds the stars to the running total through
    /// the property setter, so the setter's report check runs too; the total grows on every call,
    /// including repeated calls for the same day.
    /// </summary>
    public static void SetDailyStars (int year, int month, int day, int stars) {
        CPlayerPrefs.SetInt ("Day" + year + string.Empty + month + string.Empty + day, stars);
        CPlayerPrefs.SetBool ("Played" + year + string.Empty + month + string.Empty + day, true);
        DailyChallengeStarts += stars;
    }

    public static int DailyChallengeStarts {
        get {
            return CPlayerPrefs.GetInt ("DialyChallengeStars", 0);
        }

        // Integer division truncates, so the report fires whenever the new total is between -24
        // and 24, such as 10 / 25 = 0, and not for 30 / 25 = 1.
        set {
            if (value / 25 == 0) {
                ReportDataManager.PlayerDailyGetStone ();
            }
            CPlayerPrefs.SetInt ("DialyChallengeStars", value);
        }
    }

    /// <summary>
    /// The first stored group wins; GetPlayerADGroup returns 2 until one is stored.
    /// </summary>
    public static void SetPlayerADGroup (int num) {
        if (!CPlayerPrefs.HasKey ("PlayerADGroup")) {
            CPlayerPrefs.SetInt ("PlayerADGroup", num);
        }
    }

    public static int GetPlayerADGroup () {
        return CPlayerPrefs.GetInt ("PlayerADGroup", 2);
    }

    public static void PostDataForLog (string name, string rss) {

    }

    public static void PostDataForException (string rss) {

    }

    /// <summary>
    /// Unity asset unloading is followed by a .NET garbage collection.
    /// </summary>
    public static void ClearMemory () {
        Resources.UnloadUnusedAssets ();
        GC.Collect ();
    }

    public static Vector2 Vector3to2 (Vector3 vector3) {
        return new Vector2 (vector3.x, vector3.y);
    }

    /// <summary>
    /// Parses an RRGGBB hex string; empty or null input falls back to a fixed colour, and non-hex
    /// text throws. "FF8000" gives r = 1, g = 128/255 ≈ 0.502, b = 0, with alpha always 1; only the
    /// low 24 bits are read.
    /// </summary>
    public static Color ConvertColor (string colorString) {
        if (string.IsNullOrEmpty (colorString)) {
            colorString = "8BA0EF";
        }
        int k = int.Parse (colorString, System.Globalization.NumberStyles.HexNumber);
        Color c = new Color {
            a = 1.0f,
            r = Convert.ToByte ((k >> 16) & 0xff) / 255f,
            g = Convert.ToByte ((k >> 8) & 0xff) / 255f,
            b = Convert.ToByte ((k >> 0) & 0xff) / 255f
        };
        return c;
    }

    /// <summary>
    /// The stored value is a time string, then "!", then ",id" for each friend added by
    /// SetSendFriend, like "&lt;time&gt;!,a,b"; a missing key yields the current time plus "!".
    /// </summary>
    public static string GetSendFriend () {
        return CPlayerPrefs.GetString ("PlayerSendGift", DateTime.Now.ToString () + "!");
    }

    /// <summary>
    /// Replaces the whole list with a new time and no ids.
    /// </summary>
    public static void SetClearFriend (string time) {
        CPlayerPrefs.SetString ("PlayerSendGift", time + "!");
    }

    /// <summary>
    /// Appends one id to the stored list, starting from the current time plus "!" if nothing was
    /// stored yet.
    /// </summary>
    public static void SetSendFriend (string id) {
        string sendFriends = CPlayerPrefs.GetString ("PlayerSendGift", DateTime.Now.ToString () + "!");
        sendFriends = sendFriends + "," + id;
        CPlayerPrefs.SetString ("PlayerSendGift", sendFriends);
    }

    /// <summary>
    /// Returns the MD5 of the file contents as 32 lowercase hex characters; any failure is rethrown
    /// with the original message added.
    /// </summary>
    public static string Md5file (string file) {
        try {
            FileStream fs = new FileStream (file, FileMode.Open);
            System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider ();
            byte[] retVal = md5.ComputeHash (fs);
            fs.Close ();

            StringBuilder sb = new StringBuilder ();
            for (int i = 0; i < retVal.Length; i++) {
                sb.Append (retVal [i].ToString ("x2"));
            }
            return sb.ToString ();
        } catch (Exception ex) {
            throw new Exception ("md5file() fail, error:" + ex.Message);
        }
    }

    public static string AppContentPath () {
        return Application.streamingAssetsPath;
    }

    /// <summary>
    /// Maps a runtime platform to the asset-bundle folder name; unlisted platforms give null.
    /// </summary>
    public static string GetPlatformForAssetBundles (RuntimePlatform platform) {
        switch (platform) {
        case RuntimePlatform.Android:
            return "Android";
        case RuntimePlatform.IPhonePlayer:
            return "iOS";
        case RuntimePlatform.WebGLPlayer:
            return "WebGL";
        case RuntimePlatform.WindowsWebPlayer:
        case RuntimePlatform.OSXWebPlayer:
            return "WebPlayer";
        case RuntimePlatform.WindowsPlayer:
            return "Windows";
        case RuntimePlatform.OSXPlayer:
            return "OSX";
        default:
            return null;
        }
    }

    /// <summary>
    /// Android is passed whatever platform is running, so the result is the streaming-assets path
    /// plus "Android" and "local" on every platform.
    /// </summary>
    public static string GetLocalBundleFolder () {
        string platformStr = string.Empty;
        platformStr = GetPlatformForAssetBundles (RuntimePlatform.Android);
        return Path.Combine (Path.Combine (AppContentPath (), platformStr), "local");
    }

    /// <summary>
    /// A relative path, "Android" plus "online", joined by the platform separator.
    /// </summary>
    public static string GetOnLineBundleFolder () {
        string platformStr = string.Empty;
        platformStr = GetPlatformForAssetBundles (RuntimePlatform.Android);
        return Path.Combine (platformStr, "online");
    }

    /// <summary>
    /// Backslashes are swapped for '/' because Path.Combine may use '\' on Windows and URLs need
    /// '/'; a fixed path segment is appended last.
    /// </summary>
    public static string GetOnlineBundleUrl () {
        StringBuilder url = new StringBuilder ("http://bundles.example/wordpuzzle/AssetBundles/");
        url.Append (GetOnLineBundleFolder ().Replace ('\\', '/'));
        url.Append ("/8");
        return url.ToString ();
    }

    /// <summary>
    /// Only an exact 1125 by 2436 pixel screen in portrait counts; any other size or orientation
    /// returns false.
    /// </summary>
    public static bool IsIphoneX () {
        if (Screen.width == 1125 && Screen.height == 2436) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// True only when a banner is available and the screen is wider than a 1.8 height-to-width
    /// ratio; 1080 by 1920 gives 1.78, so it qualifies.
    /// </summary>
    public static bool NeedAdjustWordRegion () {
        float ratio = (float)Screen.height / (float)Screen.width;
        bool bannerAvaliable = AppFacade.Instance.GetAdManager ().IsBannerAvailable ();
        if (ratio < 1.8) {
            if (bannerAvaliable) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Bumps the click count for the product, or starts it at 1, then saves the whole dictionary.
    /// </summary>
    public static void RecordPlayerClickIap (string productID) {
        if (AppFacade.Instance.GetDataManager ().BusinessData.PlayerClickItems.ContainsKey (productID)) {
            int count = AppFacade.Instance.GetDataManager ().BusinessData.PlayerClickItems [productID];
            AppFacade.Instance.GetDataManager ().BusinessData.PlayerClickItems [productID] = count + 1;
        } else {
            AppFacade.Instance.GetDataManager ().BusinessData.PlayerClickItems.Add (productID, 1);
        }
        AppFacade.Instance.GetDataManager ().BusinessData.SavePlayerClickItems ();
    }

    /// <summary>
    /// An unparsable string returns defaultTime.
    /// </summary>
    public static DateTime ConvertTime (string timestring, DateTime defaultTime) {
        try {
            DateTime time;
            bool res = DateTime.TryParse (timestring, out time);
            if (!res) {
                time = defaultTime;
            }
            return time;
        } catch (Exception) {
            return defaultTime;
        }
    }

    /// <summary>
    /// Each Get*PlayerPrefs wrapper logs any read exception and returns the given default, so
    /// callers never see a prefs failure.
    /// </summary>
    public static int GetIntPlayerPrefs (string key, int defaultValue = 0) {
        try {
            return CPlayerPrefs.GetInt (key, defaultValue);
        } catch (Exception ex) {
            Log.Exception (ex);
            return defaultValue;
        }
    }

    public static float GetFloatPlayerPrefs (string key, float defaultValue = 0f) {
        try {
            return CPlayerPrefs.GetFloat (key, defaultValue);
        } catch (Exception ex) {
            Log.Exception (ex);
            return defaultValue;
        }
    }

    /// <summary>
    /// When deserialising fails, the freshly constructed T is returned in place of a result.
    /// </summary>
    public static T GetPlayerDataPlayerPrefs<T> (string key) where T : new () {
        string jsonValue = GetStringPlayerPrefs (key);
        T obj = new T ();
        try {
            obj = JsonConvert.DeserializeObject<T> (jsonValue);
            return obj;
        } catch (Exception ex) {
            Log.Exception (ex);
            return obj;
        }
    }

    public static bool GetBoolPlayerPrefs (string key, bool defaultValue = false) {
        try {
            return CPlayerPrefs.GetBool (key, defaultValue);
        } catch (Exception ex) {
            Log.Exception (ex);
            return defaultValue;
        }
    }

    public static string GetStringPlayerPrefs (string key, string defaultValue = "") {
        try {
            return CPlayerPrefs.GetString (key, defaultValue);
        } catch (Exception ex) {
            Log.Exception (ex);
            return defaultValue;
        }
    }

    /// <summary>
    /// A read failure gives an empty array, not null.
    /// </summary>
    public static string[] GetStringArrayPlayerPrefs (string key) {
        try {
            return CryptoPlayerPrefsX.GetStringArray (key);
        } catch (Exception ex) {
            Log.Exception (ex);
            return new string[] { };
        }
    }

    /// <summary>
    /// The language code selects the asset path and WordStockUtils supplies the group suffix; codes
    /// other than DE and FR use the EN path. A load exception is reported and leaves wordLib null,
    /// which triggers the fallback below.
    /// </summary>
    public static WordLib GetWordLibWithLanguage () {
        Log.Info ("Loading wordlib" + Language.settings.defaultLangCode);
        WordLib wordLib = null;

        try {
            switch (Language.settings.defaultLangCode) {
            case "EN":
                wordLib = ResourcesManager.Load<WordLib> (string.Format ("Assets/Resources/data/wordlib0_{0}.asset", WordStockUtils.GetWordGroupInAssetName ()));
                break;
            case "DE":
                wordLib = ResourcesManager.Load<WordLib> (string.Format ("Assets/Resources/data/wordlib0_de_{0}.asset", WordStockUtils.GetWordGroupInAssetName ()));
                break;
            case "FR":
                wordLib = ResourcesManager.Load<WordLib> (string.Format ("Assets/Resources/data/wordlib0_fr_{0}.asset", WordStockUtils.GetWordGroupInAssetName ()));
                break;
            default:
                wordLib = ResourcesManager.Load<WordLib> (string.Format ("Assets/Resources/data/wordlib0_{0}.asset", WordStockUtils.GetWordGroupInAssetName ()));
                break;
            }
        }
        catch (Exception) {
            ReportDataManager.PlayerLanGuageError (Language.settings.defaultLangCode,string.Empty);

            Log.Error ("Load WordLib Error");
        }

        // With nothing loaded from the bundle, the folder at Common.PATH is deleted and the
        // built-in group "A" library is loaded from Resources; a null result even then is
        // reported.
        if (wordLib == null) {
            try {
                if (Directory.Exists (Common.PATH)) {
                    Directory.Delete (Common.PATH, true);
                }
            } catch (Exception ex) {
                Log.Exception (ex);
            }
            Log.Info ("assetbundle not contains wordlib assets,load in resources folder");
            wordLib = GetResourcesWordLib ();
        }

        if(wordLib==null)
        {
            ReportDataManager.PlayerWordLoadError();
        }
        return wordLib;
    }

    /// <summary>
    /// Always loads group "A", whatever group the player uses; unknown language codes get the EN
    /// library.
    /// </summary>
    public static WordLib GetResourcesWordLib () {
        WordLib wordLib = null;

        switch (Language.settings.defaultLangCode) {
        case "EN":
            wordLib = Resources.Load<WordLib> (string.Format ("data/wordlib0_{0}", "A"));
            break;
        case "DE":
            wordLib = Resources.Load<WordLib> (string.Format ("data/wordlib0_de_{0}", "A"));
            break;
        case "FR":
            wordLib = Resources.Load<WordLib> (string.Format ("data/wordlib0_fr_{0}", "A"));
            break;
        default:
            wordLib = Resources.Load<WordLib> (string.Format ("data/wordlib0_{0}", "A"));
            break;
        }

        return wordLib;
    }

    /// <summary>
    /// Get the resources daily word lib.
    /// 获取Resources路径下的资源
    /// </summary>
    /// <returns>The resource daily lib.</returns>
    public static WordLib GetResourceDailyWordLib () {
        WordLib wordLib = null;
        wordLib = Resources.Load<WordLib> ("data/Daily_encrypt");
        return wordLib;
    }
    /// <summary>
    /// Get Hard Word Lib.
    /// </summary>
    /// <returns>The hard word lib.</returns>
    public static WordLib GetHardWordLib () {
        WordLib wordLib = null;

        try {
            switch (Language.settings.defaultLangCode) {
            case "EN":
                wordLib = ResourcesManager.Load<WordLib> (string.Format ("Assets/Resources/data/wordlib0_hard_{0}.asset", WordStockUtils.GetWordGroupInAssetName ()));
                break;
            case "DE":
                wordLib = ResourcesManager.Load<WordLib> (string.Format ("Assets/Resources/data/wordlib0_hard_de_{0}.asset", WordStockUtils.GetWordGroupInAssetName ()));
                break;
            case "FR":
                wordLib = ResourcesManager.Load<WordLib> (string.Format ("Assets/Resources/data/wordlib0_hard_fr_{0}.asset", WordStockUtils.GetWordGroupInAssetName ()));
                break;
            default:
                wordLib = ResourcesManager.Load<WordLib> (string.Format ("Assets/Resources/data/wordlib0_hard_{0}.asset", WordStockUtils.GetWordGroupInAssetName ()));
                break;
            }
        }
        catch (Exception) {
            ReportDataManager.PlayerLanGuageError (Language.settings.defaultLangCode, string.Empty);

            Log.Error ("Load WordLib Error");
        }

        if(wordLib==null &&ConsoleManager._instacne.UseTestURL)
        {
            Toast.instance.ShowMessage (string.Format( "Hard word is null {0}/{1}",Language.settings.defaultLangCode, WordStockUtils.GetWordGroupInAssetName ()), 1.5f, ToastPositionEnum.low, 35);
        }
        return wordLib;
    }

    /// <summary>
    /// Gets the word lib daily word lib. 从Assetbundle中获取Daily数据
    /// </summary>
    /// <returns>The word lib daily word lib.</returns>
    public static WordLib GetWordLibDailyWordLib () {
        WordLib wordLib = null;
        try {
            wordLib = ResourcesManager.Load<WordLib> ("Assets/Resources/data/Daily_encrypt.asset");
        }
        catch (Exception) {
            ReportDataManager.PlayerLanGuageError (Language.settings.defaultLangCode,string.Empty);
            Log.Error ("Load WordLib Error");
        }
        if (wordLib == null) {
            try {
                if (Directory.Exists (Common.PATH)) {
                    Directory.Delete (Common.PATH, true);
                }
            } catch (Exception ex) {
                Log.Exception (ex);
            }
            wordLib = Resources.Load<WordLib> ("data/Daily_encrypt");
        }
        return wordLib;
    }

    /// <summary>
    /// Gets the butter fly word lib.
    /// </summary>
    /// <returns>The butter fly word lib.</returns>
    public static WordLib GetButterFlyWordLib () {
        WordLib wordLib = null;
        try {
            wordLib = ResourcesManager.Load<WordLib> ("Assets/Resources/data/ButterFlyLib.asset");
        }
        catch (Exception) {
            Log.Error ("Load ButterFlyWordLib Error");
        }
        if (wordLib == null) {
            try {
                if (Directory.Exists (Common.PATH)) {
                    Directory.Delete (Common.PATH, true);
                }
            } catch (Exception ex) {
                Log.Exception (ex);
            }
            wordLib = Resources.Load<WordLib> ("data/ButterFlyLib");
        }
        return wordLib;
    }

    /// <summary>
    /// Gets the daily word li.
    /// </summary>
    /// <returns>The daily word li.</returns>
    public static WordLib GetDailyWordLi () {
        return ResourcesManager.Load<WordLib> ("Assets/Resources/data/Daily_encrypt.asset");
    }

    /// <summary>
    /// Stored JSON that is empty or deserialises to null gives an empty dictionary; a parse
    /// exception is logged and the empty dictionary is returned.
    /// </summary>
    public static Dictionary<string, FBFriendItem> GetFireBaseDictionary (string key) {
        string DictionaryValue = GetStringPlayerPrefs (key);
        Dictionary<string, FBFriendItem> DicFriends = new Dictionary<string, FBFriendItem> ();
        try {
            DicFriends = JsonConvert.DeserializeObject<Dictionary<string, FBFriendItem>> (DictionaryValue);
            if (DicFriends == null) {
                DicFriends = new Dictionary<string, FBFriendItem> ();
            }
            return DicFriends;
        } catch (Exception ex) {
            Log.Exception (ex);
            return DicFriends;
        }
    }

    public static List<FBFriendItem> GetOrderedFriends () {
        List<FBFriendItem> friends = new List<FBFriendItem> ();
        return friends.OrderBy (x => x.GetScore ()).ToList ();
    }

    /// <summary>
    /// Builds an entry for the current player from Facebook and level data, adds it to the friend
    /// list, and sorts all entries ascending by GetScore.
    /// </summary>
    public static List<FBFriendItem> GetOrderedFriendsIncludeSelf () {
        List<FBFriendItem> friends = new List<FBFriendItem>();
        foreach(string key in AppFacade.Instance.GetDataManager().FireBaseData.listFriend.Keys)
        {
            friends.Add(AppFacade.Instance.GetDataManager().FireBaseData.listFriend[key]);
        }

        FBFriendItem self = new FBFriendItem();

        self.id = AppFacade.Instance.GetDataManager().FireBaseData.FBUserID;
        self.photoUrl = AppFacade.Instance.GetDataManager().FireBaseData.FaceBookImageUrl ;
        self.score = PlayerScore.All_PlayerScore.ToString();
        self.name = AppFacade.Instance.GetDataManager().FireBaseData.FBUsername ;
        self.world = AppFacade.Instance.GetDataManager().LevelData.UnlockedWorld.ToString();
        self.subWorld = AppFacade.Instance.GetDataManager().LevelData.UnlockedSubWorld.ToString();
        self.level = AppFacade.Instance.GetDataManager().LevelData.UnlockedLevel.ToString();

        friends.Add(self);

        List<FBFriendItem> friend_sort = friends.OrderBy(x=>x.GetScore()).ToList();
        return friend_sort;
    }

    /// <summary>
    /// The configured pop limit is a string; with "3", the panel may show while the shown count is
    /// 3 or less. An unparsable limit becomes 0, allowing the panel only while the count is 0 or
    /// less.
    /// </summary>
    public static bool GetFacebookPanelCanShow () {
        if (AppFacade.Instance.GetDataManager ().SourceData == null || AppFacade.Instance.GetDataManager ().FireBaseData == null) {
            return false;
        }
        if (string.IsNullOrEmpty (AppFacade.Instance.GetDataManager ().SourceData.FacebookPanelPopTimes)) {
            return false;
        }
        int showTimes = 0;
        int.TryParse (AppFacade.Instance.GetDataManager ().SourceData.FacebookPanelPopTimes,out showTimes);
        if (AppFacade.Instance.GetDataManager ().FireBaseData.FacebookPanelShowTimes <= showTimes) {
            return true;
        }
        return false;

    }

    /// <summary>
    /// 字符串转换时间格式.
    /// </summary>
    /// <returns>The to date time.</returns>
    /// <param name="unixtime">Unixtime.</param>
    public static DateTime UnixToDateTime (string unixtime) {
        long ReturnTime = 0;
        bool res = long.TryParse (unixtime, out ReturnTime);
        DateTime Dt = TimeZone.CurrentTimeZone.ToLocalTime (new DateTime (1970, 1, 1));
        if (!res) {
            long.TryParse (Math.Ceiling ((DateTime.Now - Dt).TotalSeconds) + string.Empty, out ReturnTime);
        }
        return Dt.AddSeconds (ReturnTime);
    }

    /// <summary>
    /// Days only shows for more than one day; otherwise the Hours component is used and whole days
    /// are dropped, so 1 day 2 h 3 m 4 s gives "02:03:04". Zero or negative spans give "00:00:00".
    /// </summary>
    public static string GetFormatTime (TimeSpan combcdSpan) {
        string info = string.Empty;
        if (combcdSpan.TotalSeconds > 0) {
            if (combcdSpan.Days > 1) {
                info = string.Format ("{0} Days Left", combcdSpan.Days);
            } else {
                info = string.Format ("{0:00}:{1:00}:{2:00}", combcdSpan.Hours, combcdSpan.Minutes, combcdSpan.Seconds);
            }
            return info;
        }
        return "00:00:00";
    }

    /// <summary>
    /// id picks the reward: 0 currency, 1 specific hints, 3 multi hints, 6 normal hints. Ids 2, 5
    /// and 7 call the half-time variants with fixed arguments and ignore numbs; id 4 and unknown
    /// ids do nothing.
    /// </summary>
    public static void ActivitysRewardGifts (int id, int numbs) {
        Log.Info ("奖励道具" + id + "数量:" + numbs);
        switch (id) {
        case 0:
            AppFacade.Instance.GetDataManager ().CurrencyData.CreditBalance (numbs);
            break;
        case 1:
            AppFacade.Instance.GetDataManager ().SkillData.AddSpecificHintCount (numbs);
            break;
        case 2:
            AppFacade.Instance.GetDataManager ().SkillData.AddSpecificHintHalfTime (1, 0);
            break;
        case 3:
            AppFacade.Instance.GetDataManager ().SkillData.AddMultiHintCount (numbs);
            break;
        case 4:
            break;
        case 5:
            AppFacade.Instance.GetDataManager ().SkillData.AddMultiHintHalfTime (1, 0);
            break;
        case 6:
            AppFacade.Instance.GetDataManager ().SkillData.AddNormalHintCount (numbs);
            break;
        case 7:
            AppFacade.Instance.GetDataManager ().SkillData.AddHintHalfTime (1, 0);
            break;
        }
    }

    /// <summary>
    /// PlayerPreserve holds reported point names, each followed by a comma; a name already present
    /// returns false. Otherwise it returns true, and with save set the name is appended so the next
    /// call with it returns false.
    /// </summary>
    public static bool CanReportCurrentPoint (string pointName, bool save) {
        string playerPreservePoint = AppFacade.Instance.GetDataManager ().PlayerData.PlayerPreserve;
        if (string.IsNullOrEmpty (playerPreservePoint)) {
            if (save) {
                AppFacade.Instance.GetDataManager ().PlayerData.PlayerPreserve += pointName + ",";
            }
            return true;
        } else {
            if (playerPreservePoint.Contains (pointName + ",")) {
                return false;
            }
            if (save) {
                AppFacade.Instance.GetDataManager ().PlayerData.PlayerPreserve += pointName + ",";
            }
            return true;
        }
    }

    /// <summary>
    /// Any screen with a height-to-width ratio below 1.4 counts, for example 1536 by 2048 at 1.33.
    /// </summary>
    public static bool IsIpad () {
        if (((float)Screen.height / (float)Screen.width) < 1.4f) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The result has the form language_group_version.
    /// </summary>
    public static string GetWordVersionInfo () {
        string wordVersionInfo = string.Format ("{0}_{1}_{2}", Language.settings.defaultLangCode, AppFacade.Instance.GetDataManager ().PlayerData.PlayerWordGroup, AppFacade.Instance.GetDataManager ().WordData.WordInfo.wordVersion);
        return wordVersionInfo;
    }

    public static bool Is13LevelAndShowGUid () {
        if (AppFacade.Instance.GetDataManager ().LevelData.CurrentAbsUnlockLevel == 13 && !CPlayerPrefs.GetBool ("noviceguidance_newsubworld", false)) {
            return true;
        }
        return false;
    }

    public static int GetCurrentWeekScore (int addScore) {
        return addScore;
    }

    /// <summary>
    /// Id 0 starts classic mode and loads PlayScene: after all levels are passed it goes to a fixed
    /// level and subworld in the last world, otherwise to the unlocked position. Id 1 opens the
    /// shop and hides the map sidebar if one exists; other ids do nothing.
    /// </summary>
    public static void Go (int id) {
        switch (id) {
        case 0:
            if (AppFacade.Instance.GetDataManager ().LevelData.HasPassAllLevel ()) {
                AppFacade.Instance.GetDataManager ().LevelData.CurrentLevel = 17;
                AppFacade.Instance.GetDataManager ().LevelData.CurrentSubWorld = 4;
                AppFacade.Instance.GetDataManager ().LevelData.CurrentWorld = AppFacade.Instance.GetDataManager ().WordData.WordInfo.worldCount - 1;

            } else {
                AppFacade.Instance.GetDataManager ().LevelData.CurrentLevel = AppFacade.Instance.GetDataManager ().LevelData.UnlockedLevel;
                AppFacade.Instance.GetDataManager ().LevelData.CurrentSubWorld = AppFacade.Instance.GetDataManager ().LevelData.UnlockedSubWorld;
                AppFacade.Instance.GetDataManager ().LevelData.CurrentWorld = AppFacade.Instance.GetDataManager ().LevelData.UnlockedWorld;
            }
            AppFacade.Instance.GetDataManager ().LevelData.gameMode = LevelData.GameMode.Classic;
            AppFacade.Instance.GetSceneLoadManager ().LoadScene ("PlayScene");
            break;
        case 1:
            // Shop
            DialogController.instance.ShowDialog (DialogType.Shop, null);
            var mapSidebar = UnityEngine.Object.FindObjectOfType<MapSidebar> ();
            if (mapSidebar) {
                mapSidebar.HidePanel ();
            }
            break;
        case 2:
            break;
        }
    }

    /// <summary>
    /// A coroutine, so it has no effect unless started with StartCoroutine; the progress event
    /// fires between two end-of-frame waits.
    /// </summary>
    public static System.Collections.IEnumerator SetLoadText (int progress) {
        yield return new WaitForEndOfFrame ();
        EventUtil.EventDispatcher.TriggerEvent<int> (GlobalEvents.StartAppLoading, progress);
        yield return new WaitForEndOfFrame ();
    }

    /// <summary>
    /// COMBO quests use the combo name as the image name; other quest types use the type string
    /// itself.
    /// </summary>
    public static string GetEventQuestImageName (string type, string combName) {
        if (type == Const.EventQuestType.COMBO.ToString ()) {
            return combName;
        } else {
            return type;
        }
    }

    /// <summary>
    /// Orders the by state.
    /// </summary>
    /// <returns>The by state.</returns>
    /// <param name="questItemList">Quest item list.</param>
    public static List<QuestItem> OrderByState (List<QuestItem> questItemList) {
        List<QuestItem> finishQuset = questItemList.FindAll (x => x.ItemState == EventQuestItem.EventQuestItemState.Finished);
        List<QuestItem> order = new List<QuestItem> ();
        order.AddRange (finishQuset);
        order.AddRange (questItemList.FindAll (x => x.ItemState != EventQuestItem.EventQuestItemState.Finished));
        return order;
    }

    /// <summary>
    /// Returns the first activity, in dictionary enumeration order, of the given type whose
    /// progress says to show an icon, or null.
    /// </summary>
    public static ActivityItemData GetNecessaryData (ActivityEnum type) {
        ActivityItemData data = null;
        Dictionary<string, ActivityItemData> activitys = AppFacade.Instance.GetDataManager ().CurrentActivityData.ActivityData.activitys;
        var collection = activitys.Values;
        foreach (var i in collection) {
            if (i.activityType == type.ToString () && i.GetActivitysProgress ().showIcon) {

                data = i;
                break;
            }
        }
        return data;
    }

    /// <summary>
    /// 需要关闭Banner.
    /// </summary>
    public static void CloseBanner () {
        EventPanel eventPanel = UnityEngine.Object.FindObjectOfType<EventPanel> ();
        if (!eventPanel) {
            EventUtil.EventDispatcher.TriggerEvent (GlobalEvents.HideBanner);
        }
    }

    /// <summary>
    /// 需要显示Banner.
    /// </summary>
    public static void ShowBanner () {
        EventPanel eventPanel = UnityEngine.Object.FindObjectOfType<EventPanel> ();
        if (!eventPanel) {
            EventUtil.EventDispatcher.TriggerEvent (GlobalEvents.ShowBanner);
        }
    }
}
