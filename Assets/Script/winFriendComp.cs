/*
 * Shows the player's place among Facebook or Firebase friends on the win screen and animates the
 * player overtaking them. Start decides whether the panels show at all and records the header's
 * resting x. StartFunc stores the start rank, end rank and friend list, and SetStartStatus fills a
 * row of reusable cards around the player's start place. StartOverAnimation then runs StartMove,
 * which tweens the header row left and calls MoveUpdate on every tween update; MoveUpdate recycles
 * one card per 200-unit step and counts the shown rank down. StartFunc must run before
 * StartOverAnimation, because both coroutines read the ranks, list and slot indexes it sets.
 */
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EventUtil;
using TalvoZa;
using UnityEngine.UI;

public class winFriendComp : MonoBehaviour
{
    [Header("面板组件")]
    public GameObject loginPanel;
    public GameObject notLoginPanel;
    public GameObject selfWinInfo;
    [Space()]
    public Transform header;
    public winInfoScripts selfInfo;
    public winInfoScripts[] winInfoList;
    public Animator selfAnimation;
    public ParticleSystem selfWinPar;
    public RawImage bgImage;

    private int overCount;                  //超了多少位
    /// <summary>
    /// Also counts the recycle steps taken so far; MoveUpdate uses it for the scroll threshold, the
    /// card slot and the new card's x.
    /// </summary>
    private int firstIndex;                 //实际元素个数
    private int infoCardIndex;              //remove后增加值

    /// <summary>
    /// Header's local x at Start; MoveUpdate measures its 200-unit scroll steps from here.
    /// </summary>
    private float startX;

    private List<FBFriendItem> _friend;
    /// <summary>
    /// A smaller number is a higher place: the overtake animation only runs when the end rank is
    /// below the start rank.
    /// </summary>
    private int _startRank;
    private int _endRank;

    /// <summary>
    /// Cards are reused in a ring of this size; firstIndex mod cardCount picks the card MoveUpdate
    /// moves.
    /// </summary>
    private const int cardCount = 4;

    /// <summary>
    /// One slot per place in a ranking of Friend.Count + 1 entries; slot i stands for rank Length -
    /// i, and only the player's start slot is set to 1.
    /// </summary>
    private int[] indexArray;

    /// <summary>
    /// Next ranking slot whose friend goes onto a card; SetStartStatus starts it at the player's
    /// slot and MoveUpdate advances it once per step.
    /// </summary>
    private int arrayIndex;

    /// <summary>
    /// Last card filled with a friend above the player's end place; when the tween ends it gets
    /// rank _endRank + 1, as the friend just overtaken.
    /// </summary>
    private winInfoScripts optInfoCard;             //经过了的要+1处理的元素

    private bool isBreak;

    private Tweener selfTween;
    private Tweener friendsTween;

    Vector3 selfOriginPos;
    Vector3 headerOriginPos;
    Vector3[] friendInfoCardOriginPos;

    private void Start()
    {
        // Panels show only when logged in through Facebook or Firebase, friends are downloaded and
        // the player is on the newest unlocked level; in every other case all three are hidden.
        if (FB.IsLoggedIn || AppFacade.Instance.GetFireBaseManager().isLogIn)
        {
            if (AppFacade.Instance.GetDataManager().FireBaseData.FireBaseFriendDownLoadFinished && AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel == AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel)
            {
                //选中玩家信息（自己的）
                loginPanel.SetActive(true);
                notLoginPanel.SetActive(false);
                selfWinInfo.SetActive(true);

                // Read before any tween moves the header, so the step thresholds start from its
                // resting position.
                startX = header.localPosition.x;

                if (CUtils.IsIpad())
                {
                    EventDispatcher.TriggerEvent(GlobalEvents.HideBanner);
                }
            }
            else
            {
                loginPanel.SetActive(false);
                notLoginPanel.SetActive(false);
                selfWinInfo.SetActive(false);
            }
        }
        else
        {
            loginPanel.SetActive(false);
            notLoginPanel.SetActive(false);
            selfWinInfo.SetActive(false);
        }
    }

    public void FBButtonClick()
    {
        AppFacade.Instance.GetFaceBookManager().OnLoginClick();
    }

