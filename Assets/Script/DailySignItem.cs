/*
 * One day cell of the daily sign-in grid, tied to a DailySignController. Init sets the day number
 * and builds gift icons from a UserConfigDailyGiftItem. SetState switches between the claimed,
 * claimable, waiting and empty looks and routes the claim button to the controller. OnClaim grants
 * the day's rewards, reports them and opens a gift dialog. The cell also listens for
 * DailySignParticleSystemVisible, so dialogs opened over the grid can hide its particles and star.
 */
using System.Collections.Generic;
using EventUtil;
using UnityEngine;
using UnityEngine.UI;
using System;

public class DailySignItem : MonoBehaviour
{
    public GameObject GiftHint3Lock;
    public GameObject IconNumPrefab;
    public GameObject IconSalePrefab;
    public Sprite GiftCoins;
    public Sprite GiftWheel;
    public Sprite GiftHint1;
    public Sprite GiftHint2;
    public Sprite GiftHint3;
    public Image Claimed;
    public Text Countdown;
    public Button Claim;
    public Button WholeItem;
    public Image background;
    public Image dayBackground;
    public Text DayTitle;
    public Text DayNumber;
    public GameObject GiftContainer;

    public GameObject SpecialDayBG;

    public GameObject TodayTag;
    public Transform TodayTagContainer;
    public GameObject TodayStar;

    /// <summary>
    /// Controller that supplies the claim handler and the gift dialog prefabs used by OnClaim.
    /// </summary>
    private DailySignController Parent;
    private UserConfigDailyGiftItem ConfigDataItem;
    private int dayIndex;

    /// <summary>
    /// Particles under the Hint3 lock icon. This is null when the day has no Hint3Unlock, and it is
    /// set back to null once the day is claimed.
    /// </summary>
    private ParticleSystem Hint3UnlockParticleSystem;

    void Start()
    {
        // Subscribed in Start and removed in OnDestroy, so a destroyed cell stops receiving the
        // event. ActivityCoinDesDialog sends false when it opens and true when it closes.
        EventDispatcher.AddEventListener<bool>(GlobalEvents.DailySignParticleSystemVisible, OnParticleSystemChange);
    }

    void OnDestroy()
    {
        EventDispatcher.RemoveEventListener<bool>(GlobalEvents.DailySignParticleSystemVisible, OnParticleSystemChange);
    }

    void OnParticleSystemChange(bool bShow)
    {
        if (Hint3UnlockParticleSystem != null)
        {
            Hint3UnlockParticleSystem.gameObject.SetActive(bShow);
        }

        // The star follows the event only on the cell showing the today tag.
        if (TodayTag.activeSelf)
        {
            TodayStar.SetActive(bShow);
        }
    }

    /// <summary>
    /// Must run before SetState or OnClaim, since both read ConfigDataItem and OnClaim also uses
    /// Parent.
    /// </summary>
    public void Init(DailySignController parent, int itemIndex, UserConfigDailyGiftItem configItem, int allDays)
    {
        Parent = parent;
        dayIndex = itemIndex;
        // The displayed number is one-based, so index 0 shows 1.
        DayNumber.text = string.Empty + (itemIndex + 1);

        InitItemWithConfig(configItem);
        SpecialDayBG.SetActive(false);
        // Indices 6, 13, 20 and the last one get the special background, which means days 7, 14,
        // 21 and the final day; with allDays 30 the last is index 29.
        if(itemIndex == 6 || itemIndex == 13 || itemIndex == 20 || itemIndex == (allDays -1)){
            SpecialDayBG.SetActive(true);
        }
    }

