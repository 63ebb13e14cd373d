/*
 * Tracks the bonus words found in the current level and animates each new one. Init loads the
 * level's saved bonus words and subscribes to the reward-claim event. CheckIfWordHasFind then
 * decides for each submitted word whether it is a repeat, which flashes a message, or new. A new
 * word is saved by AddNewExtraWord, which raises progress, and TextFly then animates it into the
 * book. When that flight ends, the reward check runs and, on the last level, ShowComboNum flies a
 * score sprite to the score flower.
 */
using SimpleJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EventUtil;
using DG.Tweening;
using UnityEngine.UI;
using System.Linq;

public class ExtraWordComponent : MonoBehaviour
{
    public List<string> extraWords = new List<string>();
    public GameObject existMessage;
    public AddScoreSprite addScoreSprite;
    public Sprite[] scoreSpriteList;
    public Transform beginPoint;
    public Transform endPoint;
    public ParticleSystem bookParticle;
    public Image fillImage;
    public GameObject extraWordCanvasObj;
    public Button extraWordButton;
    public GameObject Slider;
    public Animator BonusIconAni;
    public Transform coinsStartTrans;
    public GameObject BonusWordFullEffect;
    public ExtraWordBox extraWordBox;
    [HideInInspector]
    public ScorePack scorePack;

    private int world;
    private int subWorld;
    private int level;
    private CanvasGroup existMessageCG;
    private bool isMessageShowing;
    private Text flyText;
    private int findextrawords;

    public void SetObjectActive(bool isactive)
    {
        extraWordCanvasObj.SetActive(isactive ? true : false);
    }

    public void ShowExtraWord(bool show)
    {
        extraWordCanvasObj.SetActive(show);
    }

    public void ShowExtrawordDialog()
    {
        DialogController.instance.ShowDialog(DialogType.ExtraWord, null);
    }

    /// <summary>
    /// Pulses the slider wider, then back, holds for one second, pulses again and collapses it to
    /// zero width. The button stays disabled for the whole chain, about 2.4 s, so a click cannot
    /// restart it partway through.
    /// </summary>
    public void ShowSlider() 
    {
        extraWordButton.interactable = false;
        Slider.transform.DOScaleX(1.05f, 0.5f).OnComplete(() =>
        {
            Slider.transform.DOScaleX(1.00f, 0.3f).OnComplete(() =>
            {
                Slider.transform.DOScaleX(1.05f, 0.3f).SetDelay(1f).OnComplete(() =>
                {
                    Slider.transform.DOScaleX(0f, 0.3f).OnComplete(() =>
                    {
                        extraWordButton.interactable = true;
                    });
                });             
            });
        });
    }

    /// <summary>
    /// Must run before any word is checked: it sets the level coordinates used when saving and
    /// caches the CanvasGroup that ShowMessage fades.
    /// </summary>
    public void Init()
    {
        // Init extra words count
        findextrawords = 0;
        world = AppFacade.Instance.GetDataManager().LevelData.CurrentWorld;
        subWorld = AppFacade.Instance.GetDataManager().LevelData.CurrentSubWorld;
        level = AppFacade.Instance.GetDataManager().LevelData.CurrentLevel;
        // ToList builds a new list, so words added here reach storage only through SetExtraWords.
        extraWords = AppFacade.Instance.GetDataManager().PlayerData.GetExtraWords(world, subWorld, level).ToList();
        findextrawords = extraWords.Count;

        existMessage.SetActive(false);
        existMessageCG = existMessage.GetComponent<CanvasGroup>();

        // Paired with the removal in OnDestroy; claiming a reward re-checks whether progress still
        // meets the target.
        EventDispatcher.AddEventListener(GlobalEvents.ClaimBonusWordReward, CheckBonusWordStatus);
    }

    void OnDestroy()
    {
        EventDispatcher.RemoveEventListener(GlobalEvents.ClaimBonusWordReward, CheckBonusWordStatus);
    }

