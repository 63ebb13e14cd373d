/*
 * Shows the piggy bank collection dialog. It turns the player's flower score into coins, credits
 * them to the bank's balance up to the bank's limit, and animates the counters, the Spine pig and
 * the fill bar. Init picks the offered IAP item and sizes the bar, then PlayDlay waits out the
 * dialog's intro before PlayUiAnimation runs. When the coin counter finishes it starts
 * RubyFlyCoroutine, which ends in RefreshUi. RefreshUi either closes the dialog with
 * PiggyBankFinish or replaces it with the win dialog. OnSkipAnimation cuts this chain short and
 * goes straight to RefreshUi.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using EventUtil;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine.UI;

public class PiggyBankAccountDialog : ShopBaseDialog
{
    public IapType iapType;
    public GameObject loadingObj;
    public GameObject RubyFly;
    public GameObject RubyFlyEffect;
    public GameObject Coin;
    public Transform AddCoinsTrans;
    public Transform TextFlowerTrans;
    public Transform FillAmountEffect;
    public Image ImageSlider;
    public Text TextFlowers;
    public Text TextAddCoins;
    public Text TextTotalCoins;
    public SkeletonGraphic SkeletonGraphic;
    public AnimationClip BubbleShowAnimationClip;
    public Button MaskButton;
    /// <summary>
    /// Ruby objects that the skip path destroys outright.
    /// </summary>
    public List<GameObject> ListRuby;
    public DG.Tweening.DOTweenPath TweenPath;

    /// <summary>
    /// Value the coin counter tween writes on each update, rolling from 0 up to _planRewardCoins.
    /// </summary>
    private int _rewardCoins;
    /// <summary>
    /// Coins actually added to the balance, which is the planned amount trimmed to the room left
    /// below piggybanklimitcoins.
    /// </summary>
    private int _finallyRewardedCoins;
    private int _planRewardCoins;
    private int _currentCoins;

    /// <summary>
    /// Set when this collection takes the balance from below the limit to the limit or above.
    /// RefreshUi then shows the win dialog regardless of the level interval.
    /// </summary>
    private bool _bFirstCollectFull;
    /// <summary>
    /// Keeps RefreshUi from running its logic more than once, whether the ruby coroutine or a skip
    /// reaches it first.
    /// </summary>
    private bool _bFirstRefreshUi;
    private List<IapItem> _listItem;
    private IapItem _item;
    /// <summary>
    /// Holds only the two rolling counter tweens, so OnSkipAnimation can kill them.
    /// </summary>
    private List<Tweener> _listTweener = new List<Tweener>();
    /// <summary>
    /// Rows are indexed by PiggyBankData.Level, so the level must be 0 to 4. Columns are 0 for
    /// idle, 1 when the reward fits, 2 when it overflows the limit, 3 when the bank was already
    /// full, and 4 for the idle-full pose.
    /// </summary>
    private readonly string[,] _skeletonAnimationArray =
    {
        {
            "piggerpank1_idle",
            "piggerpank1_A",
            "piggerpank1_B",
            "piggerpank1_C",
            "piggerpank1_idleB"
        },
        {
            "piggerpank2_idle",
            "piggerpank2_A",
            "piggerpank2_B",
            "piggerpank2_C",
            "piggerpank2_idleB"
        },
        {
            "piggerpank3_idle",
            "piggerpank3_A",
            "piggerpank3_B",
            "piggerpank3_C",
            "piggerpank3_idleB"
        },
        {
            "piggerpank3_idle",
            "piggerpank3_A",
            "piggerpank3_B",
            "piggerpank3_C",
            "piggerpank3_idleB"
        },
        {
            "piggerpank3_idle",
            "piggerpank3_A",
            "piggerpank3_B",
            "piggerpank3_C",
            "piggerpank3_idleB"
        }
    };

    public float FillDuration = 0.3f;

    public static int catCoins;

    protected override void Init()
    {
        MaskButton.interactable = false;
        var removeAd = AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd;
        var storeId = AppFacade.Instance.GetDataManager().ShopData.StoreId;
        var iapStore = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.IapStore;

        var level = AppFacade.Instance.GetDataManager().PiggyBankData.Level;
        var flower = AppFacade.Instance.GetDataManager().PiggyBankData.FlowerScore;

        _listItem = AppFacade.Instance.GetDataManager().PiggyBankData.ShowingIapList;

        // A cached offer list is reused, so the same item stays shown until something clears
        // ShowingIapList.
        if (_listItem == null || _listItem.Count == 0)
        {
            _listItem = iapStore.GetPiggyBankIapItem(storeId, level);
            AppFacade.Instance.GetDataManager().PiggyBankData.ShowingIapList = _listItem;
        }

        // No item is offered even after the store lookup, so the flow ends at once.
        if (_listItem.Count == 0)
        {
            EventDispatcher.TriggerEvent(GlobalEvents.PiggyBankFinish);
            Close();
            return;
        }

        _item = _listItem[0];

        _rewardCoins = 0;
        _finallyRewardedCoins = 0;
        // Worked example: 40 flowers at a coinaccumulation of "2.5" plan 100 coins, which are then
        // capped at accumulationlimit. The rate string is parsed with the invariant culture.
        _planRewardCoins = Mathf.FloorToInt(flower*float.Parse(_item.coinaccumulation, CultureInfo.InvariantCulture));
        _currentCoins = AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance;

        // Example: a plan of 100 with an accumulationlimit of 80 becomes 80.
        _planRewardCoins = (_planRewardCoins <= int.Parse(_item.accumulationlimit))
            ? _planRewardCoins
            : int.Parse(_item.accumulationlimit);

        int limit = int.Parse(_item.piggybanklimitcoins);

        // Any nonzero fill below 10% is raised to 10% so a sliver stays visible. Example: 30 coins
        // of 1000 gives 0.03, which is shown as 0.1.
        var exPercent = (float) _currentCoins/(float)(limit);
        if ((exPercent != 0) && (exPercent < 0.1f))
        {
            exPercent = 0.1f;
        }

        ImageSlider.fillAmount = exPercent;




        var rectTransform = ImageSlider.GetComponent<RectTransform>();
        // The effect's local x is measured from the bar's centre. Example: width 400 and fill 0.75
        // give +100.
        FillAmountEffect.transform.SetLocalX((exPercent - 0.5f) * rectTransform.rect.width);

        // The effect is hidden when the bar starts full. The tween in RubyFlyCoroutine then skips
        // moving it, because it is no longer active.
        if (exPercent == 1)
        {
            FillAmountEffect.gameObject.SetActive(false);
        }

        InitUi();
        StartCoroutine(PlayDlay());
    }

    public override void CloseButton()
    {
        base.Close();
        EventDispatcher.TriggerEvent(GlobalEvents.PiggyBankFinish);
    }

    /// <summary>
    /// Sets the pig's starting pose from the bank state. States at or below Little use the idle
    /// clip and Full uses idleB. Any other state keeps the current animation.
    /// </summary>
    private void InitUi()
    {
        int level = AppFacade.Instance.GetDataManager().PiggyBankData.Level;
        int limit = int.Parse(_item.piggybankadjustcoins);
        int piggerbanklimit = int.Parse(_item.piggybanklimitcoins);

        int flowerScore = AppFacade.Instance.GetDataManager().PiggyBankData.FlowerScore;

        PiggyBankData.State state =
            AppFacade.Instance.GetDataManager().PiggyBankData.GetCurrentState(limit, piggerbanklimit);

        if (state <= PiggyBankData.State.Little)
        {
            SkeletonGraphic.AnimationState.SetAnimation(0, _skeletonAnimationArray[level, 0], false);
        }
        else if (state == PiggyBankData.State.Full)
        {
            SkeletonGraphic.AnimationState.SetAnimation(0, _skeletonAnimationArray[level, 4], false);
        }

        TextFlowers.text = flowerScore.ToString();
    }

    private IEnumerator PlayDlay()
    {
        yield return new WaitForSeconds(hidingAnimation.length);
        StartCoroutine(PlayUiAnimation());
    }

    /// <summary>
    /// Waits 0.9s, then plays eight coin sounds with gaps growing from 0.06s to 0.13s, about 0.76s
    /// in total. The fill bar then animates to the new balance, and after 2s RefreshUi runs.
    /// </summary>
    private IEnumerator RubyFlyCoroutine()
    {
        yield return new WaitForSeconds(0.9f);

        for (int i = 0; i < 8; i++)
        {
            Sound.instance.Play(Sound.Others.GetCoin);

            yield return new WaitForSeconds(0.06f + 0.01f*i);
        }

        yield return new WaitForSeconds(0.5f);
        anim.SetTrigger("showTip");
        Coin.gameObject.SetActive(true);
        // The stored balance was already increased in PlayUiAnimation, so this text shows the new
        // total.
        TextTotalCoins.text = AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance.ToString();

        // Uses the credited amount rather than the planned one, with the same 10% floor as Init.
        float exPercent = (_currentCoins + _finallyRewardedCoins)/(float)float.Parse(_item.piggybanklimitcoins);

        if (exPercent != 0 && exPercent < 0.1f)
        {
            exPercent = 0.1f;
        }
        ImageSlider.DOFillAmount(exPercent, FillDuration);

        var rectTransform = ImageSlider.GetComponent<RectTransform>();
        if (FillAmountEffect.gameObject.activeInHierarchy)
        {
            FillAmountEffect.transform.DOLocalMoveX((exPercent - 0.5f) * rectTransform.rect.width, FillDuration);
        }

        yield return new WaitForSeconds(2.0f);
        RefreshUi();
    }

    /// <summary>
    /// Picks the credited amount and the pig clip. Example with a limit of 1000: at 900 coins with
    /// a plan of 50, all 50 are credited with clip A. With a plan of 150, 100 are credited with
    /// clip B. At 1000 coins, nothing is credited and clip C plays.
    /// </summary>
    private IEnumerator PlayUiAnimation()
    {
        int level = AppFacade.Instance.GetDataManager().PiggyBankData.Level;
        int limit = int.Parse(_item.piggybanklimitcoins);
        int flowers = AppFacade.Instance.GetDataManager().PiggyBankData.FlowerScore;

        string piggerbankName = string.Empty;

        if (_currentCoins + _planRewardCoins <= limit)
        {
            _finallyRewardedCoins = _planRewardCoins;
            piggerbankName = _skeletonAnimationArray[level, 1];
        }
        else if (_currentCoins < limit && _currentCoins + _planRewardCoins > limit)
        {
            _finallyRewardedCoins = limit - _currentCoins;
            piggerbankName = _skeletonAnimationArray[level, 2];
        }
        else if (_currentCoins >= limit)
        {
            piggerbankName = _skeletonAnimationArray[level, 3];
        }

        // Also true when the reward lands exactly on the limit, even though that case takes clip A
        // above.
        if (_currentCoins < limit && _currentCoins + _planRewardCoins >= limit)
            _bFirstCollectFull = true;

        // The balance is committed before any animation plays, so skipping or closing early still
        // keeps the coins.
        AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance += _finallyRewardedCoins;
        MaskButton.interactable = true;

        // Counts only the local copy down to 0 for display. PiggyBankData.FlowerScore is not
        // changed here.
        var rollingFlower = DOTween.To(() => flowers, x => flowers = x, 0, 1f)
            .SetDelay(0.5f)
            .OnUpdate(() =>
            {
                TextFlowers.text = string.Format("{0}", flowers);
            });

        _listTweener.Add(rollingFlower);

        AddCoinsTrans.DOScale(1.2f, 0.2f).SetDelay(0.3f);
        TextAddCoins.DOColor(new Color(0.61f, 0.992f, 0.027f, 1f), 0.2f).SetDelay(0.3f);

        // Displays the planned amount, which can be larger than the amount credited when the bank
        // overflows.
        var rollingCoins = DOTween.To(() => _rewardCoins, (x) => _rewardCoins = x, _planRewardCoins, 1f)
            .SetDelay(0.5f)
            .OnStart(() =>
            {
                Sound.instance.Play(Sound.Others.GetCoin);
            })
            .OnUpdate(() =>
            {
                TextAddCoins.text = string.Format("{0}", _rewardCoins);
            })
            .OnComplete(() =>
            {
                AddCoinsTrans.DOScale(1, 0.3f);
                TextAddCoins.DOColor(new Color(1, 1, 1, 1), 0.2f);
                // Continues the chain into the ruby flight, which ends in RefreshUi.
                StartCoroutine(RubyFlyCoroutine());
            });

        _listTweener.Add(rollingCoins);

        yield return new WaitForSeconds(0.33f);

        anim.SetTrigger("showArrow");

        yield return new WaitForSeconds(1.2f);

        SkeletonGraphic.AnimationState.SetAnimation(0, piggerbankName, false);
        Sound.instance.Play(Sound.Others.WinAddScore);
    }

    /// <summary>
    /// Empty and Little states just finish. AboveLimit and Full show the win dialog, but only on
    /// the collection that filled the bank or once enough levels have passed.
    /// </summary>
    private void RefreshUi()
    {
        MaskButton.interactable = false;
        if (_bFirstRefreshUi)
        {
            return;
        }

        _bFirstRefreshUi = true;

        int limit = int.Parse(_item.piggybankadjustcoins);
        int piggerbanklimit = int.Parse(_item.piggybanklimitcoins);
        int interval = int.Parse(_item.piggybankinterval);

        int currAbsLevel = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel;
        int accountLevel = AppFacade.Instance.GetDataManager().PiggyBankData.AccountLevel;

        PiggyBankData.State state =
            AppFacade.Instance.GetDataManager().PiggyBankData.GetCurrentState(limit, piggerbanklimit);

        switch (state)
        {
            case PiggyBankData.State.Empty:
            case PiggyBankData.State.Little:
                EventDispatcher.TriggerEvent(GlobalEvents.PiggyBankFinish);
                Close();
                break;

            case PiggyBankData.State.AboveLimit:
            case PiggyBankData.State.Full:

                // Example: with an interval of 5 and the last account at level 20, reaching level
                // 25 shows the win dialog and records 25 as the new account level.
                if (_bFirstCollectFull || currAbsLevel - accountLevel >= interval)
                {
                    DialogController.instance.ShowDialog(DialogType.PiggyBankWinDialog, DialogShow.REPLACE_CURRENT, null);
                    AppFacade.Instance.GetDataManager().PiggyBankData.AccountLevel = currAbsLevel;
                }
                else
                {
                    EventDispatcher.TriggerEvent(GlobalEvents.PiggyBankFinish);
                    Close();
                }

                break;
        }
    }

    /// <summary>
    /// Kill(false) stops the counters without jumping to their end values or firing OnComplete, so
    /// the ruby coroutine never starts. StopAllCoroutines also halts a ruby flight that is already
    /// running.
    /// </summary>
    public void OnSkipAnimation()
    {
        for (int i = 0; i < _listTweener.Count; i++)
        {
            if (_listTweener[i] != null)
            {
                _listTweener[i].Kill(false);
            }
        }
        _listTweener.Clear();

        StopAllCoroutines();

        for (int rubyIndex = 0; rubyIndex < ListRuby.Count; rubyIndex++)
        {
            Destroy(ListRuby[rubyIndex]);
        }

        // If the ruby flight already reached RefreshUi, the guard makes this call only disable the
        // mask button.
        RefreshUi();
    }

    /// <summary>
    /// The loading indicator is optional, so both toggles check it for null.
    /// </summary>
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

    /// <summary>
    /// An empty override, so this dialog does no per-frame work.
    /// </summary>
    protected override void Update()
    {
    }
}
