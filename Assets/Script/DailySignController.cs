/*
 * Builds and drives the daily sign-in list: one item per day of the current gift round, each
 * marked claimed, claimable, waiting or locked. Start calls Init, which fills the scroll view,
 * works out a scroll target near the current day and starts a 30-second refresh loop. Claim state
 * comes from the player's claim count and last claim date, and a day opens at the midnight after
 * the previous claim. GetCurDailyGiftRoundData caches the round in static fields and player prefs,
 * and moves on to another round once every day is claimed. The gift dialog calls UpdateItemState
 * back after it closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class DailySignController : MonoBehaviour
{
    /// <summary>
    /// Reset to zero in Start.
    /// </summary>
    static TimeSpan localDetaTime = new TimeSpan(0, 0, 0);
    /// <summary>
    /// Set by any key or touch; SmoothScroll then jumps quickly to the target instead of animating
    /// slowly.
    /// </summary>
    bool stopScroll = false;
    public GameObject DailySignItemPrefabs;
    public GameObject GiftDialog;
    public GameObject Hint3UnlockDialog;
    public GameObject BannerStars;
    public ScrollRect scrollRect;
    public GameObject ScrollViewContent;
    Tweener tweener;

    /// <summary>
    /// Sum over added items of their height plus one; it becomes the content height.
    /// </summary>
    private int totalItemHeight = 0;
    /// <summary>
    /// Taken from the first item added, so every item is assumed to match it.
    /// </summary>
    private int ItemHeight;
    /// <summary>
    /// Indexed by day; filled by Init, then read by UpdateItemState.
    /// </summary>
    private DailySignItem[] itemArr;

    WaitDialog wait;

    /// <summary>
    /// Static, so the round index and cached round outlive this component and survive reopening the
    /// panel.
    /// </summary>
    private static int curRoundIndex = 1;

    private bool isShowing = false;
    private static UserConfigDailyGiftRound curUserConfigDailyGiftRound;

    public Transform[] IphonexTransforms;
    // Use this for initialization
    void Start()
    {
        TalvoZa.Log.Info(">>>>DailySignController start");
        ReViewIphoneX();
        isShowing = true;

        localDetaTime = new TimeSpan(0, 0, 0);
        Init();


        // Counts how often the panel opened while a claim was available; the old value is read
        // before the new one is stored.
        int playerDailySignPanelShowTimes = CUtils.GetIntPlayerPrefs("PlayerDailySignPanelShowTimes", 0);
        // Grows only while a claim is pending and drops back to 0 once nothing is claimable;
        // OnClaimClicked also zeroes it.
        CPlayerPrefs.SetInt("PlayerDailySignPanelShowTimes", isCanClaim() ? playerDailySignPanelShowTimes + 1 : 0);
        // Uses the value from before this opening, so the first opening after a reset raises the
        // event whether or not a claim is available.
        if (playerDailySignPanelShowTimes == 0)
        {
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.DailySignMustClaim);
        }

        // Removed again in OnDestroy.
        EventUtil.EventDispatcher.AddEventListener<bool>(GlobalEvents.DailySignParticleSystemVisible, OnParticleSystemChange);
    }

    private void ReViewIphoneX()
    {
        if (CUtils.IsIphoneX())
        {
            for (int i=0;i< IphonexTransforms.Length;i++)
            {
                // Zero duration makes the 30-unit downward shift instant.
                IphonexTransforms[i].DOBlendableLocalMoveBy(new Vector3(0, -30, 0), 0f);
            }
        }
    }


    void OnDestroy()
    {
        EventUtil.EventDispatcher.RemoveEventListener<bool>(GlobalEvents.DailySignParticleSystemVisible, this.OnParticleSystemChange);
        TalvoZa.Log.Info(">>>>DailySignController destroy");
        isShowing = false;
    }

    private void Update()
    {
        // Any input cancels a running scroll tween and marks the scroll as stopped for a
        // SmoothScroll still in its one-second delay.
        if (Input.anyKeyDown)
        {
            stopScroll = true;
            if (tweener != null)
            {
                tweener.Kill();
            }
        }
    }

    private void OnParticleSystemChange(bool bShow)
    {
        if (this.BannerStars != null)
        {
            this.BannerStars.SetActive(bShow);
        }
    }

    /// <summary>
    /// True only when every config level down to DailySign is present; GetCurDailyGiftRoundData
    /// reads that chain without checks.
    /// </summary>
    public static bool IsValid()
    {
        var dataManager = AppFacade.Instance.GetDataManager();
        var businessData = dataManager.BusinessData;
        return businessData != null && businessData.ConfigData != null && businessData.ConfigData.RewardConfig != null && businessData.ConfigData.RewardConfig.DailySign != null;
    }

    /// <summary>
    /// Must show only if the panel has not opened since the counter was reset and a claim is
    /// available now.
    /// </summary>
    public static bool IsDailySignMustShow()
    {
        int playerDailySignPanelShowTimes = CUtils.GetIntPlayerPrefs("PlayerDailySignPanelShowTimes", 0);
        return playerDailySignPanelShowTimes == 0 && isCanClaim();
    }

    /// <summary>
    /// Negative once the next claim time has passed.
    /// </summary>
    private static TimeSpan GetClaimTimeSpan()
    {
        var claimTimeSpan = GetDailySignAvalibleStartDateTime() - DateTime.Now;
        return claimTimeSpan;
    }

    public static bool isCanClaim()
    {
        return GetClaimTimeSpan().TotalSeconds < 0;
    }

    private void Init()
    {
        // Fetching the round here may switch rounds and reset the claim count, so claimCount is
        // read after this line.
        var items = GetCurDailyGiftRoundData().Items; //从data取得
        TimeSpan ClaimTimeSpan = GetClaimTimeSpan();

        var content_size = this.ScrollViewContent.GetComponent<RectTransform>().sizeDelta;
        int ContainerHeight;
        Rect rect = this.scrollRect.GetComponent<RectTransform>().rect;
        ContainerHeight = (int)rect.height;

        int targetPosition = 0;
        int to_claim_y = 0;
        int claimCount = AppFacade.Instance.GetDataManager().PlayerData.DailySignClaimCount;
        itemArr = new DailySignItem[items.Length];
        // Items are added last day first, so the final day ends up at the top of the content and
        // day 0 at the bottom.
        for (int i = items.Length - 1; i >= 0; i--)
        {
            UserConfigDailyGiftItem configItem = items[i];

            var item = this.addDailySignItemToScrollView(items.Length, i);
            if (item == null)
            {
                break;
            }

            item.Init(this, i, configItem, items.Length);
            // Days before the claim count are done, the day equal to it is the current one, and
            // later days stay locked.
            if (i < claimCount)
            {
                item.SetState(SignItemState.claimed);
            }
            else if (i == claimCount)
            {
                if (ClaimTimeSpan.TotalSeconds > 0)
                {
                    item.SetState(SignItemState.wait_claim);
                }
                else
                {
                    item.SetState(SignItemState.to_claim);
                }
                // Height added so far, including this item; the scroll target is measured from it.
                to_claim_y = totalItemHeight;
            }
            else
            {
                item.SetState(SignItemState.none);
            }
            itemArr[i] = item;
        }
        this.ScrollViewContent.GetComponent<RectTransform>().sizeDelta = new Vector2(content_size.x, this.totalItemHeight);

        // Space left around one item when it is centred; for example a container of 800 and items
        // of 101 give (800 - 101) / 2 = 349.
        int offset_h = (ContainerHeight - ItemHeight) / 2;

        // Near the end of the content the target is clamped to the last full screen. With 30 items
        // of 101 (3030 total) and day 0 current, to_claim_y is 3030, and 3030 + 349 > 3030 gives
        // 3030 - 800 = 2230.
        if (to_claim_y + offset_h > totalItemHeight)
        {
            targetPosition = totalItemHeight - ContainerHeight;
        }
        else
        {
            targetPosition = to_claim_y - ContainerHeight + offset_h;
        }
        // Short content or an early day can give a negative target; it is clamped to 0, and then
        // no scroll runs.
        if (targetPosition < 0) { targetPosition = 0; }
        if (targetPosition > 0)
        {
            // Jumps to seven items short of the target so the animation covers a fixed distance;
            // in the example 2230 - 707 = 1523.
            int local_y2 = targetPosition - ItemHeight * 7;
            if (local_y2 < 0)
            {
                local_y2 = 0;
            }
            ScrollViewContent.transform.SetLocalY(local_y2);
            // Three-second animated move to the target after the start delay.
            StartCoroutine(this.SmoothScroll(targetPosition, 3f));
        }

        // Keeps the states current while the panel is open, for example when midnight passes.
        StartCoroutine(AutoUpdateItemState());

        ReportDataManager.DailySignShow();
    }

    /// <summary>
    /// After a one-second delay it tweens to the target. If input stopped the scroll meanwhile, it
    /// makes a 0.1-second linear move instead, so the content still lands on the target.
    /// </summary>
    IEnumerator SmoothScroll(int contenLocalY, float duration)
    {
        yield return new WaitForSeconds(1f);
        if (!stopScroll)
        {
            tweener = ScrollViewContent.transform.DOLocalMoveY(contenLocalY, duration).SetEase(Ease.InOutQuad);
            tweener.onComplete += (() =>
            {
                tweener = null;
            });
        }
        else
        {
            tweener = ScrollViewContent.transform.DOLocalMoveY(contenLocalY, 0.1f).SetEase(Ease.Linear);
            tweener.onComplete += (() =>
            {
                tweener = null;
            });
        }
    }
    /// <summary>
    /// Refreshes every 30 seconds until OnDestroy clears isShowing.
    /// </summary>
    IEnumerator AutoUpdateItemState()
    {
        while (isShowing)
        {
            yield return new WaitForSeconds(30f);
            this.UpdateItemState();
        }
    }


    /// <summary>
    /// Each added item grows totalItemHeight. On an exception it logs and returns null, and Init
    /// then stops adding the remaining days.
    /// </summary>
    DailySignItem addDailySignItemToScrollView(int totalDays, int dayIndex)
    {
        try
        {
            GameObject Signitem = GameObject.Instantiate(DailySignItemPrefabs);
            Signitem.GetComponent<Transform>().SetParent(this.ScrollViewContent.GetComponent<Transform>(), false);
            // The extra unit per item matches the one-unit gap counted into the content height.
            totalItemHeight += (int)(Signitem.GetComponent<RectTransform>().rect.height + 1);
            if (ItemHeight == 0)
            {
                ItemHeight = totalItemHeight;
            }
            return Signitem.GetComponent<DailySignItem>();
        }
        catch (Exception ex)
        {
            TalvoZa.Log.Exception(ex);
        }
        return null;
    }

    /// <summary>
    /// Same state rules as Init without rebuilding or scrolling, so it needs itemArr from Init.
    /// Errors are logged rather than thrown.
    /// </summary>
    public void UpdateItemState()
    {
        try
        {
            TimeSpan ClaimTimeSpan = GetClaimTimeSpan();
            int claimCount = AppFacade.Instance.GetDataManager().PlayerData.DailySignClaimCount;
            for (int dayIndex = itemArr.Length - 1; dayIndex >= 0; dayIndex--)
            {
                DailySignItem item = itemArr[dayIndex];
                if (dayIndex < claimCount)
                {
                    item.SetState(SignItemState.claimed);
                }
                else if (dayIndex == claimCount)
                {
                    if (ClaimTimeSpan.TotalSeconds > 0)
                    {
                        item.SetState(SignItemState.wait_claim);
                    }
                    else
                    {
                        item.SetState(SignItemState.to_claim);
                    }
                }
                else
                {
                    item.SetState(SignItemState.none);
                }
            }
        }
        catch (Exception ex)
        {
            TalvoZa.Log.Exception(ex);
        }
    }

    /// <summary>
    /// Midnight of the day after the last claim; a claim at 10:30 on one day opens the next claim
    /// at 00:00 the following day.
    /// </summary>
    public static DateTime GetDailySignAvalibleStartDateTime()
    {
        DateTime now = AppFacade.Instance.GetDataManager().PlayerData.LastDailySignClaimDate;
        now = now.AddDays(1);
        return new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
    }
    /// <summary>
    /// Shifts the value by the gap between the local UTC offset and a fixed -8 hour offset.
    /// </summary>
    public static DateTime ConvertToStandTime(DateTime dateTime)
    {
        TimeSpan timeSpan = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
        TimeSpan gmtTT = new TimeSpan(-8, 0, 0);
        TimeSpan delta1 = timeSpan - gmtTT;
        return dateTime - delta1;
    }

    /// <summary>
    /// Returns the current round and may move to the next one. When every day of the cached round
    /// is claimed, it takes config round 1, resets the player's claim count to 0 and saves the new
    /// round.
    /// </summary>
    public static UserConfigDailyGiftRound GetCurDailyGiftRoundData()
    {
        int claimCount = AppFacade.Instance.GetDataManager().PlayerData.DailySignClaimCount;
        if (curUserConfigDailyGiftRound == null) //初始化
        {
            // -1 means nothing is stored yet: config round 0 is taken and its JSON saved, so later
            // sessions read the stored copy instead of the config.
            curRoundIndex = CPlayerPrefs.GetInt("PlayerDailySignRoundConfig", -1);
            if (curRoundIndex < 0)
            {
                curRoundIndex = 0;
                curUserConfigDailyGiftRound = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.RewardConfig.DailySign.DailyGifts[0];

                CPlayerPrefs.SetInt("PlayerDailySignRoundConfig", curRoundIndex);
                CPlayerPrefs.SetString("PlayerDailySignRoundData", JsonConvert.SerializeObject(curUserConfigDailyGiftRound));
                return curUserConfigDailyGiftRound;
            }
            else //有缓存了，用下载的数据
            {
                var data = CPlayerPrefs.GetString("PlayerDailySignRoundData");
                curUserConfigDailyGiftRound = JsonConvert.DeserializeObject<UserConfigDailyGiftRound>(data);
            }
        }


        // For example a seven-day round with seven claims switches rounds here; a count of six
        // keeps the current round.
        if (claimCount == curUserConfigDailyGiftRound.Items.Length)
        {
            var gifts = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.RewardConfig.DailySign.DailyGifts;
            curRoundIndex = 1;
            curUserConfigDailyGiftRound = gifts[curRoundIndex];

            AppFacade.Instance.GetDataManager().PlayerData.DailySignClaimCount = 0;
            CPlayerPrefs.SetInt("PlayerDailySignRoundConfig", curRoundIndex);
            CPlayerPrefs.SetString("PlayerDailySignRoundData", JsonConvert.SerializeObject(curUserConfigDailyGiftRound));
        }
        return curUserConfigDailyGiftRound;
    }

    /// <summary>
    /// Its button is disabled first so a second tap cannot claim twice while this runs.
    /// </summary>
    public void OnClaimClicked(DailySignItem item)
    {
        item.SetClaimEnable(false);
        DateTime now = DateTime.Now;
        // Claims only after the opening time. Otherwise a time message is shown and the item goes
        // back to waiting, which guards against a clock set back after a claim.
        if (now > GetDailySignAvalibleStartDateTime())
        {
            try
            {
                item.OnClaim();

                // Stores the time of this claim, which moves the next opening to the following
                // midnight, and counts one more claimed day.
                AppFacade.Instance.GetDataManager().PlayerData.LastDailySignClaimDate = now;
                AppFacade.Instance.GetDataManager().PlayerData.DailySignClaimCount += 1;
                // Resets the opening counter so the next opening with a claim available raises the
                // must-claim event again.
                CPlayerPrefs.SetInt("PlayerDailySignPanelShowTimes", 0);

                EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.DailySignStateChanged);
                AppFacade.Instance.GetDataSyncManager().OnCompleteLevel();
            }
            catch (Exception ex)
            {
                TalvoZa.Log.Exception(ex);
            }
        }
        else
        {
            try
            {
                Toast.instance.ShowMessage("There was a problem with the system time,\n please correct it and try again.", 3f, ToastPositionEnum.middle);
                item.SetState(SignItemState.wait_claim);
                EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.DailySignStateChanged);
            }
            catch (Exception ex)
            {
                TalvoZa.Log.Exception(ex);
            }
        }
        // Raised whether or not the claim succeeded.
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.DailySignClaimClicked);
    }

    public void OnHelpClicked()
    {
        DialogController.instance.ShowDialog(DialogType.DailySignHelp);
    }

    //更新倒计时状态
    IEnumerator UpdateClaimCountdown(DailySignItem item, TimeSpan ClaimTimeSpan)
    {
        // Polls once a second, passing the remaining time to the item, then marks it claimable
        // once the time has run out.
        while (ClaimTimeSpan.TotalSeconds > 0)
        {
            yield return new WaitForSeconds(1.0f);
            ClaimTimeSpan = GetClaimTimeSpan();
            item.UpdateCountdown(ClaimTimeSpan);
        }
        item.SetState(SignItemState.to_claim);
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.DailySignStateChanged);
    }

    /// <summary>
    /// Looks the wait dialog up once and keeps it until endWait.
    /// </summary>
    void startWait()
    {
        if (wait == null)
        {
            wait = DialogController.instance.GetDialog(DialogType.WaitDialog) as WaitDialog;
        }
        if (wait != null)
        {
            wait.StartWait();
        }
    }

    /// <summary>
    /// Clears the stored dialog so the next startWait looks it up again.
    /// </summary>
    void endWait()
    {
        if (wait != null)
        {
            wait.EndWait();
            wait = null;
        }
    }
}