    /// <summary>
    /// Runs on each header tween update; every time the header passes another 200-unit step left of
    /// startX, with 10 units of slack, one card is recycled. Example: startX 0 and firstIndex 0
    /// fire below -190, the next step below -390. At most one step runs per call.
    /// </summary>
    void MoveUpdate()
    {
        if (header.transform.localPosition.x < (startX - (firstIndex + 1) * 200 + 10))
        {
            for (int i = 0; i < winInfoList.Length; i++)
            {
                winInfoList[i].ScaleAni();
            }

            // Ring slot for this step: step 0 reuses card 0, step 4 reuses card 0 again.
            infoCardIndex = firstIndex % cardCount;

            // As arrayIndex grows by one per step, the player's shown rank falls by one.
            selfInfo.SetNo(indexArray.Length - arrayIndex + 2);

            // Same three cases as the loop in SetStartStatus: the end slot stays empty for the
            // player, slots past it show the friend one index lower because the player now fills a
            // place, and earlier slots show the friend at its own index.
            if (arrayIndex == indexArray.Length - _endRank)
            {
                //代表原始排名命中
                winInfoList[infoCardIndex].gameObject.SetActive(false);
            }
            else if (arrayIndex > indexArray.Length - _endRank)
            {
                // Once past the last slot there is no friend left, so the card hides.
                if ((indexArray.Length - arrayIndex) > 0)
                {
                    winInfoList[infoCardIndex].gameObject.SetActive(true);
                    winInfoList[infoCardIndex].SetInfo(_friend[arrayIndex-1].score.ToString(), _friend[arrayIndex - 1].photoUrl, indexArray.Length - arrayIndex );
                }
                else
                {
                    winInfoList[infoCardIndex].gameObject.SetActive(false);
                }
            }
            else
            {
                winInfoList[infoCardIndex].gameObject.SetActive(true);
                // Rank Length - arrayIndex - 1 is this friend's place before being overtaken.
                winInfoList[infoCardIndex].SetInfo(_friend[arrayIndex].score.ToString(), _friend[arrayIndex].photoUrl, indexArray.Length - arrayIndex - 1);

                optInfoCard = winInfoList[infoCardIndex];
            }


            // Puts the card at the right end of the row so it scrolls in ahead; step 0 places it
            // at 800, step 1 at 1000.
            winInfoList[infoCardIndex].transform.localPosition = new Vector3(600 + (firstIndex + 1) * 200, 0, 0);

            arrayIndex++;
            firstIndex++;

        }
    }

    /// <summary>
    /// A null list or one with at most one entry hides all panels; otherwise the data is stored and
    /// the cards filled, but only when logged in and friends are downloaded. startRank must lie
    /// between 1 and friend.Count + 1, or indexing indexArray throws.
    /// </summary>
    public void StartFunc(int startRank, int endRank, List<FBFriendItem> friend)
    {
        if (friend == null) {
            DisableCompUI();
            return;
        }
        if (friend.Count <= 1) {
            DisableCompUI();
            return;
        }

        if (FB.IsLoggedIn || AppFacade.Instance.GetFireBaseManager().isLogIn)
        {
            if (AppFacade.Instance.GetDataManager().FireBaseData.FireBaseFriendDownLoadFinished)
            {
                _startRank = startRank;
                _endRank = endRank;
                _friend = friend;


                SetStartStatus();
            }
        }
    }

    void DisableCompUI() {
        loginPanel.SetActive(false);
        notLoginPanel.SetActive(false);
        selfWinInfo.SetActive(false);
    }

