/*
 * Decides when and which special-offer dialog to show, and runs the limited-sale countdown and the
 * subscription free-hint timer. Scene loads drive it: the first "Login" load checks the offer
 * state and starts the hint timer, and each "PlayScene" load tries to show an offer.
 * ShowPromoteDialog first filters with IsPopupPromote, then GetNextPromoteItemType walks a
 * comma-separated order starting at ShopData.PromotePopupProgress. AddPopupProgress moves that
 * progress on when an offer has been shown enough times, when a limited sale expires, or when
 * enough days pass without payment. Shared state lives in ShopData: popup counters, progress,
 * LimitSaleIsActive and LimitSaleActiveTime.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using System.Collections.Generic;
using TalvoZa;
using Exception = System.Exception;

public class PromoteController : MonoBehaviour 
{
    /// <summary>
    /// Only the first instance to wake is stored; later instances leave it unchanged.
    /// </summary>
    public static PromoteController Instance;

    /// <summary>
    /// Called once per second by the limited-sale countdown with the seconds still left.
    /// </summary>
    public Action < int > onClockProgress;

    /// <summary>
    /// Last remaining-seconds value the countdown published.
    /// </summary>
    public int limitSaleRemainingTime;

    /// <summary>
    /// Keeps the Login-scene setup to one run for this component's lifetime.
    /// </summary>
    private bool isShow = false;



    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
    void OnEnable()
    {
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.PlayTagChange, OnPlayerTagChanged);
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.SubscriptionBeginTimer, OnSubscriptionTimerBegin);
    }

    void OnDisable()
    {
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.PlayTagChange, OnPlayerTagChanged);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.SubscriptionBeginTimer, OnSubscriptionTimerBegin);
    }

    /// <summary>
    /// Its parameters match SceneManager.sceneLoaded, so it must be registered for scene loads
    /// before it does anything.
    /// </summary>
    public void OnLevelFinishedLoading(Scene scene, LoadSceneMode loadSceneMode)
    {
        if (!isShow && scene.name.Equals("Login"))
        {
            isShow = true;
            OnPurchaseInitSuccessful();
            BeginSubscriptionTimer();
        }
        if (scene.name.Equals("PlayScene"))
        {
            ShowPromoteDialog();
            int curLevel = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel;
            // IsActive is set before the dialog opens, so later PlayScene loads skip this
            // piggy-bank prompt.
            if (!AppFacade.Instance.GetDataManager().PiggyBankData.IsActive && curLevel >= 13 && AppFacade.Instance.GetDataManager().PiggyBankData.Level==0)
            {
                AppFacade.Instance.GetDataManager().PiggyBankData.IsActive = true;
                DialogController.instance.ShowDialog(DialogType.ShopPiggyBankDialog);

            }
        }
    }


    private void OnPlayerTagChanged()
    {
        StartCoroutine(PlayerTagChanged());
    }

    private void OnSubscriptionTimerBegin()
    {
        // 21600 seconds is the same six-hour wait that BeginSubscriptionTimer uses.
        TimersManager.SetTimer(this, 21600, delegate
        {
            AppFacade.Instance.GetDataManager().SkillData.AddMultiHintCount(1);
            AppFacade.Instance.GetDataManager().SkillData.SubscriptionMultiHintCount = 1;
        });
    }

    /// <summary>
    /// Resets promotion state one fixed update later. The 1970 activation time makes the elapsed
    /// time huge, so LimitSaleIsTimeOut then reports a timeout. Setting PreviousPayMoneyTime to now
    /// restarts the no-payment day count.
    /// </summary>
    private IEnumerator PlayerTagChanged()
    {
        yield return new WaitForFixedUpdate();
        AppFacade.Instance.GetDataManager().ShopData.PromotePopupTimes = 0;
        AppFacade.Instance.GetDataManager().ShopData.PromotePopupProgress = 0;
        AppFacade.Instance.GetDataManager().ShopData.LimitSaleIsActive = false;
        AppFacade.Instance.GetDataManager().ShopData.LimitSaleActiveTime = new DateTime(1970, 1, 1);
        AppFacade.Instance.GetDataManager().BusinessData.PreviousPayMoneyTime = System.DateTime.Now;
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.LimitSaleTagChange);
    }
    private void OnPurchaseInitSuccessful()
    {
        if(AppFacade.Instance.GetDataManager().BusinessData.ConfigData == null)
        {
            return;
        }
        if (AppFacade.Instance.GetDataManager().BusinessData.ConfigData.GetCurrentUserConfig() == null)
        {
            return;
        }
        var iapStore = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.IapStore;
        // Days is truncated, so 2 days 23 hours counts as 2.
        int lastestPayMoneyTimeGap = (DateTime.Now - AppFacade.Instance.GetDataManager().BusinessData.PreviousPayMoneyTime).Days;
        if (iapStore != null && iapStore.SpecialOfferChangeAfterDays != null)
        {
            // An active sale only resumes its clock. Otherwise, reaching
            // SpecialOfferChangeAfterDays days without payment advances the order once and
            // restarts that count.
            if (AppFacade.Instance.GetDataManager().ShopData.LimitSaleIsActive)
            {
                StartUpdateLimitSaleClock();
            }
            else if (lastestPayMoneyTimeGap >= Convert.ToInt32(iapStore.SpecialOfferChangeAfterDays))
            {
                AddPopupProgress();
                AppFacade.Instance.GetDataManager().BusinessData.PreviousPayMoneyTime = System.DateTime.Now;
            }
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ShowPromoteDialog);
        }
    }
    /// <summary>
    /// Returns true when a dialog branch ran, and also from the LimitSale case even when no dialog
    /// was shown. Normal and NoAds items, unknown types and any exception (for example, a
    /// non-numeric iapType) return false.
    /// </summary>
    public bool ShowPromoteDialog()
    {
        try
        {
            if (AppFacade.Instance.GetDataManager().BusinessData.ConfigData == null)
            {
                return false;
            }
            if (AppFacade.Instance.GetDataManager().BusinessData.ConfigData.GetCurrentUserConfig() == null)
            {
                return false;
            }

            var iapStore = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.IapStore;

            if (iapStore == null)
            {
                return false;
            }

            if (!IsPopupPromote(iapStore))
            {
                return false;
            }
            IapItem iapItem = GetNextPromoteItemType(iapStore);

            if (iapItem == null)
            {
                return false;
            }


            var iapItemType = (IapType)int.Parse(iapItem.iapType);
            switch (iapItemType)
            {
                case IapType.e_Normal:

                    break;
                case IapType.e_NoAds:

                    break;
                case IapType.e_Promotion:
                    ShowPromoteDialog(DialogType.PromotionNormal, iapItem);
                    return true;

                case IapType.e_Promotion_NoAds:
                    ShowPromoteDialog(DialogType.PromotionNoAds, iapItem);
                    return true;
                case IapType.e_Promotion_HalfHint:
                    ShowPromoteDialog(DialogType.PromotionHalfHint, iapItem);
                    return true;

                case IapType.e_Promotion_FreeHint:
                    ShowPromoteDialog(DialogType.PromotionFreeHint, iapItem);
                    return true;

                case IapType.e_Subscription:
                    AppFacade.Instance.GetDataManager().ShopData.SubDialogOpenStyle = PurchaseData.SubscriptionDialogOpenStype.e_promotion;
                    ShowPromoteDialog(DialogType.SubscriptionDialog, iapItem);
                    return true;

                case IapType.e_LimitSale:
                    // With exist time 24 and gap 48: an active sale 30 hours old has expired (30 >
                    // 24) and advances the order; an inactive sale needs more than 72 hours since
                    // activation (80 - 24 = 56 > 48) before it is shown again.
                    var timeSpan = DateTime.Now - AppFacade.Instance.GetDataManager().ShopData.LimitSaleActiveTime;
                    if (AppFacade.Instance.GetDataManager().ShopData.LimitSaleIsActive)
                    {
                        if (timeSpan.TotalHours > Convert.ToInt32(iapStore.LimitedOfferExistTime))
                        {
                            AppFacade.Instance.GetDataManager().ShopData.LimitSaleIsActive = false;
                            AddPopupProgress();
                        }
                        else
                        {
                            ShowLimitSaleDialog(iapItem);
                        }
                    }
                    else
                    {
                        if (timeSpan.TotalHours - Convert.ToInt32(iapStore.LimitedOfferExistTime) > Convert.ToInt32(iapStore.LimitedOfferGapTime))
                        {
                            ShowLimitSaleDialog(iapItem);
                        }
                    }
                    return true;

                default:
                    break;
            }
        }
        catch (Exception e)
        {
            Log.Exception(e);
        }
        return false;

    }

    /// <summary>
    /// The dialog needs at least one whole day since PurchaseHintHalfTime and at least one recorded
    /// one-hour or half-hour purchase.
    /// </summary>
    public void ShowClaimFreeHintDialog()
    {
        if (AppFacade.Instance.GetDataManager().BusinessData.ConfigData == null)
        {
            return;
        }
        if (AppFacade.Instance.GetDataManager().BusinessData.ConfigData.GetCurrentUserConfig() == null)
        {
            return;
        }
        UserConfigData configData = AppFacade.Instance.GetDataManager().BusinessData.ConfigData;
        if (configData == null)
        {
            return;
        }

        if (configData.IapStore == null)
        {
            return;
        }

        int freeHintGap = (int)System.DateTime.Now.Subtract(AppFacade.Instance.GetDataManager().SkillData.PurchaseHintHalfTime).TotalDays;
        if (freeHintGap >= 1)
        {
            if (AppFacade.Instance.GetDataManager().ShopData.PurchaseOneHourTimes > 0 || AppFacade.Instance.GetDataManager().ShopData.PurchaseHalfHourTimes > 0)
            {
                DialogController.instance.ShowDialog(DialogType.SpecialOfferGift);
            }
        }
    }
    /// <summary>
    /// Stacks the offer dialog, passing productCoins parsed as an int. Once PromotePopupTimes
    /// reaches SpecialOfferChangePopupTimes, AddPopupProgress zeroes it and moves to the next order
    /// entry. With a value of 3, the third showing triggers the move.
    /// </summary>
    private void ShowPromoteDialog(DialogType dialogType, IapItem item)
    {
        var iapStore = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.IapStore;
        DialogController.instance.ShowDialog(dialogType, DialogShow.STACK, new DialogData(int.Parse(item.productCoins), item));
        AppFacade.Instance.GetDataManager().ShopData.PromotePopupTimes++;
        AppFacade.Instance.GetDataManager().ShopData.PromotePopupTimesPerDay++;
        if (AppFacade.Instance.GetDataManager().ShopData.PromotePopupTimes >= Convert.ToInt32(iapStore.SpecialOfferChangePopupTimes))
        {
            AddPopupProgress();
        }
        ReportDataManager.Specialofferpopup(iapStore.iapCampaign, AppFacade.Instance.GetDataManager().ShopData.GroupId, item);
    }


    /// <summary>
    /// Replaces the current dialog instead of stacking it. Only the first showing while the sale is
    /// inactive records the start time, starts the countdown and fires LimitSaleStart. Later
    /// showings only count popups.
    /// </summary>
    private void ShowLimitSaleDialog(IapItem item)
    {
        var iapStore = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.IapStore;
        DialogController.instance.ShowDialog(DialogType.LimitSale, DialogShow.REPLACE_CURRENT);
        AppFacade.Instance.GetDataManager().ShopData.PromotePopupTimes++;
        AppFacade.Instance.GetDataManager().ShopData.PromotePopupTimesPerDay++;
        if (!AppFacade.Instance.GetDataManager().ShopData.LimitSaleIsActive)
        {
            AppFacade.Instance.GetDataManager().ShopData.LimitSaleIsActive = true;
            AppFacade.Instance.GetDataManager().ShopData.LimitSaleActiveTime = System.DateTime.Now;
            StartUpdateLimitSaleClock();
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.LimitSaleStart);
        }
        ReportDataManager.Specialofferpopup(iapStore.iapCampaign, AppFacade.Instance.GetDataManager().ShopData.GroupId, item);
    }

    /// <summary>
    /// Zeroing PromotePopupTimes restarts the per-offer count for the next entry; the toast appears
    /// only when the test URL is in use.
    /// </summary>
    public void AddPopupProgress()
    {
        AppFacade.Instance.GetDataManager().ShopData.PromotePopupTimes = 0;
        AppFacade.Instance.GetDataManager().ShopData.PromotePopupProgress += 1;
        if (ConsoleManager._instacne.UseTestURL)
        {
            Toast.instance.ShowMessage("弹版进度+1.", 1.5f, ToastPositionEnum.low, 35);
        }
    }

    /// <summary>
    /// Checks run in order, and the first match decides. Below the begin level or at the daily cap
    /// means no. Otherwise any one trigger means yes: exactly the begin level, the daily level
    /// count, a nonzero multiple of the complete-level count (with 5, ten levels today qualifies),
    /// the wrong-word count, or a login-day multiple.
    /// </summary>
    private bool IsPopupPromote(IapStore iapStore)
    {
        
        if (AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel < Convert.ToInt32(iapStore.SpecialOfferPopupBeginLevel))
        {
            return false;
        }
        if (AppFacade.Instance.GetDataManager().ShopData.PromotePopupTimesPerDay >= Convert.ToInt32(iapStore.SpecialOfferPopupMaxTime))
        {
            return false;
        }
        if (AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel == Convert.ToInt32(iapStore.SpecialOfferPopupBeginLevel))
        {
            return true;
        }

        if (AppFacade.Instance.GetDataManager().PlayerData.CompleteLevelPerDay == Convert.ToInt32(iapStore.SpecialOfferPopupDailyLevel))
        {
            return true;
        }
        if (AppFacade.Instance.GetDataManager().PlayerData.CompleteLevelPerDay != 0
            && (AppFacade.Instance.GetDataManager().PlayerData.CompleteLevelPerDay % Convert.ToInt32(iapStore.SpecialOfferPopupCompleteLevel)) == 0)
        {
            return true;
        }
        if (AppFacade.Instance.GetDataManager().PlayerData.WordWrongTimes == Convert.ToInt32(iapStore.SpecialOfferPopupWrongTime))
        {
            return true;
        }
        // The IsPopupSpecialOffer flag lets the login-day trigger fire only while it is false, and
        // this branch sets it.
        if (!AppFacade.Instance.GetDataManager().PlayerData.IsPopupSpecialOffer
            && AppFacade.Instance.GetDataManager().PlayerData.LoginDays != 0
            && AppFacade.Instance.GetDataManager().PlayerData.LoginDays % Convert.ToInt32(iapStore.SpecialOfferPopupGapDay) == 0)
        {
            AppFacade.Instance.GetDataManager().PlayerData.IsPopupSpecialOffer = true;
            return true;
        }
        return false;
    }
    //返回即将弹出来的类型
    public IapItem GetNextPromoteItemType(IapStore iapStore)
    {
        TalvoZa.Log.Info("[GetNextPromoteItemType:begin]", null);
        bool IsSubscription = AppFacade.Instance.GetDataManager().PlayerData.IsSubscription;
        string storeId = AppFacade.Instance.GetDataManager().ShopData.StoreId;
        string iapPopupOrder = iapStore.iapPopupOrder;
        int start = AppFacade.Instance.GetDataManager().ShopData.PromotePopupProgress;
        List<int> pattern = XUtils.BuildListFromString<int>(iapPopupOrder, ',');
        // Visits every entry once, wrapping around; with 3 entries and progress 4, it tries
        // positions 1, 2 and then 0.
        for (int i = start; i < pattern.Count + start; i++)
        {
            var index = i % pattern.Count;
            var id = pattern[index];

            // An entry of -1 marks the limited-sale slot. It is skipped while no sale is active
            // and the gap has not passed. Otherwise it returns at once without touching progress:
            // first an item matching a buyer's highest-priced purchase, else the store's default
            // limited offer.
            if (id == -1)
            {
                if (!AppFacade.Instance.GetDataManager().ShopData.LimitSaleIsActive)
                {
                    if (!LimitSaleIsTimeOut())
                    {
                        continue;
                    }
                }
                if (AppFacade.Instance.GetDataManager().PlayerData.IsBuy)
                {
                    IapItem item = AppFacade.Instance.GetDataManager().GetMaxPriceIapItem();
                    if (item == null)
                    {
                        return null;
                    }
                    IapItem itemTemp = iapStore.GetIapItemContainsPurchasedItem(storeId, item.productId);

                    if (itemTemp != null)
                    {
                        TalvoZa.Log.Info("[GetNextPromoteItemType:end]", null);
                        return itemTemp;
                    }
                }
                IapItem limitedOfferIapItem = iapStore.GetDefaultLimitedOfferIapItem(storeId);
                return limitedOfferIapItem;

            }

            IapItem iapItem = null;
            // Players with IsRemoveAd use GetPromoteItemsById; everyone else uses
            // GetPromoteNoAttatchItemsById.
            if (AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd)
            {
                iapItem = iapStore.GetPromoteItemsById(storeId, id.ToString(), IsSubscription);
            }
            else
            {
                iapItem = iapStore.GetPromoteNoAttatchItemsById(storeId, id.ToString(),IsSubscription);
            }

            if (iapItem != null)
            {
                TalvoZa.Log.Info("[GetNextPromoteItemType:end],iapItem:"+ iapItem.ToString(), null);
                // Adding index - start leaves PromotePopupProgress equal to the found position.
                // For example, 3 entries, progress 4 and a match at i = 5 give index 2, which adds
                // -2. The toast appears only on a forward move.
                int addPopupProcess = index - start;
                AppFacade.Instance.GetDataManager().ShopData.PromotePopupProgress += addPopupProcess;
                if (addPopupProcess > 0 && ConsoleManager._instacne.UseTestURL)
                {
                    Toast.instance.ShowMessage("弹版进度+" + addPopupProcess, 1.5f, ToastPositionEnum.low, 35);
                }

                return iapItem;
            }
        }
        TalvoZa.Log.Info("[GetNextPromoteItemType:end]", null);

        return null;
    }

    private void StartUpdateLimitSaleClock()
    {
        // StopAllCoroutines also stops a pending PlayerTagChanged coroutine on this component, not
        // only an earlier clock.
        StopAllCoroutines();
        StartCoroutine(UpdateLimitSaleClock());
    }
    /// <summary>
    /// Remaining time is computed once and then counted down by one each second, without re-reading
    /// the clock. With a 24-hour sale activated 23 hours ago, it starts at 3600. A non-positive
    /// start ends the sale at once.
    /// </summary>
    private IEnumerator UpdateLimitSaleClock()
    {
        var iapStore = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.IapStore;
        var timeSpan = DateTime.Now - AppFacade.Instance.GetDataManager().ShopData.LimitSaleActiveTime;
        var limitSaleExistTimeSpan = TimeSpan.FromHours(Convert.ToInt32(iapStore.LimitedOfferExistTime));

        var remainingTime = limitSaleExistTimeSpan - timeSpan;
        int remainingSeconds = (int)(remainingTime.TotalSeconds);

        while (remainingSeconds > 0)
        {
            if (onClockProgress != null)
            {
                onClockProgress(remainingSeconds);
            }
            limitSaleRemainingTime = remainingSeconds;
            yield return new WaitForSeconds(1);
            remainingSeconds--;
        }
        AddPopupProgress();
        AppFacade.Instance.GetDataManager().ShopData.LimitSaleIsActive = false;
        
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.LimitSaleEnd);
    }

    /// <summary>
    /// True when more hours have passed since activation than the exist time plus the gap time;
    /// with 24 and 48, that means more than 72 hours.
    /// </summary>
    private bool LimitSaleIsTimeOut()
    {
        var iapStore = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.IapStore;
        var timeSpan = DateTime.Now - AppFacade.Instance.GetDataManager().ShopData.LimitSaleActiveTime;
        return (timeSpan.TotalHours - Convert.ToInt32(iapStore.LimitedOfferExistTime) > Convert.ToInt32(iapStore.LimitedOfferGapTime));
    }


    //=================================  订阅免费多倍提示 ============================

    public void BeginSubscriptionTimer()
    {
        // Runs only for subscribers with no free hint waiting. More than six whole hours since
        // SubscriptionMultiHintBeginTime grants the hint now. Otherwise a timer covers the rest;
        // for example, 2 hours elapsed sets a 14400-second timer.
        if (AppFacade.Instance.GetDataManager().PlayerData.IsSubscription &&
            AppFacade.Instance.GetDataManager().SkillData.SubscriptionMultiHintCount == 0)
        {
            var gap = DateTime.Now - AppFacade.Instance.GetDataManager().SkillData.SubscriptionMultiHintBeginTime;

            if ((int) gap.TotalSeconds > 6 * 3600)
            {
                AppFacade.Instance.GetDataManager().SkillData.AddMultiHintCount(1);
                AppFacade.Instance.GetDataManager().SkillData.SubscriptionMultiHintCount = 1;
            }
            else
            {
                var remainingTimeSpan = (6 * 3600D - gap.TotalSeconds);
                TimersManager.SetTimer(this, (float) remainingTimeSpan, delegate
                {
                    AppFacade.Instance.GetDataManager().SkillData.AddMultiHintCount(1);
                    AppFacade.Instance.GetDataManager().SkillData.SubscriptionMultiHintCount = 1;
                });
            }
        }
    }

}
