/*
 * Builds the in-app store list. Init reads the configured IapStore and picks an item list by
 * whether ads are removed. Build then fills scrollContent with a header, an optional sale divider
 * and one prefab per item chosen by its type, recording each object in listPoolObj so the next
 * Build destroys them. After building, a coroutine tweens the list into place once the show
 * animation ends, and any key press stops it. While alive, the dialog listens for ShopCoinAniPack
 * and points AdsOnSaleIconCtrl's coin target at its own coin icon.
 */
using System;
using DG.Tweening;
using EventUtil;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StoreDialog : ShopBaseDialog
{
    /// <summary>
    /// Stretched by SetSaleBgSize so it reaches down to the sale divider row.
    /// </summary>
    public RectTransform saleBg;

    public GameObject loadingObj;

    public GameObject content;

    public Transform scrollContent;

    public Transform ShopCoinTransform;

    public AnimationClip dialogShowClip;

    public AnimationCurve easeCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

    public float scrollMoveDuration = 0.5f;

    public ScrollRect scrollRect;

    /// <summary>
    /// Every object Build creates, so that a rebuild can destroy the previous list.
    /// </summary>
    public List<GameObject> listPoolObj = new List<GameObject>();

    /// <summary>
    /// Build uses fixed slots: 0 normal, 1 no-ads, 2 promotion, 3 half-price hint, 4 free hint, 5
    /// header, 6 promotion no-ads, 7 sale divider, 8 subscription and 9 festival sale. The list
    /// therefore needs at least ten entries.
    /// </summary>
    public List<GameObject> listPrefabs = new List<GameObject>();

    public Transform[] IphonexTransforms;

    /// <summary>
    /// The auto-scroll tween, killed on disable or on any key press.
    /// </summary>
    Tweener tweener;

    public Animator RubyBalanceAni;

    public override void ReActive()
    {
        base.ReActive();
        content.SetActive(true);
    }

    protected override void Leave()
    {
        base.Leave();
        // Keeps the dialog's GameObject active after base.Leave and hides only content, which
        // ReActive shows again.
        gameObject.SetActive(true);
        content.SetActive(false);
    }

    private void ReViewIphoneX()
    {
        // On devices CUtils reports as iPhone X, each listed transform moves down 45 units
        // instantly (duration 0).
        if (CUtils.IsIphoneX())
        {
            for (int i = 0; i < IphonexTransforms.Length; i++)
            {
                IphonexTransforms[i].DOBlendableLocalMoveBy(new Vector3(0, -45, 0), 0);
            }
        }
    }

    protected override void Start()
    {
        base.Start();
        ReViewIphoneX();
        EventDispatcher.AddEventListener(GlobalEvents.ShopCoinAniPack, TriggerRubyAni);
        // Coin animations target this dialog's icon while it exists; OnDestroy restores
        // coinTransform.
        AdsOnSaleIconCtrl.instance.ShopCoinTransform = this.ShopCoinTransform;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        StopAllCoroutines();
        EventDispatcher.RemoveEventListener(GlobalEvents.ShopCoinAniPack, TriggerRubyAni);
        AdsOnSaleIconCtrl.instance.ShopCoinTransform = AdsOnSaleIconCtrl.instance.coinTransform;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (tweener != null)
            tweener.Kill();
        StopAllCoroutines();
    }

    protected override void Init()
    {
        EventDispatcher.TriggerEvent(GlobalEvents.HideBanner);

        IapStore store = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.IapStore;
        // Without a store config only the loading indicator appears. Build, auto-scroll, the open
        // counter and the report are all skipped.
        if (store == null)
        {
            StartLoading();
            return;
        }
        string storeId = AppFacade.Instance.GetDataManager().ShopData.StoreId;
        bool isLifeStyle = AppFacade.Instance.GetDataManager().PlayerData.IsSubscription;
        // Items before index noAttachSaleCount appear above the sale divider in Build.
        int noAttachSaleCount = store.GetSaleItemsCount(storeId, isLifeStyle);
        // Players with ads removed get GetAttacthItemsById; everyone else gets
        // GetNoAttatchItemsById.
        List<IapItem> items = AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd ? store.GetAttacthItemsById(storeId) : store.GetNoAttatchItemsById(storeId);
        Build(items, noAttachSaleCount);
        // Auto-scroll starts after Build so its height check sees the new rows.
        StartCoroutine(AutoMove());
        AppFacade.Instance.GetDataManager().PlayerData.OpenShopTimes++;
        ReportDataManager.ShopDialogOpenSuccess();
    }

    public void Build(List<IapItem> items, int saleCount)
    {
        int i = 0;
        // Destroy takes effect at the end of the frame, so the old rows stay in the hierarchy for
        // the rest of this call.
        for (i = 0; i < listPoolObj.Count; i++)
        {
            Destroy(listPoolObj[i]);
        }
        listPoolObj.Clear();
        // The header (slot 5) is always created, but its children are visible only when saleCount
        // is positive.
        GameObject fakeHead = Instantiate(listPrefabs[5], scrollContent);
        for (int j = 0; j < fakeHead.transform.childCount; j++)
        {
            fakeHead.transform.GetChild(j).gameObject.SetActive(saleCount > 0);
        }
        listPoolObj.Add(fakeHead);
        for (i = 0; i < items.Count; i++)
        {
            // The divider goes before item index saleCount, so saleCount 2 puts it between the
            // second and third items. A saleCount of 0, or one of at least items.Count, adds no
            // divider.
            if (saleCount != 0 && i == saleCount)
            {
                //Sale Bg
                GameObject go = Instantiate(listPrefabs[7], scrollContent);
                listPoolObj.Add(go);
                if (this.gameObject.activeInHierarchy)
                    StartCoroutine(SetSaleBgSize(go.GetComponent<RectTransform>()));
            }

            GameObject prefabTemp = null;
            // iapType is a numeric string; a value that is not a number makes int.Parse throw and
            // stops the build.
            IapType type = (IapType)int.Parse(items[i].iapType);
            switch (type)
            {
                case IapType.e_Normal:
                    // An isFestivalSale of "1" picks the festival prefab, and null, empty or any
                    // other number picks the normal one.
                    if (!string.IsNullOrEmpty(items[i].isFestivalSale) && int.Parse(items[i].isFestivalSale) == 1)
                        prefabTemp = Instantiate(listPrefabs[9], scrollContent); //节日销售
                    else
                        prefabTemp = Instantiate(listPrefabs[0], scrollContent); //正常
                    break;
                case IapType.e_NoAds:
                    // The no-ads offer is left out for players who have already removed ads.
                    if (!AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd)//去除广告
                        prefabTemp = Instantiate(listPrefabs[1], scrollContent);
                    break;
                case IapType.e_Promotion:
                    prefabTemp = Instantiate(listPrefabs[2], scrollContent);
                    break;
                case IapType.e_Promotion_NoAds:
                    prefabTemp = Instantiate(listPrefabs[6], scrollContent);
                    break;
                case IapType.e_Promotion_HalfHint:
                    prefabTemp = Instantiate(listPrefabs[3], scrollContent); //超特价（道具半价）
                    break;
                case IapType.e_Promotion_FreeHint:
                    prefabTemp = Instantiate(listPrefabs[4], scrollContent); //超特价（道具免费一段时间）
                    break;
                case IapType.e_Subscription:
                    // A subscription row is added only when both dates parse, the current UTC time
                    // is not strictly between them, and the player is not subscribed. If either
                    // date is invalid, no row is added.
                    if (XUtils.IsValidDate(items[i].startTime) && XUtils.IsValidDate(items[i].endTime))
                    {
                        DateTime startTime = Convert.ToDateTime(items[i].startTime);
                        DateTime endTime = Convert.ToDateTime(items[i].endTime);
                        if (!(DateTime.UtcNow > startTime && DateTime.UtcNow < endTime))
                        {
                            if (!AppFacade.Instance.GetDataManager().PlayerData.IsSubscription)
                                prefabTemp = Instantiate(listPrefabs[8], scrollContent);
                        }
                    }
                    break;
                case IapType.e_LimitSale:
                    {
                      
                        break;
                    }
            }
            // Skipped items never enter listPoolObj and get no ShopBaseItem setup.
            if (prefabTemp == null)
                continue;
            listPoolObj.Add(prefabTemp);
            ShopBaseItem item = prefabTemp.GetComponent<ShopBaseItem>();
            if (item)
            {
                item.iapItem = items[i];
                int isNoAds = Convert.ToInt32(item.iapItem.isNoAds);
                // This is true when the player has removed ads or the item's isNoAds converts to
                // 0. For example, isNoAds "1" for a player who still sees ads gives false.
                item.isRemoveAds = (AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd || !Convert.ToBoolean(isNoAds));
                item.dialog = this; 
            }
            // Runs after every added row, so Build leaves the content at its origin before
            // AutoMove tweens Y.
            scrollContent.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        }
    }

    public override void StartLoading()
    {
        if (loadingObj != null)
            loadingObj.SetActive(true);
    }

    public override void StopLoading()
    {
        if (loadingObj != null)
            loadingObj.SetActive(false);
    }

    public IEnumerator SetSaleBgSize(RectTransform rectTrans)
    {
        // Reads the divider's position only after 0.6 s. The height is |divider y| plus saleBg's
        // y: a divider at -600 and saleBg at 40 give 640. The image then fades to 0.75 alpha over
        // 0.2 s.
        yield return new WaitForSeconds(0.6f);
        saleBg.sizeDelta = new Vector2(saleBg.sizeDelta.x, Mathf.Abs(rectTrans.anchoredPosition3D.y) + saleBg.anchoredPosition3D.y);
        saleBg.GetComponent<Image>().DOFade(0.75f, 0.2f);
    }

    public void CloseButtonClick()
    {
        Close();
        // After closing, a ready shop video opens the reward video dialog in place of the current
        // one; otherwise a video load is requested.
        if (AppFacade.Instance.GetAdManager().ShopVideoIsAvailable())
        {
            AdVedioCallBack.videoType = AdVedioCallBack.Video.SHOP;
            DialogController.instance.ShowDialog(DialogType.RewardVideoDialog, DialogShow.REPLACE_CURRENT);
        }
        else
        {
            AppFacade.Instance.GetAdManager().LoadRewardVideo();
        }
        Debug.LogError("close button click logic");
    }

    public override void Close()
    {
        base.Close();
        EventDispatcher.TriggerEvent(GlobalEvents.ShowBanner);
        // Hiding saleBg here means a later sized background is not shown until something
        // re-enables it.
        saleBg.gameObject.SetActive(false);
    }

    public void TriggerRubyAni()
    {
        RubyBalanceAni.SetTrigger("Shake");
    }

    IEnumerator AutoMove()
    {
        // Waits one physics step so the content rect includes the new rows. The tween runs only if
        // the content is taller than the viewport, starting after the show clip's length.
        yield return new WaitForFixedUpdate();
        Rect content = scrollRect.content.rect;
        if (content.height > scrollRect.viewport.rect.height)
        {
            tweener = scrollContent.DOLocalMoveY(0, scrollMoveDuration).SetEase(easeCurve).SetDelay(dialogShowClip.length);
        }
    }

    protected override void Update()
    {
        // Input.anyKeyDown also covers mouse buttons, so any click stops the auto-scroll before it
        // fights the user's scrolling.
        if (Input.anyKeyDown && tweener != null)
        {
            tweener.Kill();
        }
        base.Update();
    }
}