    private void SetStartStatus()
    {
        // The player's own card shows the total score, own photo URL and start rank.
        selfInfo.SetInfo(PlayerScore.All_PlayerScore.ToString(), AppFacade.Instance.GetDataManager().FireBaseData.FaceBookImageUrl, _startRank);

        if (_friend == null) {
            StartCoroutine(BackGroundMove(0.3f));

            for (int i = 0; i < winInfoList.Length; i++)
            {
                winInfoList[i].gameObject.SetActive(false);
            }
        } else if (_startRank == _endRank) {
            // Rank unchanged: the background starts scrolling and only the neighbours below and
            // above are shown around an empty middle card.
            StartCoroutine(BackGroundMove(0.3f));

            // Example: 4 entries give Length 5; start rank 3 marks slot 2.
            indexArray = new int[_friend.Count + 1];
            indexArray[indexArray.Length - _startRank] = 1;

            // Every other slot is 0, so this finds Length - _startRank.
            int index = System.Array.IndexOf(indexArray, 1);

            // Slot 0 is the lowest place, so nobody is below; card 2 shows _friend[0] one place
            // above.
            if (index == 0)
            {
                winInfoList[0].gameObject.SetActive(false);
                winInfoList[1].gameObject.SetActive(false);
                winInfoList[2].SetInfo(_friend[index].score.ToString(), _friend[index].photoUrl, _startRank - 1);
            }
            else
            {
                // _friend[index - 1] is the entry just below the player, shown at _startRank + 1;
                // _friend[index] is the one just above, at _startRank - 1.
                winInfoList[0].SetInfo(_friend[index - 1].score.ToString(), _friend[index - 1].photoUrl, _startRank + 1);
                winInfoList[1].gameObject.SetActive(false);

                // The last slot is rank 1, with nobody above.
                if ((index + 1) >= indexArray.Length)
                {
                    winInfoList[2].gameObject.SetActive(false);
                }
                else
                {
                    winInfoList[2].SetInfo(_friend[index].score.ToString(), _friend[index].photoUrl, _startRank - 1);
                }
            }
        }
        else
        {
            // Rank changed: card 0 shows the friend below, card 1 stays empty, and cards from 2 on
            // are filled slot by slot upward from the player's start slot.
            indexArray = new int[_friend.Count + 1];
            indexArray[indexArray.Length - _startRank] = 1;

            int index = System.Array.IndexOf(indexArray, 1);

            if (index == 0)
            {
                winInfoList[0].gameObject.SetActive(false);
            }
            else
            {
                winInfoList[0].SetInfo(_friend[index - 1].score.ToString(), _friend[index - 1].photoUrl, _startRank + 1);
            }
            winInfoList[1].gameObject.SetActive(false);

            arrayIndex = index;

            // Example: Length 6, start rank 5 (slot 1), end rank 2 (slot 4): card 2 shows
            // _friend[1] as rank 4 and card 3 shows _friend[2] as rank 3.
            for (int i = 2; i < winInfoList.Length; i++)
            {
                if (arrayIndex >= indexArray.Length)
                {
                    winInfoList[i].gameObject.SetActive(false);
                }
                else if (arrayIndex == indexArray.Length - _endRank)
                {
                    //代表原始排名命中
                    winInfoList[i].gameObject.SetActive(false);
                }
                else if (arrayIndex > indexArray.Length - _endRank)
                {
                    winInfoList[i].SetInfo(_friend[arrayIndex - 1].score.ToString(), _friend[arrayIndex - 1].photoUrl, indexArray.Length - arrayIndex);
                }
                else
                {
                    winInfoList[i].SetInfo(_friend[arrayIndex].score.ToString(), _friend[arrayIndex].photoUrl, indexArray.Length - arrayIndex - 1);
                    optInfoCard = winInfoList[i];
                }
                Log.Error("start func" + arrayIndex);
                arrayIndex++;
            }
        }

    }


    /// <summary>
    /// Only an improved rank, where the end rank is smaller, plays the overtake animation.
    /// </summary>
    public void StartOverAnimation()
    {
        if (_endRank < _startRank)
        {
            StartCoroutine(StartMove());
        }
    }

    /// <summary>
    /// Waits 1.3 s, then shifts the background UV x by 0.01 per frame up to distance; the loop
    /// never exits, so it keeps reassigning the clamped rect until the coroutine stops with its
    /// object. With 0.3 the limit is reached after 30 frames.
    /// </summary>
    IEnumerator BackGroundMove(float distance)
    {
        yield return new WaitForSeconds(1.3f);
        float x = 0;

        while (true)
        {
            x += 0.01f;
            if (x >= distance) { x = distance; }
            yield return null;
            bgImage.uvRect = new Rect(x, 0, 1, 1);
        }

    }


    IEnumerator StartMove()
    {
        // Example: passing 3 friends gives a 0.6 s tween over 800 units, which is overCount + 1
        // steps of 200.
        overCount = _startRank - _endRank;
        float duration = overCount * 0.2f;
        int distance = overCount * 200 + 200;


        yield return new WaitForSeconds(1f);

        Sound.instance.Play(Sound.Others.PassFriend);

        selfAnimation.enabled = true;
        selfAnimation.SetTrigger("Show");

        // A single overtake plays Finish before tweening and gives the tween 0.2 s more; larger
        // jumps play Shink during the tween and Finish 0.3 s before it ends.
        if(overCount <= 1)
        {
            yield return new WaitForSeconds(0.3f);
            selfAnimation.SetTrigger("Finish");

            yield return new WaitForSeconds(0.4f);
            selfWinPar.Play();

            friendsTween = header.DOLocalMoveX(header.transform.localPosition.x - distance, duration + 0.2f).OnUpdate(MoveUpdate).SetEase(Ease.Linear).OnComplete(() => {
                // Final rank numbers are set on completion, overriding what MoveUpdate last wrote.
                selfInfo.SetNo(_endRank);
                optInfoCard.SetNo(_endRank+1);
            });

            yield break;
        }

        yield return new WaitForSeconds(0.5f);

        friendsTween = header.DOLocalMoveX(header.transform.localPosition.x - distance, duration).OnUpdate(MoveUpdate).SetEase(Ease.Linear).OnComplete(()=> {
            selfInfo.SetNo(_endRank);
            optInfoCard.SetNo(_endRank+1);
        });

        selfAnimation.SetTrigger("Shink");
        selfWinPar.Play();

        // For overCount 2 this waits only 0.1 s.
        yield return new WaitForSeconds(duration - 0.3f);

        selfAnimation.SetTrigger("Finish");
        selfWinPar.Stop();
        selfWinPar.Play();
    }



}
