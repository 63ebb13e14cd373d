/*
 * Receives video-ad results from the Java side and runs a one-shot, no-argument callback on
 * success. It also shows full-screen ads, either after a short delay or five seconds after
 * Adunion4Unity.SetPause. The static pause and pauseTime fields are the state shared with
 * SetPause, and Update polls them every frame.
 */
using UnityEngine;
using System.Collections;
using AdUnionPlugin;

public class AdVedioCallBack : MonoBehaviour {

    public static bool pause = false;
    public static float pauseTime = 0;

    /// <summary>
    /// Video ad type
    /// </summary>
    public enum Video
    {
        Reward100,
        Reward200,
        Reward300,
        RewardHint,
        Coins,
        SHOP,
        WinPanel,
        UnlockHint,
        Memory
    }
    public static Video videoType = Video.Reward100;

    private System.Action callback;

    private float adTime = 0.3f;

    private static AdVedioCallBack mInstance;

    public static AdVedioCallBack Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new AdVedioCallBack();
            }
            return mInstance;
        }

    }

    // Use this for initialization

    void Awake()
    {
        Debug.Log("+++AdVedioCallBack Awake: ");
        mInstance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public void handleResult(string result)
    {
        Debug.Log("+++AdVedioCallBack handleResult: " + result);
        if (!string.IsNullOrEmpty(result))
        {
            string[] reSult = result.Split(',');
            // Only the field before the first comma is checked: "1" or "1,anything" runs and
            // clears the callback, while other values leave it registered.
            if (reSult[0].Equals("1"))
            {
                Debug.Log("+++AdVedioCallBack str : " + reSult[0]);
                if (callback != null)
                {
                    Debug.Log("+++ callback is not null");
                    callback();
                    this.callback = null;
                }
            }
        }
    }

    public void SetCallback(System.Action action)
    {
        this.callback = action;
    }

    /// <summary>
    /// 
    /// 延迟展示全屏广告
    /// 
    /// adTime是延迟时间
    /// 
    /// </summary>	
    /// <returns></returns>
    public void DoDelay(string type)
    {
        // A stored AdFree of 1 skips the ad entirely. Otherwise WaitForSeconds waits adTime, 0.3 s
        // of scaled time, so a timeScale of 0 holds the ad back.
        if (PlayerPrefs.GetInt("AdFree", 0) != 1)
        {
            Debug.Log("+++ DoDelay");
            StartCoroutine(AdDelay(type));
        }
    }

    IEnumerator AdDelay(string type)
    {
        Debug.Log("+++ ad delay 0.3s");
        yield return new WaitForSeconds(adTime);
        Adunion4Unity.Instance.ShowFullScreenAd(type);
    }

    void Update()
    {
        // Uses unscaled real time, so the five-second wait runs even while timeScale is 0. The
        // flag is cleared after one ad, so each SetPause fires once.
        if (pause && Time.realtimeSinceStartup - pauseTime >= 5)
        {
            Adunion4Unity.Instance.ShowFullScreenAd("11");
            pause = false;
        }
    }
}
