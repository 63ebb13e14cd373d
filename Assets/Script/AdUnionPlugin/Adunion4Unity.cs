/*
 * Bridges the game to an Android ad and payment SDK through static JNI calls. The first read of
 * Instance builds the object and runs Init. Init loads both Java classes, fetches the current
 * Unity activity, initialises both SDK sides and creates the two callback GameObjects whose names
 * it gives to Java. Later methods forward to static Java methods and keep a little local state:
 * the video-icon flag, the once-a-day share flag, and the pause timestamp handed to
 * AdVedioCallBack.
 */
using UnityEngine;

namespace AdUnionPlugin
{
public class Adunion4Unity {

    private static Adunion4Unity mInstance;

    private readonly string AndroidAdClassName = "com.aug_sdkcall.UnityCallAug";
    private readonly string UnityPlayerName = "com.unity3d.player.UnityPlayer";
    private readonly string AndroidPayClassName = "com.aug_payfunc.aug_paysdk.PayCalls";

    private AndroidJavaClass mAndroidAdClass;
    private AndroidJavaClass mAndroidPayClass;
    private AndroidJavaObject mAndroidGameObj;

    private AndroidJavaObject mActivity;
    private AndroidJavaObject mWindow;

    /// <summary>
    /// Set by the ShowVideoIcon overloads and cleared by HiddenVideoIcon; CheckInVideoIconArea asks
    /// Java only while it is true.
    /// </summary>
    private bool isShowVideoIcon = false;
    /// <summary>
    /// Starts false on each launch; SetTime can turn it on and ShareFB turns it off when it shares.
    /// </summary>
    private bool canShareToday = false;

    public static Adunion4Unity Instance
    {
        get
        {

            // Lazy creation means Init, with its JNI lookups and GameObject creation, runs once on
            // first access; nothing is set up until something reads Instance.
            if (mInstance == null)
            {
                mInstance = new Adunion4Unity();
                mInstance.Init();
            }
            return mInstance;
        }
    }


