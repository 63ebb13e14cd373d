/*
 * Drives one purchasable shop entry: Start fills the price label from iapItem, wires the button to
 * BuyProduct and subscribes to purchase success and failure events, which OnDestroy removes again.
 * A click marks the purchase as player-initiated and starts payment through the ad union plugin
 * with PayCallBack as the result handler. PayCallBack credits coins, hints, piggy bank or
 * subscription rewards by pay id, while the success event makes the matching item fly five rubies
 * to the shop coin icon, close the dialog and show a success popup, or for a succeeded
 * subscription go straight to its dialog. Virtual members let subclasses change initialization,
 * purchase handling and reporting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using AdUnionPlugin;

public partial class ShopBaseItem : MonoBehaviour {

    /// <summary>
    /// Holds every ruby and bounce effect spawned by the coin animation so OnDestroy can remove any
    /// still alive.
    /// </summary>
    public Stack<GameObject> coinList = new Stack<GameObject>();

    public Text textPrice;
    public GameObject rubyFly;
    public Transform coinStart;

    public bool isRemoveAds { get; set; }

    private ShopBaseDialog _dialog;

    public ShopBaseDialog dialog {
        set { this._dialog = value; }
        get { return this._dialog; }
    }

    // Use this for initialization
    protected virtual void Start () {
        Initialize();
        GetComponent<Button>().onClick.AddListener(BuyProduct);
        EventUtil.EventDispatcher.AddEventListener<IapItem>(GlobalEvents.PurchaseSuccessful, OnPurchaseSucceed);
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.PurchaseFailed, OnPurchaseFailed);
    }

    protected virtual void OnDestroy() {
        GetComponent<Button>().onClick.RemoveListener(BuyProduct);
        EventUtil.EventDispatcher.RemoveEventListener<IapItem>(GlobalEvents.PurchaseSuccessful, OnPurchaseSucceed);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.PurchaseFailed, OnPurchaseFailed);

        // Count is read once into i because each Pop shrinks the stack; Unity's bool conversion
        // skips objects that were already destroyed elsewhere.
        for (int i = coinList.Count, j = 0; j < i; j++) {
            var item = coinList.Pop();
            if (item && item != null) {
                Destroy(item);
            }
        }
    }

    protected virtual void BuyProduct() {
        BuyProduct(iapItem.productId);
    }

    protected virtual void Initialize() {
        // Nothing is written when either reference is missing; productType must parse as an
        // integer or this throws.
        if (iapItem == null || textPrice == null) {
            return;
        }
        //订阅项目价显示
        if (int.Parse(iapItem.productType) == 2) {
            // Falls back to a dollar-prefixed price when the store price is null, then appends the
            // text after the first '/' in SubscriptionPrice, e.g. "$4.99" and "4.99/week" give
            // "$4.99/week", so SubscriptionPrice needs a '/'.
            string op = iapItem.productPrice ?? string.Format("${0}", iapItem.productDollarPrice);
            textPrice.text = string.Format("{0}/{1}", op, iapItem.SubscriptionPrice.Split('/')[1]);

        } else {
            textPrice.text = iapItem.productPrice ?? string.Format("${0}", iapItem.productDollarPrice);

        }
    }

    protected virtual void BuyProduct(string productId) {
        Debug.Log("+++ BuyProduct:" + productId);
        var dataManager = AppFacade.Instance.GetDataManager();
        // PayCallBack reads this flag in its last branch to decide between crediting coins and
        // treating the result as a restore.
        dataManager.ProcessData.PlayerClickShopItem = true;
        Sound.instance.PlayButton(Sound.Button.Default);

        Debug.Log("+++ this item:" + iapItem.id);
        // Payment is keyed by iapItem.id, not by the productId argument, which is only logged.
        Adunion4Unity.Instance.Pay(int.Parse(iapItem.id));
        AdPayCallback.Instance.SetCallback(PayCallBack);
    }

    protected virtual void OnPurchaseSucceed(IapItem item) {
        if(item == null) {
            return;
        }
        // Each subscribed item receives the success event; only the item with the same productId
        // animates, but each one disables its button.
        if (item.productId.Equals(iapItem.productId)) {
            PlayCoinAnimation();
        }
        GetComponentInChildren<Button>().interactable = false;
    }

    protected virtual void OnPurchaseFailed() {

    }

    protected virtual void OnClose() {
        if (dialog != null) {
            dialog.Close();
        }
    }

    protected virtual void PlayCoinAnimation() {
        //订阅项目的显示
        if (int.Parse(iapItem.productType) == 2 && iapItem.isPurchaserSucceed) {

            if (dialog != null) {
                dialog.SetCloseButtonCanClick();
            }
            OnClose();
            DialogController.instance.ShowDialog(DialogType.SubscriptionSuccessDialog, DialogShow.REPLACE_CURRENT, new DialogData(0, null), null);
            ReportDataManager.IAPSuccessPopup(iapItem);

        } else {
            StartCoroutine(PlayCoinAnimation(coinStart));
        }

    }

    protected virtual void ReportData() {
        var dataManager = AppFacade.Instance.GetDataManager();
        var userConfig = dataManager.BusinessData.ConfigData.GetCurrentUserConfig();

        string iapConfigName = userConfig.ConfigName; // 取得目前該user iap config的名子
        ReportDataManager.ShopItemButtonClick(iapConfigName, dataManager.ShopData.GroupId, iapItem);
        ReportDataManager.ShopItemClick(iapItem);
    }

    private IEnumerator PlayCoinAnimation(Transform coinsStartTrans) {
        // Flight time is distance over 5, so a distance of 10 world units gives 2 seconds for
        // every ruby.
        float time = Vector2.Distance(coinsStartTrans.position, AdsOnSaleIconCtrl.instance.ShopCoinTransform.position) / 5f;
        int i = 0;
        // Shared by all five completion callbacks, so only the first ruby to arrive spawns the
        // bounce effect and raises ShopCoinAniPack.
        bool coinGetAni = false;
        var rubyBalance = AdsOnSaleIconCtrl.instance.ShopCoinTransform;
        for (i = 0; i < 5; i++) {
            GameObject ruby = Instantiate(rubyFly);
            ruby.GetComponent<RubyFly>().DelayDestroy(time);
            coinList.Push(ruby);
            ruby.transform.localScale = 0.35f * Vector3.one;
            ruby.transform.position = coinsStartTrans.position;
            ruby.transform.DOScale(0.2f * Vector3.one, time);
            ruby.transform.DOMove(rubyBalance.position, time).OnComplete(() => {
                if (!coinGetAni) {
                    var coinBounce = Instantiate(MonoUtils.instance.rubypar_shop, rubyBalance.parent.position, Quaternion.identity);
                    coinList.Push(coinBounce);
                    coinGetAni = true;
                    EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ShopCoinAniPack);
                }

            });
            Sound.instance.Play(Sound.Others.GetCoin);

            // Gaps grow from 0.06 s to 0.10 s, so the five rubies leave over 0.40 s in total.
            yield return new WaitForSeconds(0.06f + 0.01f * i);
        }

        //等硬幣動畫播放完
        yield return new WaitForSeconds(0.3f + time);

        //關閉商店
        if (dialog != null) {
            dialog.SetCloseButtonCanClick();
        }
        OnClose();

        //显示成功弹窗
        ShowSuccessDialog();
    }

    protected virtual void ShowSuccessDialog() {
        IapType type = (IapType)int.Parse(iapItem.iapType);

        // No-ads purchases end without a popup; other types parse iapType and productCoins as
        // integers and show the coin amount.
        if (type == IapType.e_NoAds) {
            return;
        } else {
            DialogController.instance.ShowDialog(DialogType.ShopSuccessDialog, DialogShow.REPLACE_CURRENT, new DialogData(int.Parse(iapItem.productCoins), null), null);
            ReportDataManager.IAPSuccessPopup(iapItem);
        }
    }

    //按下購買時，記錄玩家點到那個產品
    protected virtual void RecordPlayerClick() {
        CUtils.RecordPlayerClickIap(iapItem.productId);
    }

    public void PayCallBack(int payId) {
        // These ids set the AdFree preference on top of whatever branch below they reach; 4, 7, 8
        // and 9 go on to the final else.
        if (payId == 1 || payId == 2 || payId == 3 || payId == 4 || payId == 7 || payId == 8 || payId == 9) {
            PlayerPrefs.SetInt("AdFree", 1);
        }
        IapItem item;
        item = this.iapItem;
        // Ids below 4 grant productCoins, except that an iapType of 99 pays out the piggy bank
        // instead.
        if (payId < 4) {
            if (int.Parse(item.iapType) == 99) {
                int multiple = System.Convert.ToInt32(item.piggybankmultiple);
                // Payout is balance times multiple, e.g. 200 × 2 = 400; the balance is then
                // zeroed, the payout recorded, and the bank deactivated once PurchaseCount reaches
                // PiggyBankMaxCount.
                int count = AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance * multiple;
                item.productCoins = count.ToString();
                AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(count);
                AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance = 0;
                AppFacade.Instance.GetDataManager().PiggyBankData.CreditBalance = count;
                AppFacade.Instance.GetDataManager().PiggyBankData.ShowingIapList.Clear();
                AppFacade.Instance.GetDataManager().PiggyBankData.AccountLevel = 0;
                AppFacade.Instance.GetDataManager().PiggyBankData.PurchaseCount++;
                int maxcount = System.Convert.ToInt32(AppFacade.Instance.GetDataManager().BusinessData.ConfigData.IapStore.PiggyBankMaxCount);
                if (AppFacade.Instance.GetDataManager().PiggyBankData.PurchaseCount >= maxcount) {
                    AppFacade.Instance.GetDataManager().PiggyBankData.IsActive = false;
                }
                ReportDataManager.PiggybankObtain();
            } else {
                AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(int.Parse(item.productCoins));
            }
        } else if (payId == 10) {
            // Coins and hint counts are granted only when isPurchaserSucceed is false; the cost
            // halving, extra multi hint and subscription start below run on every id-10 callback.
            if (!item.isPurchaserSucceed) {

                AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(int.Parse(item.productCoins));
                AppFacade.Instance.GetDataManager().SkillData.AddSpecificHintCount(int.Parse(item.productSpecificHint));
                AppFacade.Instance.GetDataManager().SkillData.AddMultiHintCount(int.Parse(item.productMultiHint));
            }
                      
            AppFacade.Instance.GetDataManager().SkillData.MultiHintCost /= 2;
            AppFacade.Instance.GetDataManager().SkillData.AddMultiHintCount(1);
            AppFacade.Instance.GetDataManager().SkillData.SubscriptionMultiHintCount = 1;
            AppFacade.Instance.GetDataManager().ShopData.SubscriptionBeginTime = System.DateTime.Now;
            AppFacade.Instance.GetDataManager().PlayerData.IsSubscription = true;

        } else if (payId == 11) {
            // Ids 11 and 12 credit catCoins times 15 and times 50.
            AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(PiggyBankAccountDialog.catCoins * 15);
        } else if (payId == 12) {
            AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(PiggyBankAccountDialog.catCoins * 50);
        } else {
            // Reached by ids 4 to 9, 0 and any other id not handled above; without the click flag
            // the callback is treated as a restore, updating promotion hint state by iapType and
            // showing the restore toast.
            if (AppFacade.Instance.GetDataManager().ProcessData.PlayerClickShopItem) {
                AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(int.Parse(item.productCoins));

            } else {
                IapType type = (IapType)int.Parse(item.iapType);
                switch (type) {
                    case IapType.e_Promotion_HalfHint:
                        AppFacade.Instance.GetDataManager().ShopData.PurchaseHalfHourTimes++;
                        AppFacade.Instance.GetDataManager().SkillData.AddHintHalfTime(0, 30);
                        AppFacade.Instance.GetDataManager().SkillData.PurchaseHintHalfTime = System.DateTime.Now;
                        break;
                    case IapType.e_Promotion_FreeHint:
                        AppFacade.Instance.GetDataManager().ShopData.PurchaseOneHourTimes++;
                        AppFacade.Instance.GetDataManager().SkillData.AddHintHalfTime(1, 0);
                        AppFacade.Instance.GetDataManager().SkillData.PurchaseHintHalfTime = System.DateTime.Now;
                        break;
                }
                Toast.instance.ShowMessage(Language.Get("RESTORE_SUCCESSFUL"), 1.5f, ToastPositionEnum.low, 35);
            }
        }
    }
}
