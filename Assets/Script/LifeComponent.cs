/*
 * Shows the player's life count and a countdown to the next life, with lives refilling on a 30
 * minute timer measured from PlayerData.LatestLifeTime. Start first credits the time that passed
 * while the player was away, then the display refreshes every 30 frames and on the LifeCountChange
 * event. A refresh that finds the countdown expired adds a life to PlayerData, and at or above
 * Const.LifeMaxCount the timer shows MAX.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LifeComponent : MonoBehaviour
{
    public Text lifeCountText;
    public Text timeDisplay;
    const string MaxLabel = "MAX";
    TimeSpan timeSpanDisplay;
    TimeSpan addLifeSpan = new TimeSpan(0, 30, 0);

    void Start()
    {
        Init();
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.LifeCountChange, SetLifeCount);
    }

    private void OnDestroy()
    {
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.LifeCountChange, SetLifeCount);
    }

    void SetLifeCount()
    {
        Debug.LogError("OnLifeCountChanged");
        lifeCountText.text = AppFacade.Instance.GetDataManager().PlayerData.LifeCount.ToString();
        SetTimeDisplay();

    }

    void Init()
    {
        timeSpanDisplay = CalculateTimeDisplay();

        int count = AppFacade.Instance.GetDataManager().PlayerData.LifeCount;
        lifeCountText.text = count.ToString();
        if (count >= Const.LifeMaxCount)
        {
            timeDisplay.text = MaxLabel;
        }
        else
        {
            // This uses the default TimeSpan format; the first Update replaces it with the
            // minutes:seconds form, because framecount starts at 30.
            timeDisplay.text = timeSpanDisplay.ToString();
        }
    }
    /// <summary>
    /// Starting at 30 makes the first Update refresh at once, and then every 30th frame after that.
    /// </summary>
    int framecount = 30;
    void Update()
    {
        if (framecount >= 30)
        {
            framecount = 0;
            SetTimeDisplay();
        }
        framecount++;
    }

    void SetTimeDisplay()
    {
        if (AppFacade.Instance.GetDataManager().PlayerData.LifeCount < Const.LifeMaxCount)
        {
            timeSpanDisplay = AppFacade.Instance.GetDataManager().PlayerData.LatestLifeTime + addLifeSpan - DateTime.Now;

            if (timeSpanDisplay <= TimeSpan.Zero)
            {
                AppFacade.Instance.GetDataManager().PlayerData.LifeCount += 1;
            }
            else
            {
                // Only the minutes and seconds fields are shown, so 12 minutes 5 seconds left
                // displays as 12:05.
                timeDisplay.text = string.Format("{0:D2}:{1:D2}", timeSpanDisplay.Minutes, timeSpanDisplay.Seconds);
            }
        }
        else
        {
            timeDisplay.text = MaxLabel;
        }
    }

    /// <summary>
    /// This credits one life for every full 30 minute span since LatestLifeTime, up to five lives. For example, 70
    /// minutes elapsed gives 2 lives with 10 minutes left over, and 20 minutes remaining is
    /// returned.
    /// </summary>
    TimeSpan CalculateTimeDisplay()
    {
        var prevTime = AppFacade.Instance.GetDataManager().PlayerData.LatestLifeTime;

        var elapsed = DateTime.Now - prevTime;
        int count = 0;
        while (elapsed >= addLifeSpan)
        {
            elapsed -= addLifeSpan;
            count++;
        }
        // Max keeps a count that was already above the cap from being lowered by the Min.
        AppFacade.Instance.GetDataManager().PlayerData.LifeCount = Math.Max(AppFacade.Instance.GetDataManager().PlayerData.LifeCount, Math.Min(Const.LifeMaxCount, AppFacade.Instance.GetDataManager().PlayerData.LifeCount + count));
        // Moving the reference time forward by only the credited spans keeps the leftover partial
        // span, so time already waited still counts toward the next life.
        AppFacade.Instance.GetDataManager().PlayerData.LatestLifeTime = DateTime.Now - elapsed;

        return addLifeSpan - elapsed;
    }

    public void ReduceButtonClick()
    {
        if (AppFacade.Instance.GetDataManager().PlayerData.LifeCount >= Const.LifeMaxCount)
        {
            // Leaving the full state starts the refill clock now, so the first new life comes 30
            // minutes after this spend.
            AppFacade.Instance.GetDataManager().PlayerData.LatestLifeTime = DateTime.Now;
        }
        lifeCountText.text = (--AppFacade.Instance.GetDataManager().PlayerData.LifeCount).ToString();
        SetTimeDisplay();
    }
}