    /// <summary>
    /// After 0.2 s, spawns a score sprite 50 units left of the canvas center, fades it in and
    /// drifts it down, then flies it along a curve to scoreFlowerTrans. The word's score is added
    /// and the sound played only when that flight ends.
    /// </summary>
    IEnumerator ShowComboNum(string word)
    {
        AddScoreSprite go;
        Transform tf;
        Image sr;
        yield return new WaitForSeconds(0.2f);

        go = Instantiate(addScoreSprite, extraWordCanvasObj.transform);
        go.transform.localPosition = Vector3.zero - new Vector3(50, 0, 0);
        sr = go.GetImage();
        tf = go.transform;

        // Words under four letters use sprite 0, and longer ones use the length minus 3, so a
        // 4-letter word gets sprite 1 and a 6-letter word gets sprite 3. The array must therefore
        // reach the index of the longest word.
        if (word.Length < 4) {
            sr.sprite = scoreSpriteList[0];
        }
        else {
            sr.sprite = scoreSpriteList[word.Length - 3];
        }

        tf.DOScale(1f, 0.3f);
        tf.DOLocalMove(new Vector3(tf.localPosition.x - 20, tf.localPosition.y - 60, 0), 0.3f).SetEase(Ease.Linear);
        sr.DOFade(1f, 0.3f).OnComplete(() =>
        {
            tf.DOScale(1.1f, 0.3f);
            tf.DOLocalMoveY(tf.localPosition.y - 8, 0.3f).SetEase(Ease.Linear).OnComplete(() => 
            {
                tf.DOLocalMoveY(tf.localPosition.y - 32, 0.3f).SetEase(Ease.Linear);
                sr.DOFade(0, 0.3f).OnComplete(() => 
                {
                    tf.DOScale(0.4f, 0.5f);
                    // The computed middle point gives the Catmull-Rom path a third waypoint
                    // between the sprite and the score flower.
                    Vector3 middlePoint = CUtils.GetMiddlePoint(tf.position, scoreFlowerTrans.position, -0.4f);
                    Vector3[] lists = new Vector3[] { tf.position, middlePoint, scoreFlowerTrans.position };
                    tf.DOPath(lists, 0.4f, PathType.CatmullRom).OnComplete(() => 
                    {
                        scorePack.PackScale();
                        PlayerScore.ExtraWord(word);
                        StartCoroutine(go.DestroySelf());
                        Sound.instance.Play(Sound.Others.ScoreGet);
                    });
                });
            });
        });
    }

