/*
 * Drives the piggy-bank purchase dialog: Init picks the offer list, binds each entry to a shop
 * item, then SetUi draws the balance, the progress bar and a state-specific group of objects. The
 * offer list is cached in PiggyBankData.ShowingIapList, so reopening the dialog reuses the same
 * offers rather than querying the store again. The first offer supplies the claim item and the
 * coin thresholds. A PiggyBankClaim event, registered in Start and removed in OnDestroy, resets
 * the display and disables every purchase button.
 */
using System;
using System.Collections.Generic;
using TalvoZa;
using DG.Tweening;
using EventUtil;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Object = UnityEngine.Object;

public class PiggyBankDialog : ShopBaseDialog
{
    public IapType iapType;
    public List<ShopBaseItem> promotionItemList;
    public ShopBaseItem claimItem;
    public GameObject loadingObj;
    public Text TextCurrency;
    public Text TextAdjustcoins;
    public Text TextLimitcoins;
    public GameObject[] EmptyObjects;
    public GameObject[] LittleObjects;
    public GameObject[] AboveLimitObjects;
    public GameObject[] FullObjects;
    public Image ImageSlider;
    public Image ImageLine;
    public SkeletonGraphic SkeletonGraphic;
    private IapItem _item;
    private List<IapItem> _listItem = new List<IapItem>();
    /// <summary>
    /// Indexed by PiggyBankData.Level to choose the idle animation; levels 2 to 4 share the same
    /// clip.
    /// </summary>
    private readonly string[] _skeletonAnimationArray = { "piggerpank1_idle", "piggerpank2_idle", "piggerpank3_idle", "piggerpank3_idle", "piggerpank3_idle" };

    protected override void Start()
    {
        // Registered before base.Start so a claim raised during base setup still reaches OnClaim;
        // OnDestroy removes it so no callback hits a destroyed dialog.
        EventDispatcher.AddEventListener(GlobalEvents.PiggyBankClaim, OnClaim);
        base.Start();
    }

    protected override void OnDestroy()
    {
        EventDispatcher.RemoveEventListener(GlobalEvents.PiggyBankClaim, OnClaim);
        base.OnDestroy();
    }

    protected override void Init() {
        bool removeAd = AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd;
        string productLine = AppFacade.Instance.GetDataManager().ShopData.StoreId;
        IapStore iapStore = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.IapStore;
        int level = AppFacade.Instance.GetDataManager().PiggyBankData.Level;
        _listItem = AppFacade.Instance.GetDataManager().PiggyBankData.ShowingIapList;
        // A cached, non-empty list wins; otherwise the store is queried for this store id and
        // level, and the result is cached even when it is empty.
        if (_listItem == null || _listItem.Count == 0)
        {
            _listItem = iapStore.GetPiggyBankIapItem(productLine, level);
            AppFacade.Instance.GetDataManager().PiggyBankData.ShowingIapList = _listItem;
        }
        // With no offers, Init returns before SetUi and the animation, so the texts and the state
        // groups keep their prefab values.
        if (_listItem.Count == 0)
        {
            return;
        }
        _item = _listItem[0];
        claimItem.iapItem = _item;
        for (int i = 0; i < _listItem.Count; i++)
        {
            promotionItemList[i].iapItem = _listItem[i];
            int noAds = Convert.ToInt32(_listItem[i].isNoAds);
            // Ad removal is shown when the player already removed ads or the offer's isNoAds
            // converts to 0; Convert.ToBoolean is true for any nonzero value.
            promotionItemList[i].isRemoveAds = (removeAd || !Convert.ToBoolean(noAds));
            promotionItemList[i].dialog = this;
        }

        SetUi();
        //Animation
        if (SkeletonGraphic)
        {
            SkeletonGraphic.AnimationState.SetAnimation(0, _skeletonAnimationArray[level], false);
        }
    }

    /// <summary>
    /// Reads both thresholds from the first offer with int.Parse, so a non-numeric config string
    /// throws here.
    /// </summary>
    private void SetUi()
    {
        int currencyBalance = AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance;
        int piggybanklimitcoins = int.Parse(_item.piggybanklimitcoins);
        int piggybankadjustcoins = int.Parse(_item.piggybankadjustcoins);
        RectTransform lineRectTf = ImageLine.GetComponent<RectTransform>();
        RectTransform slideRectTf = ImageSlider.GetComponent<RectTransform>();
        // The marker sits at adjust/limit of the slider width. For example, adjust 500, limit 2000
        // and width 400 give 0.25 and a marker at x = 100; a balance of 1000 fills the bar to 0.5.
        float percent = (float)piggybankadjustcoins / (float)piggybanklimitcoins;
        float width = slideRectTf.rect.width;

        TextCurrency.text = currencyBalance.ToString();
        TextAdjustcoins.text = _item.piggybankadjustcoins;
        TextLimitcoins.text = _item.piggybanklimitcoins;
        ImageSlider.fillAmount = (float)currencyBalance / piggybanklimitcoins;
        lineRectTf.SetRectTransformLocalX(percent * width);
        Debug.Log("+++ currencyBalance:" + currencyBalance);
        // Publishes the balance through a static field on PiggyBankAccountDialog for that dialog
        // to read.
        PiggyBankAccountDialog.catCoins = currencyBalance;
        Debug.Log("+++ adjustcoins:" + piggybankadjustcoins);
        Debug.Log("+++ limitcoins:" + piggybanklimitcoins);
        // PiggyBankData chooses the state from the two thresholds; each state only activates its
        // own group and never hides the others.
        PiggyBankData.State state = AppFacade.Instance.GetDataManager().PiggyBankData.GetCurrentState(piggybankadjustcoins, piggybanklimitcoins);
        switch (state)
        {
            case PiggyBankData.State.Empty:
                SetGameObjectsActive(EmptyObjects, true);
                break;
            case PiggyBankData.State.Little:
                SetGameObjectsActive(LittleObjects, true);
                // In the Little state every purchase button is disabled as well.
                for (int i = 0; i < promotionItemList.Count; i++)
                {
                    promotionItemList[i].GetComponentInChildren<Button>().interactable = false;
                }
                break;
            case PiggyBankData.State.AboveLimit:
                SetGameObjectsActive(AboveLimitObjects, true);
                break;
            case PiggyBankData.State.Full:
                SetGameObjectsActive(FullObjects, true);
                break;
        }
    }

    private void SetGameObjectsActive(GameObject[] objects, bool active) {
        for (int i = 0; i < objects.Length; i++) {
            objects[i].SetActive(active);
        }
    }

    public override void StartLoading()
    {
        if (loadingObj != null)
        {
            loadingObj.SetActive(true);
        }
    }

    public override void StopLoading()
    {
        if (loadingObj != null)
        {
            loadingObj.SetActive(false);
        }
    }

    public void OnPiggyBankFinish() {
        EventDispatcher.TriggerEvent(GlobalEvents.PiggyBankFinish);
    }

    /// <summary>
    /// Handles PiggyBankClaim: the displayed balance goes to "0", every purchase button is
    /// disabled, and items that are ShopPiggyBankItem are also reset. The as-cast yields null for
    /// other item types, and those are skipped.
    /// </summary>
    private void OnClaim()
    {
        //reset to disable
        TextCurrency.text = "0";
        for (int i = 0; i < promotionItemList.Count; i++)
        {
            promotionItemList[i].GetComponentInChildren<Button>().interactable = false;
            ShopPiggyBankItem item = promotionItemList[i] as ShopPiggyBankItem;
            if (item)
            {
                item.Reset();
            }
        }
    }
}
