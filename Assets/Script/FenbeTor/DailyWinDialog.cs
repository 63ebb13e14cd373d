/*
 * Win dialog for the daily challenge. In Start it records the day's caught-flower count and adds
 * this run's score to the total, updates the friend ranking and Firebase data, and then runs
 * staged coroutines. Those coroutines fade in the UI pieces, count the total score up and reveal
 * one star per caught flower. WinScoreCalculate has to run before DoFriendsAnimator and
 * DoProgerssBarIncrease, because it fills num, oldScore and newScore, which they read. NextButton
 * flies five coins to the coin display, credits 25 coins, closes the dialog and starts loading the
 * map scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using Facebook.Unity;


namespace FenbeTor
{
    public class DailyWinDialog : MonoBehaviour
    {
        public MultiLanguage[] multiLanguage;
        public Animator anim;
        public AnimationClip hidingAnimation;
        public DialogType dialogType;
        /// <summary>
        /// Set in BaseStart and cleared by Close, so a second Close call does nothing.
        /// </summary>
        private bool isShowing;
        private AnimatorStateInfo info;
        public Sprite yellow_star;
        public Sprite white_star;
        public Image[] stars;
        public Text GetFlowersText;
        public Text GetCoinsText;
        public winFriendComp _winFriendComp;
        public GameAniComp _gameAniComp;
        /// <summary>
        /// The number of flowers caught in this daily run; it sets how many stars appear and what
        /// is saved for today.
        /// </summary>
        private int num;
        public Text LevelText;
        public Text TotalText;
        public Animator ani;
        public Animator nextButtonAni;
        public ParticleSystem winFlowerPar;
        public Button rubyButton;

        /// <summary>
        /// Index 0 is empty so that DateTime.Month, which runs from 1 to 12, can index the array
        /// directly.
        /// </summary>
        private string[] monthName = new string[] { string.Empty, "January","February","March","April","May ","June ","July",
"August ","September","October ","November","December" };

        [Header("通关次序出现UI引用")]
        public Text dailyDateData;
        public CanvasGroup dailyScore;
        public CanvasGroup dailyCoreArea;
        public CanvasGroup dailyNextButton;
        public CanvasGroup dailyFBRegionPart;

        DailyProgressBar dailyProgressBar;
        int endscore;
        int startScore;
        /// <summary>
        /// oldScore is the total before this run and newScore the total after. oldScore is also the
        /// value the count-up tween writes, so it ends equal to newScore.
        /// </summary>
        int oldScore;
        int newScore;
        [Space]
        public Transform coinsStartTrans;
        public Transform rubyBalance;
        public GameObject rubyFly;

        void Start()
        {
            anim.SetTrigger("show");
            // WinScoreCalculate, called just below, needs this reference.
            dailyProgressBar = FindObjectOfType<DailyProgressBar>();

            BaseStart();

            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ComboStateShow, false, 0);
            WinScoreCalculate();

            // DoFriendsAnimator is called again from AppearProgress, so the friend component is
            // started twice.
            DoFriendsAnimator();
            UpdateFBData();

            StartCoroutine(AppearProgress());
            StartCoroutine(DoProgerssBarIncrease());
            Sound.instance.Play(Sound.Others.PanelShow);

            AppFacade.Instance.GetDataSyncManager().OnCompleteLevel();
        }

        void BaseStart()
        {
            GetComponent<Canvas>().worldCamera = Camera.main;
            for (int i = 0; i < multiLanguage.Length; ++i)
            {
                multiLanguage[i]._Text.text = Language.Get(multiLanguage[i].key);

            }
            isShowing = true;
        }
        /// <summary>
        /// With no animator or no hide clip, the dialog deactivates at once; otherwise it waits for
        /// the clip's length.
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

        void DoClose()
        {
            isShowing = false;
            this.gameObject.SetActive(false);
        }

        public bool IsIdle()
        {
            // Reports true when there is no animator; otherwise checks for the Idle state on layer
            // 0.
            if (anim != null)
            {
                info = anim.GetCurrentAnimatorStateInfo(0);
                return info.IsName("Idle");
            }
            else
            {
                return true;
            }
        }


        void UpdateFBData()
        {
            // Only runs when logged in with an ID longer than 2 characters. The player's own entry
            // is removed and then added back so the friend list shows the updated data.
            if (FB.IsLoggedIn && AppFacade.Instance.GetDataManager().FireBaseData.FBUserID.Length > 2)
            {
                AppFacade.Instance.GetFireBaseManager().UploadMyData();
                FaceBookManager.RemoveFriendItem(AppFacade.Instance.GetDataManager().FireBaseData.FBUserID);
                AppFacade.Instance.GetFireBaseManager().AddMyItem2FriendList();
            }
        }

        void WinScoreCalculate()
        {
            // The old total must be read before endscore is added further down.
            oldScore = PlayerScore.All_PlayerScore;
            num = dailyProgressBar.GetCurrentCatchedNums();
            endscore = PlayerScore.Playerscore;
            GetFlowersText.text = "x" + dailyProgressBar.getLengthA();
            // The fixed 25 here matches the amount credited in ClaimCoroutine.
            GetCoinsText.text = "x" + 25;

            AppFacade.Instance.GetDataManager().ProcessData.dailyGetStar = num;
            ReportDataManager.PlayerDailywin(num);

            SaveTodayData();
            dailyProgressBar.Win();

            AppFacade.Instance.GetDataManager().RankData.Previouslevel++;

            PlayerScore.All_PlayerScore += endscore;

            newScore = PlayerScore.All_PlayerScore;

            // In the same Start call, DoProgerssBarIncrease sets this text back to oldScore before
            // it counts up.
            TotalText.text = PlayerScore.All_PlayerScore.ToString();
            // Example: on March 5 this shows the month name, a space, and 5.
            LevelText.text = monthName[DateTime.Now.Month] + " " + DateTime.Now.Day;

        }
        void SaveTodayData()
        {
            DateTime time = DateTime.Now;
            // Stores the caught count under today's local year, month and day.
            CUtils.SetDailyStars(time.Year, time.Month, time.Day, dailyProgressBar.GetCurrentCatchedNums());
        }
        /// <summary>
        /// After the date, score, core area and friends fade in at 0.1s steps, particles play at
        /// about 1.0s. Shake and stars follow at about 1.92s, and the next button is enabled at
        /// about 4.02s.
        /// </summary>
        IEnumerator AppearProgress()
        {
            dailyScore.transform.localScale = new Vector3(1.3f, 1.3f, 1);
            yield return new WaitForSeconds(0.1f);
            dailyDateData.DOFade(1f, 0.2f);
            yield return new WaitForSeconds(0.1f);
            dailyScore.DOFade(1f, 0.2f);
            yield return new WaitForSeconds(0.1f);
            dailyCoreArea.DOFade(1f, 0.2f);
            yield return new WaitForSeconds(0.1f);
            DoFriendsAnimator();
            dailyFBRegionPart.DOFade(1f, 0.2f);
            yield return new WaitForSeconds(0.6f);
            winFlowerPar.Play();
            dailyScore.transform.DOScale(1.4f, 0.2f);
            yield return new WaitForSeconds(0.92f);
            ani.enabled = true;
            ani.SetTrigger("Shake");
            _winFriendComp.StartOverAnimation();
            StartCoroutine(DoWinStar());
            yield return new WaitForSeconds(2.1f);
            dailyNextButton.DOFade(1f, 0.5f);
            nextButtonAni.enabled = true;
            dailyNextButton.interactable = true;

        }
        void DoFriendsAnimator()
        {
            try
            {
                // Returns only when both checks fail: not logged in and the friend download not
                // finished.
                if (!AppFacade.Instance.GetFireBaseManager().isLogIn && !AppFacade.Instance.GetDataManager().FireBaseData.FireBaseFriendDownLoadFinished)
                {
                    return;
                }

                var allFriends = CUtils.GetOrderedFriends();
                var notSelfFriends = new List<FBFriendItem>();
                foreach (var item in allFriends)
                {
                    if (item.id != AppFacade.Instance.GetDataManager().FireBaseData.FBUserID)
                    {
                        notSelfFriends.Add(item);
                    }
                }

                // Rank is the number of friends with a higher score, plus 1. For example, with
                // friends at 500, 300 and 100, an old total of 200 gives rank 3 and a new total of
                // 400 gives rank 2.
                var positiveArea = notSelfFriends.FindAll(x => x.GetScore() > oldScore);
                var positiveArea2 = notSelfFriends.FindAll(x => x.GetScore() > newScore);
                var items = notSelfFriends.OrderBy(x => x.GetScore()).ToList();


                // With one other friend or none, ranks 1 and 1 are passed along with a null list.
                if (items.Count > 1)
                {
                    _winFriendComp.StartFunc(positiveArea.Count + 1, positiveArea2.Count + 1, items);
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

        IEnumerator DoProgerssBarIncrease()
        {
            TotalText.text = string.Format("{0}", oldScore);
            // Waits 2.1s, then tweens from the old total to the new one over 0.8s, showing colored
            // text while it counts.
            yield return new WaitForSeconds(2.1f);

            Sound.instance.Play(Sound.Others.WinAddScore);
            DOTween.To(() => oldScore, x => oldScore = x, newScore, 0.8f).OnUpdate(() =>
            {
                TotalText.text = "<color=#72FF03>" + oldScore + "</color>";

            }).OnComplete(() =>
            {
                TotalText.text = oldScore + string.Empty;

                TotalText.transform.DOScale(0.77f, 0.2f);
            }).OnStart(() =>
            {
                TotalText.transform.DOScale(1.1f, 0.2f);
                TotalText.text = "<color=#72FF03>" + oldScore + "</color>";
            });
        }




        IEnumerator DoWinStar()
        {
            // Star i appears 0.5s after the previous one, so 3 caught flowers finish after 1.5s.
            for (int i = 0; i < num; i++)
            {
                yield return new WaitForSeconds(0.5f);
                stars[i].gameObject.SetActive(true);
            }
        }

        public void NextButton()
        {
            // Turning off interaction straight away stops a second claim.
            dailyNextButton.interactable = false;
            _gameAniComp.RubyBalanceSlideAtOnce(true);
            StartCoroutine(ClaimCoroutine());
            Sound.instance.PlayButton(Sound.Button.Default);
            StaticUI.Instance.isWinDialogShowing = false;
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ShowBanner);
        }

        IEnumerator ClaimCoroutine()
        {
            // This event is raised with true, true before the coins fly and with false, false
            // after the credit.
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.RubyBalanceSet, true, true);
            rubyButton.enabled = false;

            Transform targetRubyBalance = AdsOnSaleIconCtrl.instance.coinTransform;
            Vector3 middle = coinsStartTrans.position.GetMiddlePoint(targetRubyBalance.position, -0.4f);
            Vector3[] paths = new Vector3[] { coinsStartTrans.position, middle, targetRubyBalance.position };
            for (int i = 0; i < 5; ++i)
            {
                GameObject gameObj = Instantiate(rubyFly);
                gameObj.transform.position = paths[0];
                gameObj.transform.localScale = 0.5f * Vector3.one;
                Sound.instance.Play(Sound.Others.GetCoin);
                gameObj.transform.DOScale(0.2f, 0.3f);
                // Because the tween is speed-based, 30 means units per second, so the flight time
                // depends on the distance.
                gameObj.transform.DOPath(paths, 30).SetSpeedBased().OnComplete(() =>
                {
                    Destroy(gameObj);
                });

                yield return new WaitForSeconds(0.1f);
            }

            // The 25 coins are credited once the fifth coin is spawned, about 0.5s after the claim
            // starts, without waiting for the coins to land.
            AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(25);

            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.RubyBalanceSet, false, false);

            Close();
            // The scene load starts immediately after Close, without waiting for the hide
            // animation.
            AppFacade.Instance.GetSceneLoadManager().LoadSceneAsync(WordScene.MapScene);
        }

    }
}