    /// <summary>
    /// 
    /// 初始化SDK
    /// 
    /// </summary>	
    /// <returns></returns>
    void Init()
    {
        if (null == mAndroidAdClass)
        {
            mAndroidAdClass = new AndroidJavaClass(AndroidAdClassName);
        }
        if (null == mAndroidPayClass)
        {
            mAndroidPayClass = new AndroidJavaClass(AndroidPayClassName);
        }
        if (null == mActivity)
        {
            AndroidJavaClass jc = new AndroidJavaClass(UnityPlayerName);
            // The UnityPlayer class is needed only to read currentActivity, so its handle is
            // disposed even if the read throws, while the activity object itself is kept.
            try
            {
                mActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
            finally
            {
                if (jc != null) jc.Dispose();
            }
        }
        // Each SDK init call needs both its class and the activity; if either is missing, the step
        // is skipped without error.
        if (mAndroidAdClass != null && mActivity != null)
        {
            this.mAndroidAdClass.CallStatic("init", this.mActivity);

        }

        if (mAndroidPayClass != null && mActivity != null)
        {
            this.mAndroidPayClass.CallStatic("onCreate", this.mActivity);
        }

        if (null == mWindow && null != mActivity)
        {
            mWindow = mActivity.Call<AndroidJavaObject>("getWindow");
        }

        // Each handler object gets its name before that name is sent to Java, because the Java
        // side addresses results by GameObject name. Adding the component runs its Awake, which
        // keeps the object alive across scene loads.
        GameObject videoHandler = new GameObject();
        videoHandler.name = "AdVedioCallBack";
        SetHandleName(videoHandler.name);
        videoHandler.AddComponent<AdVedioCallBack>();

        GameObject payHandler = new GameObject();
        payHandler.name = "PayCallback";
        if (mAndroidPayClass != null)
        {
            mAndroidPayClass.CallStatic("setHandleName", payHandler.name);
        }
        payHandler.AddComponent<AdPayCallback>();

    }

    void SetHandleName(string name)
    {
        mAndroidAdClass.CallStatic("setHandleName", mActivity, name);
    }

    /// <summary>
    /// 
    /// 关闭banner条
    /// 
    /// </summary>	
    /// <returns></returns>
    public void CloseBanner()
    {

    }

    /// <summary>
    /// type = 11
    /// </summary>
    /// <param name="type"></param>
    public void ShowFullScreenAd(string type)
    {
        Debug.Log("+++ ShowFullScreenAd: " + type);
        mAndroidAdClass.CallStatic("showFullAd", mActivity, type);
    }

    /// <summary>
    /// type = 12
    /// </summary>
    /// <param name="type"></param>
    public void ShowVideoAd(string type)
    {
        Debug.Log("+++ ShowVideoAd: " + type);
        mAndroidAdClass.CallStatic("showVideo", mActivity, type);
    }

    /// <summary>
    /// 
    /// 退出游戏
    /// 
    /// </summary>	
    /// <returns></returns>
    public void ExitGame()
    {
        if (mAndroidAdClass != null)
        {
            Debug.Log("+++ ExitGame: ");
            mAndroidAdClass.CallStatic("showExitDialog", mActivity, "Are you sure to exit game?");
        }
    }

    /// <summary>
    /// Share to FB
    /// </summary>
    public void ShareFB()
    {
        // The flag is cleared before the Java call, so a second tap in the same run is refused
        // even if the share itself fails.
        if (canShareToday)
        {
            canShareToday = false;
            Debug.Log("+++ ShareFB");
            mAndroidAdClass.CallStatic("shareFb", mActivity);
        }
        else
        {
            Debug.Log("+++ Had share today");
        }
    }

    /// <summary>
    /// Record day 
    /// </summary>
    public void SetTime()
    {
        Debug.Log("+++ current day:" + System.DateTime.Now.Day);
        // Only the day of the month (1–31) is stored and compared. On first run the default 0
        // never matches, so sharing is enabled. After that it is enabled whenever the day number
        // differs from the last saved one, and the save below makes a second call on the same day
        // leave the flag alone.
        if (System.DateTime.Now.Day != PlayerPrefs.GetInt("last_time", 0))
        {
            canShareToday = true;
        }
        PlayerPrefs.SetInt("last_time", System.DateTime.Now.Day);
    }

    /// <summary>
    /// 
    /// 计费点,防止别人拿到这里apk修改打印log
    /// 
    /// </summary>	
    /// <param name="payid"> 
    /// </param>
    /// <returns></returns>
    public void Pay(int payid)
    {
        // Remaps the id by band: below 90 subtract 73 (80 → 7), 90–99 subtract 86 (95 → 9),
        // 100–158 subtract 140 (150 → 10), 159–232 subtract 149 (200 → 51), 233 and up subtract
        // 222 (250 → 28).
        if (payid >= 90)
        {
            if (payid < 100)
            {
                payid -= 86;
            }
            else if (payid < 159)
            {
                payid -= 140;
            }
            else if (payid < 233)
            {
                payid -= 149;
            }
            else
            {
                payid -= 222;
            }
        }
        else
        {
            payid -= 73;
        }

        if (mAndroidPayClass != null)
        {
            Debug.Log("+++ pay id: " + payid);
            mAndroidPayClass.CallStatic("doCharge", payid);
        }
    }

    /// <summary>
    /// 
    /// 计费点
    /// 
    /// </summary>	
    /// <param name="payStr">
    /// String数据类型
    /// </param>
    /// <returns></returns>
    public void Pay(int payid, string payStr)
    {
        // Unlike the one-argument Pay, the id is passed through unchanged, together with the extra
        // string.
        if (mAndroidPayClass != null)
        {
            Debug.Log("+++ pay id: " + payid);
            Debug.Log("+++ pay str: " + payStr);
            mAndroidPayClass.CallStatic("doCharge", payid, payStr);
        }
    }

    /// <param name="temp">
    /// 用户自己按下去的按键GameObject
    /// </param>
    /// <returns></returns>
    public bool OnBtnClick(GameObject temp)
    {


        Debug.Log("+++ Click " + temp.name);

        // Matched by exact GameObject name: the three listed buttons return false, and any other
        // name returns true.
        switch (temp.name)
        {

            case "CommonButton":
            case "RankButton":
            case "ScoreBG":

                return false;

            default:
                break;
        }

        return true;

    }

    /// <summary>
    /// Show tast
    /// </summary>
    /// <param name="msg"></param>
    public void Toast(string msg)
    {
        Debug.Log("+++ Show Toast:" + msg);
        mAndroidAdClass.CallStatic("showAlertDialog", msg);
    }


    /// <summary>
    /// Show tips after get reward
    /// </summary>
    /// <param name="coin">getCoins</param>
    public void ShowVideoRewardDlg(int coin)
    {
        string msg = string.Format("Congratulations! Get a reward, Coin: {0}", coin);
        Toast(msg);
    }

    /// <summary>
    /// Add video button
    /// </summary>
    /// <param name="imgName">button file name</param>
    /// <param name="position">position:0-14</param>
    /// <param name="x">position offset x</param>
    /// <param name="y">position offset y</param>
    /// <param name="w">button width</param>
    /// <param name="h">button height</param>
    /// <param name="animation">is open animation</param>
    public void ShowVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
    {
        // The flag is raised before the Java call, so CheckInVideoIconArea starts asking Java
        // straight away.
        this.isShowVideoIcon = true;
        mAndroidAdClass.CallStatic("showVideoIcon", imgName, position, x, y, w, h, animation);
    }

    /// <summary>
    /// Closse video button
    /// </summary>
    public void HiddenVideoIcon()
    {
        Debug.Log("+++ Hide icon");
        this.isShowVideoIcon = false;
        mAndroidAdClass.CallStatic("hiddenVideoIcon");
    }

    /// <summary>
    /// Show Double button 
    /// </summary>
    public void ShowVideoIcon()
    {
        Debug.Log("+++ ShowDoubleIcon");
        this.ShowVideoIcon("doublereward_icon", "14", 0, 0, 0, 0, true);
    }

    /// <summary>
    /// Show button for free get 50 coins
    /// </summary>
    /// <param name="imgName">button file name</param>
    public void ShowVideoIcon(string imgName)
    {
        Debug.Log("+++ ShowVideoIcon:" + imgName);
        // Exact, case-sensitive match: "50coins_icon" gets an explicit 600×240 box at offset (50,
        // 98) without animation. Any other image uses offset (50, 105), zero size and animation.
        if (imgName.Equals("50coins_icon"))
        {
            this.ShowVideoIcon(imgName, "14", 50, 98, 600, 240, false);
        }
        else
        {
            this.ShowVideoIcon(imgName, "14", 50, 105, 0, 0, true);
        }
    }

    /// <summary>
    /// Check the video button has clicked
    /// </summary>
    public bool CheckInVideoIconArea()
    {
        if (!isShowVideoIcon) return false;

        // Only the first touch, and only in its Began phase, is checked, so a held finger is not
        // reported twice. Its Unity screen coordinates, measured from the bottom-left, go to Java
        // for the hit test.
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            float x1 = Input.GetTouch(0).position.x;
            float y1 = Input.GetTouch(0).position.y;

            bool flag = mAndroidAdClass.CallStatic<bool>("checkVideoIconClick", x1, y1);
            Debug.Log("+++ CheckInVideoIconArea : x: " + x1 + " y: " + y1 + "flag: " + flag);

            return flag;
        }
        return false;
    }

    /// <summary>
    /// Check game pause when ad is show
    /// </summary>
    public void SetPause()
    {
        // AdVedioCallBack.Update reads these and shows a full-screen ad once five real-time
        // seconds have passed since this timestamp; calling again restarts the wait.
        AdVedioCallBack.pause = true;
        AdVedioCallBack.pauseTime = Time.realtimeSinceStartup;
    }

    public void PrintChild(Transform trans)
    {
        foreach (Transform child in trans)
        {
            Debug.Log("+++ Child:" + child.gameObject.name);
        }
    }

    /// <summary>
    /// Check whether the text is the free video reward text
    /// </summary>
    /// <param name="mText">Score, reward method (Complete task, double, free watch, Next, etc.)</param>
    /// <returns>是否需要执行下一次视屏展示</returns>
    public static bool SetWord1(string mText)
    {
        // Ordinal, case-sensitive comparison against one fixed sentence; any other text, even with
        // a single character different, returns false.
        if (mText.Equals("Get 25 coins free for watching a video!"))
        {

            return true;
        }


        return false;

    }
}
}
