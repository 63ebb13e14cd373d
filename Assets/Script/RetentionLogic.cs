/*
 * Reports two-day and seven-day retention events once each to GameAnalytics, measured from a
 * first-launch time fetched from the web. On first launch, the web time is stored as DateTime
 * binary under uFirstOpenApp. Later launches compare it with the current web time.
 */
using System.Collections;
using System.Collections.Generic;
using TalvoZa;
using UnityEngine;

/// <summary>
/// Retention 7天的留存率逻辑
/// </summary>
public class RetentionLogic : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(DoWork());
    }
    IEnumerator DoWork()
    {
        const string twoDayTag = "twoDayRetention";
        const string sevenDayTag = "sevenDayRetention";

        // Waits for the end of the first frame before requesting the web time.
        yield return new WaitForEndOfFrame();

        XUtils.GetWebDateTime((webTime)=>
        {
            long savedBinary = CPlayerPrefs.GetLong("uFirstOpenApp");
            Log.Info("savedBinary " + savedBinary);
            // Treated as no first launch recorded yet, so the current web time becomes the
            // baseline.
            if (savedBinary==0)
            {
                long binary = webTime.ToBinary();
                Log.Info(">>>> 第一次启动");
                Log.Info(">>>>webTime " + webTime + " " + binary);
                CPlayerPrefs.SetLong("uFirstOpenApp", binary);
            }
            else
            {
                System.DateTime saveTime = System.DateTime.FromBinary(savedBinary);
                System.TimeSpan ts = webTime.Subtract(saveTime);
                // ts.Days counts whole elapsed days, so this fires only on a launch between 24 and
                // 48 hours after first launch; for example, 30 hours gives Days 1. The flag stops
                // repeat reports.
                if (ts.Days == 1 && !CPlayerPrefs.GetBool(twoDayTag, false))
                {
                    Log.Info(">>>> 上报twoDayRetention");
                    CPlayerPrefs.SetBool(twoDayTag, true);
                    GameAnalytics.LogEventWithParameters(
                        twoDayTag,
                        new Dictionary<string, string>()
                        {
                    { "deviceId", IronSourceAgent.GetIDFA() }
                        }
                    );
                }
                // Days 6 covers 144 to 168 hours after first launch. A player who does not launch
                // in that window never sends this event.
                if (ts.Days == 6 && !CPlayerPrefs.GetBool(sevenDayTag, false))
                {
                    Log.Info(">>>> 上报sevenDayRetention");
                    CPlayerPrefs.SetBool(sevenDayTag, true);
                    GameAnalytics.LogEventWithParameters(
                        sevenDayTag,
                        new Dictionary<string, string>()
                        {
                    { "deviceId", IronSourceAgent.GetIDFA() }
                        }
                    );
                }
                Log.Info(">>>>ts " + ts.Days + ": " + ts.Hours + " :" + ts.Minutes + " :" + ts.Seconds);
            }
        }, (error) =>
        {
            Log.Info(">>>>RetentionLogic error " + error);
        });
        // Logged as soon as the request is issued, not necessarily after the callback has run.
        Log.Info(">>>>RetentionLogic DoWork");
    }
}
