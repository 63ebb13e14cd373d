/*
 * Runs the victory panel shown after a level is won. Start fixes the order: CheckUnlock picks the
 * next-button layout, WinScoreCalculate records the total score before and after this level, and
 * DoFriendsAnimator ranks friends against those two totals. AppearProgress then fades the panel in
 * piece by piece and either hands over to the piggy bank dialog or shows the next button at once.
 * When the piggy bank dialog is used, its PiggyBankFinish event leads back to the next button. The
 * static isSubWorldLastLevel and isLastLevel flags are read from Start onward, so they must be set
 * before the panel starts. NextClick either flies coins and loads Map, or shows an interstitial
 * and reloads PlayScene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Collections;
using DG.Tweening;
using Facebook.Unity;
using System.Linq;
using AdUnionPlugin;

namespace FenbeTor
{
public class WinDialog : MonoBehaviour
{
    public MultiLanguage[] multiLanguage;
    public Animator anim;
    public AnimationClip hidingAnimation;
    public DialogType dialogType;
    /// <summary>
    /// Guards Close so the hide sequence runs only once. BaseStart sets it true, and Close and
    /// DoClose clear it, so Close does nothing unless BaseStart has run.
    /// </summary>
    private bool isShowing = false;
    private AnimatorStateInfo info;

    [Space]
    public Text textProgerss;
    public Text worldnameText;
    public Text subWorldText;
    public Text videoCoinsText;
    public Transform SingleNextButtonCoins;
    public Transform ButtonGroupCoins;
    public Text NextText;
    public float minVal;
    public float maxVal = 1.0f;
    public GameObject[] shouldHide;
    public Animator ani;
    public Animator nextButtonAni;
    public ParticleSystem winFlowerPar;
    public winFriendComp _winFriendComp;
    public GameObject rubyFly;
    public GameAniComp _gameAniComp;
    public Button rubyButton;
    public GameObject NextButton;
    public GameObject NextVideoButtonGroup;
    [Header("通关次序出现UI引用")]
    public CanvasGroup winLevel;
    public CanvasGroup winScore;
    public CanvasGroup winCoreImage;
    public CanvasGroup winNextButton;
    public CanvasGroup fbRegionPart;
    public Button Btn_Next;
    public Button Btn_GroupNext;
    public Button Btn_Video;
    int numLevels;
    int world;
    int subWorld;
    int startPercent;
    private const string WIN_ACTION_NAME = "win_rewarded_video";

    /// <summary>
    /// endScore is this level's score; startScore is only set to zero.
    /// </summary>
    int startScore;
    int endScore;
    public Text TotalText;
    /// <summary>
    /// Total score before this win. DoProgressBarIncrease tweens it up to newScore, so it ends
    /// equal to newScore.
    /// </summary>
    int oldScore;
    int newScore;

    /// <summary>
    /// Both flags are written outside this class and read in CheckUnlock, WinScoreCalculate,
    /// NextClick and CoinsFly.
    /// </summary>
    public static bool isSubWorldLastLevel;
    public static bool isLastLevel;

    /// <summary>
    /// WinScoreCalculate must run before DoFriendsAnimator, because the friend ranks compare
    /// against oldScore and newScore. CheckUnlock may start the score count-up first only because
    /// that coroutine waits before it reads the scores.
    /// </summary>
    private void Start()
    {
        anim.SetTrigger("show");
        EventUtil.EventDispatcher.TriggerEvent<bool, int>(GlobalEvents.ComboStateShow, false, 0);
        CheckUnlock();
        WinScoreCalculate();
        DoFriendsAnimator();
        StartCoroutine(AppearProgress());
        CloseUserGuide();
        WinDataCollect();
        Sound.instance.Play(Sound.Others.PanelShow);
        AppFacade.Instance.GetDataSyncManager().OnCompleteLevel();
        videoCoinsText.text = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.ADsConfig
            .SubworldRewardVideoConfig.RewardCoin.ToString();
        // Lets the piggy bank dialog's finish event reach ShowWinDialog. OnDestroy removes the
        // listener again.
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.PiggyBankFinish, OnPiggyBankFinish);
    }

    private void OnDestroy()
    {
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.PiggyBankFinish, OnPiggyBankFinish);
    }

    /// <summary>
    /// Fills each MultiLanguage text from its language key, then marks the dialog as showing so
    /// Close will act.
    /// </summary>
    private void BaseStart()
    {
        for (int i = 0; i < multiLanguage.Length; ++i)
        {
            multiLanguage[i]._Text.text = Language.Get(multiLanguage[i].key);
        }

        isShowing = true;
    }

    /// <summary>
    /// Uploads the player's data and refreshes their own entry in the friend list only when
    /// Facebook and Firebase are both logged in and a user ID is known. The own item is removed
    /// before it is added again, so it is not listed twice. The rank upload runs whether or not the
    /// player is logged in.
    /// </summary>
    private void UpdateFBData()
    {
        if (FB.IsLoggedIn && AppFacade.Instance.GetFireBaseManager().isLogIn)
        {
            if (AppFacade.Instance.GetDataManager().FireBaseData.FBUserID == string.Empty ||
            AppFacade.Instance.GetDataManager().FireBaseData.FBUserID == string.Empty ||
            AppFacade.Instance.GetDataManager().FireBaseData.FBUserID == null)
            {
                return;
            }

            AppFacade.Instance.GetFireBaseManager().UploadMyData();
            FaceBookManager.RemoveFriendItem(AppFacade.Instance.GetDataManager().FireBaseData.FBUserID);
            AppFacade.Instance.GetFireBaseManager().AddMyItem2FriendList();
        }
        
        AppFacade.Instance.GetDataManager().RankData.UpLoadInfos(false);
    }

    /// <summary>
    /// The level label shows CurrentAbsLevel only when all levels are passed and this was not a
    /// sub-world's last level; otherwise it shows CurrentAbsLevel - 1. For example, with
    /// CurrentAbsLevel 12 and levels still left, the label reads "LEVEL 11". For the totals,
    /// All_PlayerScore 300 and Playerscore 3 give oldScore 300 and newScore 303.
    /// </summary>
    private void WinScoreCalculate()
    {
        oldScore = PlayerScore.All_PlayerScore;
        startScore = 0;
        endScore = PlayerScore.Playerscore;
        if (AppFacade.Instance.GetDataManager().LevelData.HasPassAllLevel())
        {
            if (isSubWorldLastLevel && isLastLevel)
                worldnameText.text = "LEVEL " + (AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel - 1);
            else
                worldnameText.text = "LEVEL " + AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel;
        }
        else
        {
            worldnameText.text = "LEVEL " + (AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel - 1);
        }
        // Shows the old total here; DoProgressBarIncrease counts it up to the new total later, and
        // only when isLastLevel is set.
        TotalText.text = oldScore.ToString();
        
        AppFacade.Instance.GetDataManager().RankData.Previouslevel += 1;
        PlayerScore.All_PlayerScore += endScore;
        newScore = PlayerScore.All_PlayerScore;
    }

    private void WinDataCollect()
    {
        int level = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel;
        ReportDataManager.WordLevelWin(level.ToString());
        ReportDataManager.Level1pass_popup();

        DateTime installTime = AppFacade.Instance.GetDataManager().PlayerData.InstallAppTime;
        // Counts calendar days only during the first seven days after install, with the install
        // day as day 1. For example, installing yesterday gives day 2.
        if (DateTime.Now < installTime.AddDays(7))
        {
            int day = (DateTime.Now.Date - installTime.Date).Days + 1;
            PlayerInfoUtils.Set1stWeekPassLevel(day);
        }

        PlayerInfoUtils.SetPassLevelDay();

        // tag player.
        AppFacade.Instance.GetDataManager().BusinessData.TaggingPlayer();

        //活动过关
        if (AppFacade.Instance.GetDataManager().ProcessData.ActivityData != null)
        {
            AppFacade.Instance.GetDataManager().CurrentActivityData.ChangeActivityData(AppFacade.Instance.GetDataManager().ProcessData.ActivityData);
        }
    }

    /// <summary>
    /// Sets the first-level guidance flag only when the absolute unlock level is exactly 2.
    /// </summary>
    private void CloseUserGuide()
    {
        if (AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel == 2)
        {
            CPlayerPrefs.SetBool("noviceguidance_firstlevel", true);
        }
    }

    /// <summary>
    /// Timeline: four elements fade in 0.1 s apart, each over 0.2 s. After another 0.6 s the
    /// flowers play and the score pops to 1.4 scale, and after 0.92 s more the score shakes if this
    /// level scored anything. The wait that follows is 1.4 s after a shake and 0.5 s without one.
    /// Only then is the piggy bank decision made, about 3.3 s or 2.4 s after start.
    /// </summary>
    IEnumerator AppearProgress()
    {
        var star = PlayerScore.Playerscore;
        
        winScore.transform.localScale = new Vector3(1.3f, 1.3f, 1f);

        yield return new WaitForSeconds(0.1f);
        winLevel.DOFade(1f, 0.2f);
        yield return new WaitForSeconds(0.1f);
        winScore.DOFade(1f, 0.2f);
        yield return new WaitForSeconds(0.1f);
        winCoreImage.DOFade(1f, 0.2f);
        yield return new WaitForSeconds(0.1f);
        fbRegionPart.DOFade(1f, 0.2f);
        yield return new WaitForSeconds(0.6f);
        winFlowerPar.Play();
        winScore.transform.DOScale(1.4f, 0.2f);
        yield return new WaitForSeconds(0.92f);
        if (star > 0)
        {
            ani.enabled = true;
            ani.SetTrigger("Shake");
        }
        _winFriendComp.StartOverAnimation();

        if (star > 0)
            yield return new WaitForSeconds(1.4f);
        else
            yield return new WaitForSeconds(0.5f);
        // Storing the level here feeds the interval check in IsPlayPiggyBankAnimation on later
        // wins. The flower score is stored for the piggy bank dialog, which replaces this one.
        // Both branches end in ShowWinDialog, so the next button appears either way.
        if (IsPlayPiggyBankAnimation())
        {
            int level = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel;
            AppFacade.Instance.GetDataManager().PiggyBankData.AccountAnimationLevel = level;
            AppFacade.Instance.GetDataManager().PiggyBankData.FlowerScore = star;
            DialogController.instance.ShowDialog(DialogType.PiggyBankAccountDialog, DialogShow.REPLACE_CURRENT, null);
        }
        else
        {
            OnPiggyBankFinish();
        }
    }

    /// <summary>
    /// A rank is 1 plus the number of other friends whose score is above the total. For example,
    /// with friends at 500, 310 and 200, oldScore 300 and newScore 320, the old rank is 3 and the
    /// new rank is 2. The player's own ID is left out of the count. The list passed on is sorted
    /// ascending and is given only when more than one other friend exists. Any exception hides the
    /// friend component and logs its stack trace.
    /// </summary>
    private void DoFriendsAnimator()
    {   
        try
        {
            // Skips the friend animation only when Firebase is not logged in and the friend
            // download has also not finished.
            if (!AppFacade.Instance.GetFireBaseManager().isLogIn
            && !AppFacade.Instance.GetDataManager().FireBaseData.FireBaseFriendDownLoadFinished)
            {
                return;
            }

            List<FBFriendItem> allPassed = CUtils.GetOrderedFriends();
            List<FBFriendItem> otherFrens = new List<FBFriendItem>();

            for (int i = 0; i < allPassed.Count; i++)
            {
                if (allPassed[i].id != AppFacade.Instance.GetDataManager().FireBaseData.FBUserID)
                {
                    otherFrens.Add(allPassed[i]);
                }
            }

            List<FBFriendItem> findoldcount = otherFrens.FindAll(x => x.GetScore() > oldScore);
            List<FBFriendItem> findnewcount = otherFrens.FindAll(x => x.GetScore() > newScore);
            List<FBFriendItem> orderByfb = otherFrens.OrderBy(x => x.GetScore()).ToList();

            if (orderByfb.Count > 1)
            {
                _winFriendComp.StartFunc(findoldcount.Count + 1, findnewcount.Count + 1, orderByfb);
            }
            else
            {
                _winFriendComp.StartFunc(1, 1, null);
            }
        }
        catch (Exception ex)
        {
            _winFriendComp.gameObject.SetActive(false);
            Debug.LogError(ex.StackTrace);
        }
    }

    /// <summary>
    /// On a sub-world's last level, the video button group replaces the single next button when a
    /// sub-world video is ready and levels remain. Otherwise the coin next button is shown (only
    /// while levels remain) and a reward video is preloaded. On isLastLevel the score count-up
    /// starts, and the level activity gains one step.
    /// </summary>
    private void CheckUnlock()
    {
        if (isSubWorldLastLevel && isLastLevel)
        {
            if (AppFacade.Instance.GetAdManager().SubWorldVideoIsAvailable()
                && !AppFacade.Instance.GetDataManager().LevelData.HasPassAllLevel())
            {
                NextVideoButtonGroup.SetActive(true);
                NextButton.SetActive(false);
                Btn_Video.GetComponentInChildren<Text>().text = "6  X ";
            }
            else//正常播放
            {
                if (!AppFacade.Instance.GetDataManager().LevelData.HasPassAllLevel())
                    SingleNextButtonCoins.gameObject.SetActive(true);
                AppFacade.Instance.GetAdManager().LoadRewardVideo();
            }
        }

        if (isLastLevel)
        {
            StartCoroutine(DoProgressBarIncrease());
            AppFacade.Instance.GetDataManager().CurrentActivityData.PlayerIncreaseActivityProgress(ActivityEnum.Level, 1);
        }
    }

    /// <summary>
    /// The 2.1 s wait lets the panel fade in, and it lets the rest of Start set oldScore and
    /// newScore before the tween reads them. The total is shown in green while it counts over 0.8
    /// s. At the end it is drawn plainly and shrinks back to 0.77 scale.
    /// </summary>
    IEnumerator DoProgressBarIncrease()
    {
        yield return new WaitForSeconds(2.1f);

        Sound.instance.Play(Sound.Others.WinAddScore);
        DOTween.To(() => oldScore, x => oldScore = x, newScore, 0.8f).OnUpdate(() =>
        {
            TotalText.text = "<color=#72FF03>" + oldScore + "</color>";
        }).OnComplete(() =>
        {
            TotalText.text = oldScore.ToString() + string.Empty;
            TotalText.transform.DOScale(0.77f, 0.2f);
        }).OnStart(() =>
        {
            TotalText.transform.DOScale(1.1f, 0.2f);
            TotalText.text = "<color=#72FF03>" + oldScore + "</color>";
        });
    }

    /// <summary>
    /// All three buttons are disabled first, so a second tap cannot start either path again. The ad
    /// level is taken from the unlock level.
    /// </summary>
    public void NextClick()
    {
        Debug.Log("+++ WinDialog.NextClick");
        Adunion4Unity.Instance.HiddenVideoIcon();
        Btn_Next.interactable = false;
        Btn_GroupNext.interactable = false;
        Btn_Video.interactable = false;

        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.OnHideScoreSlide);
        rubyButton.enabled = false;

        int absLevel = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel;
        
        AppFacade.Instance.GetAdManager().SetGameLevel(absLevel);

        // The sub-world path leaves closing the panel and loading Map to CoinsFly. The coins start
        // from whichever button group is visible.
        if (isSubWorldLastLevel && isLastLevel)
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            _gameAniComp.RubyBalanceSlideAtOnce(true);
            if (NextVideoButtonGroup.activeSelf)
                StartCoroutine(CoinsFly(ButtonGroupCoins));
            else
                StartCoroutine(CoinsFly(SingleNextButtonCoins));
        }
        else
        {
            // At unlock level 10, the interstitial variant that ignores its usual conditions is
            // used.
            if (absLevel == 10)
                AppFacade.Instance.GetAdManager().ShowInterstitialIgnoreCondition("complete");
            else
                AppFacade.Instance.GetAdManager().ShowInterstitial("complete");

            Close();
            AppFacade.Instance.GetSceneLoadManager().LoadSceneAsync("PlayScene", UnityEngine.SceneManagement.LoadSceneMode.Single);
            Sound.instance.Play(Sound.Others.EnterGame);
            AppFacade.Instance.GetDataManager().ProcessData.Show13UserGuid = false;
        }
        // Runs on both paths, even while the coin coroutine is still running.
        MonoSingleton<StaticUI>.Instance.isWinDialogShowing = false;
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ShowBanner);
    }

    /// <summary>
    /// Only the video button is disabled here. The ad manager's reward video handles the rest.
    /// </summary>
    public void VideoButtonClick()
    {
        Debug.Log("+++ WinDialog.VideoButtonClick");
        Btn_Video.interactable = false;

        Sound.instance.PlayButton(Sound.Button.Default);
        AppFacade.Instance.GetAdManager().ShowSubworldRewardVideo();
    }

    /// <summary>
    /// Ten coins fly along a path bent through a middle point from the button to the coin counter.
    /// The gaps between coins grow from 0.06 s to 0.15 s, about 1.05 s in all. The 25 coins are
    /// credited once, after the sixth coin (i == 5). After the loop the panel closes and the
    /// balance display is released. Map loads only for a sub-world's last level, with the guide
    /// flag set.
    /// </summary>
    IEnumerator CoinsFly(Transform coins)
    {
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.RubyBalanceSet, true, true);

        Transform endPos = AdsOnSaleIconCtrl.instance.coinTransform;
        Vector3 middle = CUtils.GetMiddlePoint(coins.position, endPos.position, -0.4f);
        Vector3[] v = new Vector3[]
        { coins.position, middle, endPos.position };

        for (int i = 0; i < 10; ++i)
        {
            var rubyFlyItem = Instantiate(rubyFly);
            rubyFlyItem.GetComponent<RubyFly>().DelayDestroy(1.0f);
            rubyFlyItem.transform.position = v[0];
            rubyFlyItem.transform.localScale = 0.2f * Vector3.one;
            Sound.instance.Play(Sound.Others.GetCoin);
            rubyFlyItem.transform.DOScale(0.2f, 0.3f);
            rubyFlyItem.transform.DOPath(v, 1.0f, PathType.Linear, PathMode.Full3D);

            yield return new WaitForSeconds(0.06f + 0.01f * i);
            if (i == 5)
            {
                AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(25);
            }
        }

        Close();
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.RubyBalanceSet, false, false);
        if (isSubWorldLastLevel)
        {
            AppFacade.Instance.GetDataManager().ProcessData.Show13UserGuid = true;
            AppFacade.Instance.GetSceneLoadManager().LoadSceneAsync("Map", UnityEngine.SceneManagement.LoadSceneMode.Single);
        }
    }

    /// <summary>
    /// With both an animator and a hiding clip, DoClose is scheduled for after the clip's length.
    /// Otherwise the panel deactivates at once.
    /// </summary>
    public void Close()
    {
        if (!isShowing)
        {
            return;
        }

        isShowing = false;

        if (anim != null && hidingAnimation != null)
        {
            anim.SetTrigger("hide");
            Timer.Schedule(this, hidingAnimation.length, DoClose);
        }
        else
        {
            DoClose();
        }
    }

    private void DoClose()
    {
        isShowing = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns true when there is no animator, or when base layer 0 is in a state named Idle.
    /// </summary>
    public bool IsIdle()
    {
        if (anim != null)
        {
            info = anim.GetCurrentAnimatorStateInfo(0);

            return info.IsName("Idle");
        }

        return true;
    }

    private void OnPiggyBankFinish()
    {
        ShowWinDialog();
    }

    /// <summary>
    /// Shows the next button and refreshes the Facebook and rank data. It is reached either
    /// straight from AppearProgress or through the piggy bank finish event.
    /// </summary>
    private void ShowWinDialog()
    {
        Debug.Log("+++ ShowWinDialog");
        AdVedioCallBack.Instance.DoDelay("12");
        Adunion4Unity.Instance.ShowVideoIcon("50coins_icon");
        AdVedioCallBack.videoType = AdVedioCallBack.Video.WinPanel;
        winNextButton.DOFade(1f, 0.5f);
        nextButtonAni.enabled = true;
        winNextButton.interactable = true;
        UpdateFBData();
    }

    /// <summary>
    /// Uses the IAP list already showing, falling back to the store config's list for this store ID
    /// and piggy bank level. A missing config or an empty list returns false. The first item's
    /// adjust and limit coins pick the state; Int32.Parse throws if they are not numbers. Empty,
    /// Little and AboveLimit play whenever the bank is active. Full plays only if at least
    /// settlementinterval levels have passed since the last showing: at current level 30 with
    /// interval 5, a last level of 25 plays and 27 does not.
    /// </summary>
    private bool IsPlayPiggyBankAnimation()
    {
        // 银行信息.
        PiggyBankData piggyBankData = AppFacade.Instance.GetDataManager().PiggyBankData;
        BusinessData businessData = AppFacade.Instance.GetDataManager().BusinessData;
        string locale = AppFacade.Instance.GetDataManager().ShopData.StoreId;
        IapStore storeConfig = businessData.ConfigData.IapStore;
        if(storeConfig == null)
        {
            return false;
        }
        
        int piggybankLevel = piggyBankData.Level;
        int currentLevel = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel;
        int lastShowPiggyBankAccountLevel = piggyBankData.AccountAnimationLevel;

        List<IapItem> iapItems = piggyBankData.ShowingIapList;
        if (iapItems == null || iapItems.Count == 0)
        {
            iapItems = storeConfig.GetPiggyBankIapItem(locale, piggybankLevel);
        }

        if (iapItems == null || iapItems.Count == 0)
        {
            return false;
        }

        int piggybankAdjustCoins = System.Int32.Parse(iapItems[0].piggybankadjustcoins);
        int piggybankLimitCoins = System.Int32.Parse(iapItems[0].piggybanklimitcoins);
        
        bool flower = piggyBankData.IsActive;
        PiggyBankData.State state = piggyBankData.GetCurrentState(piggybankAdjustCoins, piggybankLimitCoins);
        switch (state)
        {
            case PiggyBankData.State.Empty:
            case PiggyBankData.State.Little:
            case PiggyBankData.State.AboveLimit:
                {
                    return flower;
                }
            case PiggyBankData.State.Full:
                {
                    return flower && !(currentLevel - lastShowPiggyBankAccountLevel < System.Convert.ToInt32(iapItems[0].settlementinterval));
                }
        }
        return false;
    }

    /// <summary>
    /// Hides the video icon, then passes the completed video on to the ad manager.
    /// </summary>
    public void VideoCallBack_1()
    {
        Adunion4Unity.Instance.HiddenVideoIcon();
        AppFacade.Instance.GetAdManager().VideoCallBack_2();
    }

    /// <summary>
    /// Polled every frame; on any frame the icon-area check passes, it shows the video ad and
    /// registers VideoCallBack_1.
    /// </summary>
    public void Update()
    {
        if (Adunion4Unity.Instance.CheckInVideoIconArea())
        {
            Adunion4Unity.Instance.ShowVideoAd("14");
            AdVedioCallBack.Instance.SetCallback(VideoCallBack_1);
        }
    }
}
}