    public GameObject TextGameObject;
    public Transform scoreFlowerTrans;
    public DOTweenPath path;
    public Transform FlytextRooTransform;
    public RectTransform imageBackground;
    /// <summary>
    /// Spawns a copy of TextGameObject under the fly root, scales it up and sends it to the center
    /// with effects. It then follows the waypoints of path with a 0.5 s delay, and compelte runs
    /// when the path ends.
    /// </summary>
    private void TextFly(string word,System.Action compelte)
    {
        try
        {
            // An empty word returns here without calling compelte.
            if (word.Length == 0)
                return;
            GameObject fly = Instantiate(TextGameObject);

            fly.transform.SetParent(FlytextRooTransform);
            fly.transform.localPosition = Vector3.zero;
            fly.transform.localScale = new Vector3(0.75f,0.75f,0.75f);
            fly.GetComponent<FlyText>().SetWord(word, imageBackground.sizeDelta.x);
            fly.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.4f);

            // The path's waypoints are copied to an array before the flight tween is created.
            Vector3[] lists = path.wps.ToArray();
            fly.GetComponent<FlyText>().DoGoCenter(() =>
            {
                fly.GetComponent<FlyText>().ShowEffects();
            },
            () => {
                fly.GetComponent<FlyText>().EffectDoRotate();
                fly.transform.DOPath(lists, 0.6f, PathType.CatmullRom, PathMode.Full3D, 10)
                            .SetEase(Ease.InQuad).SetDelay(0.5f).Play().OnComplete(() =>
                            {
                                fly.GetComponent<FlyText>().EffectDoScaleZero();
                                compelte();
                                Sound.instance.Play(Sound.Others.ExtraCollect);
                            });
            });
        }
        catch (System.Exception ex)
        {
            // Any failure during setup is logged and compelte still runs, so the caller's
            // follow-up work, re-showing the particle and checking the reward, still happens.
            TalvoZa.Log.Error(ex.StackTrace);
            compelte();
        }
    }

    public bool CheckIfWordHasFind(string word) {
        // The first call ever shows the bonus panel, starts the Bonus guide and sets the flag, so
        // this happens only once.
        if (!CPlayerPrefs.HasKey("Unlock_ExtraWord")) {
            ShowExtraWord(true);
            LevelMaster.instance.userGuide.InitUserGuide(FenbeTor.UserGuid.GuideType.Bonus);
            CPlayerPrefs.SetBool("Unlock_ExtraWord", true);
        }

        // Returns true for a repeat; isMessageShowing keeps overlapping repeats from restarting
        // the fade.
        if (extraWords.Contains(word)) {
            if (!isMessageShowing) {
                isMessageShowing = true;
                ShowMessage();
            }
            return true;
        }
        else {
            // The word is saved and counted before the flight, so progress is already updated when
            // the completion callback checks the target.
            AddNewExtraWord(word);   
            // The book particle stays off during the flight and is turned back on in the callback.
            bookParticle.gameObject.SetActive(false);
            TextFly(word,() =>
            {

                bookParticle.gameObject.SetActive(true);
                if (AppFacade.Instance.GetDataManager().LevelData.IsLastLevel()) {
                    StartCoroutine(ShowComboNum(word));
                }
                CheckBonusWordStatus();
                BonusIconAni.SetTrigger("Show");
            });
            return false;
        }
    }
    /// <summary>
    /// Triggers the reward box once progress has reached the target, for example 10 of 10. Runs
    /// after each flight and on the claim event.
    /// </summary>
    void CheckBonusWordStatus() {
        if (AppFacade.Instance.GetDataManager().PlayerData.ExtraProgress >= AppFacade.Instance.GetDataManager().PlayerData.ExtraTarget) {
            extraWordBox.GetExtraWordReward();
        }
    }

    /// <summary>
    /// Fades in over 0.3 s, holds for 0.5 s and fades out over 0.3 s. The object stays active at
    /// alpha 0, and the flag clears only at the very end.
    /// </summary>
    void ShowMessage() {
        existMessage.SetActive(true);
        existMessageCG.alpha = 0;
        existMessageCG.DOFade(1, 0.3f).OnComplete(() =>
        {
            existMessageCG.DOFade(0, 0.3F).SetDelay(0.5f).OnComplete(()=> 
            {
                isMessageShowing = false;
            });
        });
    }

    /// <summary>
    /// Ensures a nonzero target exists, using FirstTargetCount when no "extra_target" key is stored
    /// or when the target is 0. It then appends the word, writes the whole list back for this
    /// level, and adds one to both progress and the running total.
    /// </summary>
    public void AddNewExtraWord(string word)
    {
        // Set the target!
        if (!CPlayerPrefs.HasKey("extra_target")) {
            if (AppFacade.Instance.GetDataManager().PlayerData != null && AppFacade.Instance.GetDataManager().SourceData != null && AppFacade.Instance.GetDataManager().SourceData.extraWordData != null) {
                AppFacade.Instance.GetDataManager().PlayerData.ExtraTarget = AppFacade.Instance.GetDataManager().SourceData.extraWordData.FirstTargetCount;
            }
            else {
                TalvoZa.Log.Error("Error AddNewExtraWord");
            }
        }

        if (AppFacade.Instance.GetDataManager().PlayerData.ExtraTarget == 0) {
            if (AppFacade.Instance.GetDataManager().PlayerData != null && AppFacade.Instance.GetDataManager().SourceData != null && AppFacade.Instance.GetDataManager().SourceData.extraWordData != null) {
                AppFacade.Instance.GetDataManager().PlayerData.ExtraTarget = AppFacade.Instance.GetDataManager().SourceData.extraWordData.FirstTargetCount;
            }
            else {
                TalvoZa.Log.Error("Error AddNewExtraWord");
            }
        }

        if (extraWords != null) {
            extraWords.Add(word);
            AppFacade.Instance.GetDataManager().PlayerData.SetExtraWords(world, subWorld, level, extraWords.ToArray());
            AppFacade.Instance.GetDataManager().PlayerData.ExtraProgress += 1;
            AppFacade.Instance.GetDataManager().PlayerData.TotalExtraAdded += 1;
        }
    }
}