    public void InitItemWithConfig(UserConfigDailyGiftItem configItem)
    {
        // Icons are collected first and parented at the end, in a fixed order: Hint3 lock, coins,
        // wheel, hint counts 1 to 3, then sale durations 1 to 3.
        List<GameObject> goItemList = new List<GameObject>();

        ConfigDataItem = configItem;
        if (ConfigDataItem.Hint3Unlock)
        {
            GameObject goLockItem = UnityEngine.Object.Instantiate(GiftHint3Lock);
            Hint3UnlockParticleSystem = goLockItem.GetComponentInChildren<ParticleSystem>();
            goItemList.Add(goLockItem);
            // On a Hint3Unlock day the whole cell opens the multi-hint guide, and this listener is
            // removed when the cell is set to claimed.
            WholeItem.onClick.AddListener(() =>
            {
                DialogController.instance.ShowDialog(DialogType.MultiHintGuideDialog);
            });
        }
        // Each gift type gets an icon only when its config value is above zero.
        if (configItem.Coins > 0)
        {
            GameObject goCoinItem = UnityEngine.Object.Instantiate(IconNumPrefab);
            goCoinItem.GetComponent<DailySignChildGift>().SetIcon(GiftCoins);
            goCoinItem.GetComponent<DailySignChildGift>().SetCount(configItem.Coins);
            goItemList.Add(goCoinItem);
        }
        if (configItem.WheelTimes > 0)
        {
            GameObject goWheelItem = UnityEngine.Object.Instantiate(IconNumPrefab);
            goWheelItem.GetComponent<DailySignChildGift>().SetIcon(GiftWheel);
            goWheelItem.GetComponent<DailySignChildGift>().SetCount(configItem.WheelTimes);
            goItemList.Add(goWheelItem);
        }
        if (configItem.Hint1Count > 0)
        {
            GameObject goHint1Item = UnityEngine.Object.Instantiate(IconNumPrefab);
            goHint1Item.GetComponent<DailySignChildGift>().SetIcon(GiftHint1);
            goHint1Item.GetComponent<DailySignChildGift>().SetCount(configItem.Hint1Count);
            goItemList.Add(goHint1Item);
        }
        if (configItem.Hint2Count > 0)
        {
            GameObject goHint2Item = UnityEngine.Object.Instantiate(IconNumPrefab);
            goHint2Item.GetComponent<DailySignChildGift>().SetIcon(GiftHint2);
            goHint2Item.GetComponent<DailySignChildGift>().SetCount(configItem.Hint2Count);
            goItemList.Add(goHint2Item);
        }
        if (configItem.Hint3Count > 0)
        {
            GameObject goHint3Item = UnityEngine.Object.Instantiate(IconNumPrefab);
            goHint3Item.GetComponent<DailySignChildGift>().SetIcon(GiftHint3);
            goHint3Item.GetComponent<DailySignChildGift>().SetCount(configItem.Hint3Count);
            goItemList.Add(goHint3Item);
        }
        // Sale durations use the sale prefab but the same hint sprites as the counts.
        if (configItem.Hint1SaleDuration > 0)
        {
            GameObject goHint1SaleItem = UnityEngine.Object.Instantiate(IconSalePrefab);
            goHint1SaleItem.GetComponent<DailySignChildGift>().SetIcon(GiftHint1);
            goHint1SaleItem.GetComponent<DailySignChildGift>().SetCount(configItem.Hint1SaleDuration);
            goItemList.Add(goHint1SaleItem);
        }
        if (configItem.Hint2SaleDuration > 0)
        {
            GameObject goHint2SaleItem = UnityEngine.Object.Instantiate(IconSalePrefab);
            goHint2SaleItem.GetComponent<DailySignChildGift>().SetIcon(GiftHint2);
            goHint2SaleItem.GetComponent<DailySignChildGift>().SetCount(configItem.Hint2SaleDuration);
            goItemList.Add(goHint2SaleItem);
        }
        if (configItem.Hint3SaleDuration > 0)
        {
            GameObject goHint3SaleItem = UnityEngine.Object.Instantiate(IconSalePrefab);
            goHint3SaleItem.GetComponent<DailySignChildGift>().SetIcon(GiftHint3);
            goHint3SaleItem.GetComponent<DailySignChildGift>().SetCount(configItem.Hint3SaleDuration);
            goItemList.Add(goHint3SaleItem);
        }

        foreach (var item in goItemList)
        {
            // Passing false keeps each icon's local layout from the prefab instead of its world
            // position.
            item.GetComponent<Transform>().SetParent(GiftContainer.GetComponent<Transform>(), false);
        }
    }

    public void SetState(SignItemState itemState)
    {
        // Without a claim button the cell ignores state changes entirely, including the colors.
        if (Claim == null)
        {
            return;
        }
        // Cleared on every call so that repeated SetState calls do not stack claim handlers.
        Claim.onClick.RemoveAllListeners();

        if (TodayTag != null){
            // The today tag and one color pair mark the claimable day, and every other state uses
            // a second pair.
            if (itemState == SignItemState.to_claim){
                TodayTag.SetActive(true);
                background.color = new Color32(0xff, 0xf1, 0xae, 0xff);
                dayBackground.color = new Color32(0xfa, 0xd3, 0x7e, 0xff);
            }else{
                TodayTag.SetActive(false);
                background.color = new Color32(0xf3, 0xfa, 0xf7, 0xff);
                dayBackground.color = new Color32(0xc9, 0xef, 0xe2, 0xff);
            }
        }


        switch (itemState)
        {
            case SignItemState.claimed:
                Claimed.gameObject.SetActive(true);
                Claim.gameObject.SetActive(false);
                Countdown.gameObject.SetActive(false);

                // Claiming stops and destroys the lock particles and removes the guide listener,
                // so a claimed Hint3 day no longer opens the guide.
                if (ConfigDataItem.Hint3Unlock)
                {
                    if (Hint3UnlockParticleSystem != null)
                    {
                        Hint3UnlockParticleSystem.Stop();
                        Destroy(Hint3UnlockParticleSystem.gameObject);
                        Hint3UnlockParticleSystem = null;
                    }
                    WholeItem.onClick.RemoveAllListeners();
                }

                break;
            case SignItemState.to_claim:
                Claimed.gameObject.SetActive(false);
                Claim.gameObject.SetActive(true);
                Countdown.gameObject.SetActive(false);
                // Passes this cell to the controller's OnClaimClicked.
                Claim.onClick.AddListener(() => {
                    Parent.OnClaimClicked(this);
                });
                break;
            case SignItemState.wait_claim:
                Claimed.gameObject.SetActive(false);
                Claim.gameObject.SetActive(false);
                Countdown.gameObject.SetActive(true);
                break;
            case SignItemState.none:
            default:
                Claimed.gameObject.SetActive(false);
                Claim.gameObject.SetActive(false);
                Countdown.gameObject.SetActive(false);
                break;
        }
    }

    public void SetClaimEnable(bool bEnable)
    {
        if (Claim != null)
        {
            // Disables clicks without hiding the button.
            Claim.enabled = bEnable;
        }
    }

    public void UpdateCountdown(TimeSpan timeSpan)
    {
        if (Countdown != null)
        {
            // Only Hours, Minutes and Seconds are shown, so whole days are dropped: a span of 1
            // day 2:03:04 prints 02:03:04.
            Countdown.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        }
    }

    public void OnClaim()
    {
        // The state goes to claimed first, which destroys the lock particles before the gift
        // dialog appears.
        SetState(SignItemState.claimed);

        Dictionary<string, string> giftBundle = new Dictionary<string, string>();
        if (ConfigDataItem.Hint3Unlock)
        {
            // Hint3Unlock days use the controller's unlock dialog prefab instead of the normal
            // gift dialog.
            GameObject goHint = UnityEngine.Object.Instantiate(Parent.Hint3UnlockDialog);
            DailyGiftDialog hint3GiftDialog = goHint.GetComponent<DailyGiftDialog>();
            hint3GiftDialog.ShowGift(Parent, ConfigDataItem);
            giftBundle.Add("Hint3Unlock", "true");
            AppFacade.Instance.GetDataManager().SkillData.UnlockMultiHint();
            // Unlocking also adds three multi hints, on top of any Hint3Count added below.
            AppFacade.Instance.GetDataManager().SkillData.AddMultiHintCount(3);
        }
        else
        {
            GameObject goGift = UnityEngine.Object.Instantiate(Parent.GiftDialog);
            DailyGiftDialog giftDialog = goGift.GetComponent<DailyGiftDialog>();
            giftDialog.ShowGift(Parent, ConfigDataItem);
        }

        if (ConfigDataItem.Coins > 0)
        {
            AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(ConfigDataItem.Coins);
            giftBundle.Add("gold", string.Empty + ConfigDataItem.Coins);
        }

        // Wheel spins are only reported here, and this method credits no count for them.
        if (ConfigDataItem.WheelTimes > 0)
        {
            giftBundle.Add("turntable", string.Empty + ConfigDataItem.WheelTimes);
        }

        if (ConfigDataItem.Hint1Count > 0)
        {
            giftBundle.Add("hint1", string.Empty + ConfigDataItem.Hint1Count);
            AppFacade.Instance.GetDataManager().SkillData.AddNormalHintCount(ConfigDataItem.Hint1Count);
        }

        if (ConfigDataItem.Hint2Count > 0)
        {
            giftBundle.Add("hint2", string.Empty + ConfigDataItem.Hint2Count);
            AppFacade.Instance.GetDataManager().SkillData.AddSpecificHintCount(ConfigDataItem.Hint2Count);
        }

        if (ConfigDataItem.Hint3Count > 0)
        {
            giftBundle.Add("hint3", string.Empty + ConfigDataItem.Hint3Count);
            AppFacade.Instance.GetDataManager().SkillData.AddMultiHintCount(ConfigDataItem.Hint3Count);
        }

        if (ConfigDataItem.Hint1SaleDuration > 0)
        {
            giftBundle.Add("hint1sale", string.Empty + ConfigDataItem.Hint1SaleDuration);
            // Sale durations pass 0 as the first argument, as the wheel dialog does.
            AppFacade.Instance.GetDataManager().SkillData.AddHintHalfTime(0, ConfigDataItem.Hint1SaleDuration);
        }

        if (ConfigDataItem.Hint2SaleDuration > 0)
        {
            giftBundle.Add("hint2sale", string.Empty + ConfigDataItem.Hint2SaleDuration);
            AppFacade.Instance.GetDataManager().SkillData.AddSpecificHintHalfTime(0, ConfigDataItem.Hint2SaleDuration);
        }

        if (ConfigDataItem.Hint3SaleDuration > 0)
        {
            giftBundle.Add("hint3sale", string.Empty + ConfigDataItem.Hint3SaleDuration);
            AppFacade.Instance.GetDataManager().SkillData.AddMultiHintHalfTime(0, ConfigDataItem.Hint3SaleDuration);
        }

        // Reports one bundle holding only the gift types this day grants, keyed by the names
        // above.
        ReportDataManager.DailySignClaim(giftBundle);

        Sound.instance.Play(Sound.Others.SignClaim);
    }
}
