/*
 * Drives the map screen's overlay UI from global events: it fades the rank group, piggy group and
 * world name, slides the ruby balance and side buttons between local x 0 (shown) and 220 (pushed
 * aside), opens a one-time guide for a newly unlocked subworld, and staggers the slide-in of the
 * lower panel items. Awake adjusts the canvas for iPad before Start registers the listeners,
 * nudges iPhone X elements and runs the initial slide check. OnDestroy removes the same five
 * handlers that Start adds, so the two lists must be kept in step.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using EventUtil;
using System.Collections.Generic;
using UnityEngine.UI;

public class MapView : MonoBehaviour
{
    [SerializeField] public GameObject MapResetObj;
    [SerializeField] public CanvasGroup UIRankGroup;
    [SerializeField] public CanvasGroup UIPigGroup;
    [SerializeField] public Text WorldName;
    [SerializeField] public GameObject NewSubworldGuidePrefab;

    [SerializeField] public Transform[] SlideAniList;
    [SerializeField] public Transform RubyBalanceTrans;//红宝石界面
    [SerializeField] public Transform RankButtonTrans;//排行榜按钮界面
    [SerializeField] public Transform PiggyButtonTrans;//小猪按钮界面
    SubGuideScript _subGuideScript;

    /// <summary>
    /// Group sizes for the staggered slide. ResetSlideSlice overwrites entries 0 to 2, so the array
    /// needs at least three elements or it throws.
    /// </summary>
    public int[] SlideSliceNum;
    [SerializeField] public Image image_block;
    [SerializeField] public Transform[] IphonexTransforms;

    void Awake()
    {
       SetCameraView();
    }

    void ReViewIphoneX()
    {
        if (CUtils.IsIphoneX())
        {
            for (int i = 0; i < IphonexTransforms.Length; i++)
            {
                // Duration 0 makes the 45-unit downward shift apply at once; the blendable move
                // adds to the current position rather than replacing it.
                IphonexTransforms[i].DOBlendableLocalMoveBy(new Vector3(0, -45, 0), 0,false);
            }
        }
    }

    void Start()
    {
        EventDispatcher.AddEventListener<float>(GlobalEvents.MapAlphaChange, OnMapAlphaChange);
        EventDispatcher.AddEventListener<SubWorld>(GlobalEvents.SubWorldChanged, OnSubWorldChanged);
        EventDispatcher.AddEventListener<Vector3>(GlobalEvents.UnlockNewSubword, OnNewSubwordGuide);
        EventDispatcher.AddEventListener<bool, bool>(GlobalEvents.RubyBalanceSet, OnSetRubyBalance);
        EventDispatcher.AddEventListener<bool>(GlobalEvents.ActivityPanelShowRubyState, RubyState);
        ReViewIphoneX();
        Init();
    }
    void RubyState(bool show)
    {
        TalvoZa.Log.Error("=====>" + show);
        ActivityPanelShow(show);
    }
    void SetCameraView()
    {
        if (CUtils.IsIpad())
        {
            var scaler = GetComponent<CanvasScaler>();
            if (scaler)
            {
                // A value of 1 makes the scaler follow screen height only.
                scaler.matchWidthOrHeight = 1;
            }
        }

        if (image_block)
        {
            image_block.SetColorAlpha(0.53f);
        }
    }

    void OnDestroy()
    {
        EventDispatcher.RemoveEventListener<float>(GlobalEvents.MapAlphaChange, OnMapAlphaChange);
        EventDispatcher.RemoveEventListener<SubWorld>(GlobalEvents.SubWorldChanged, OnSubWorldChanged);
        EventDispatcher.RemoveEventListener<Vector3>(GlobalEvents.UnlockNewSubword, OnNewSubwordGuide);
        EventDispatcher.RemoveEventListener<bool, bool>(GlobalEvents.RubyBalanceSet, OnSetRubyBalance);
        EventDispatcher.RemoveEventListener<bool>(GlobalEvents.ActivityPanelShowRubyState, RubyState);
    }

    void OnSubWorldChanged(SubWorld subWorldInfo)
    {
        // Returning here keeps a repeated event for the same world from fading the unchanged name
        // out and back in.
        if (WorldName.text.Equals(subWorldInfo.gameinfo.worldName))
        {
            return;
        }

        // Fade out over 0.5s, swap the text when that ends, then fade back in over 0.5s, one
        // second in total.
        WorldName.DOFade(0f, 0.5f).OnComplete(() =>
        {
            WorldName.text = subWorldInfo.gameinfo.worldName;
            WorldName.DOFade(1f, 0.5f);
        });
    }

    void OnMapAlphaChange(float alpha)
    {
        // Only an exact 0 hides. Any other value, even 0.1, shows the groups fully. Interactivity
        // is removed only after the fade-out finishes.
        if (alpha == 0)
        {
            UIRankGroup.DOFade(0, 0.5f).OnComplete(() =>
            {
                UIRankGroup.interactable = false;
            });
            WorldName.DOFade(0, 0.5f);
        }
        else
        {
            // Killing the tween drops a pending fade-out, so its completion callback cannot
            // disable the group after it is re-enabled here.
            UIRankGroup.DOKill();
            UIRankGroup.interactable = true;
            UIRankGroup.DOFade(1, 0.5f);
            WorldName.DOFade(1, 0.5f);
        }

        if (alpha == 0)
        {
            UIPigGroup.DOFade(0f, 0.5f).OnComplete(() =>
            {
                UIPigGroup.interactable = false;
            });
        }
        else
        {
            UIPigGroup.DOFade(1f, 0.5f).OnComplete(() =>
            {
                UIPigGroup.interactable = true;
            });
        }
        if (alpha == 0)
        {
            // The side buttons snap into place with no tween, unlike the fades above.
            MapSliderHidden();
        }
        else
        {
            MapSliderShow();
        }
    }

    void MapSliderShow()
    {
        RankButtonTrans.SetLocalX(0);
        PiggyButtonTrans.SetLocalX(0);
    }
    void MapSliderHidden()
    {
        RankButtonTrans.SetLocalX(220);
        PiggyButtonTrans.SetLocalX(220);
    }

    void OnNewSubwordGuide(Vector3 vec)
    {
        StartCoroutine(GuideCor(vec));
    }

    /// <summary>
    /// Showing tweens to x 0 over 0.5s and hiding tweens to x 220 over 0.3s. atOnce snaps instead.
    /// The default value only matters for direct calls, because the event passes both flags.
    /// </summary>
    public void OnSetRubyBalance(bool show, bool atOnce = false)
    {
        if (show)
        {
            if (atOnce)
            {
                RubyBalanceTrans.SetLocalX(0f);
            }
            else
            {
                RubyBalanceTrans.DOLocalMoveX(0f, 0.5f);
            }
            return;
        }
        
        if (atOnce)
        {
            RubyBalanceTrans.SetLocalX(220);
        }
        else
        {
            RubyBalanceTrans.DOLocalMoveX(220, 0.3f);
        }
    }

    IEnumerator GuideCor(Vector3 vec)
    {
        // The 0.8s wait comes before the saved flag is checked.
        yield return new WaitForSeconds(0.8f);
        // The flag is saved before the guide is built, so the guide appears once per saved data,
        // even if this coroutine runs again.
        if (!CPlayerPrefs.GetBool("noviceguidance_newsubworld", false))
        {
            CPlayerPrefs.SetBool("noviceguidance_newsubworld", true);
            _subGuideScript = Instantiate(NewSubworldGuidePrefab).GetComponent<SubGuideScript>();
            _subGuideScript.SetMaplevelPosition(vec);
            _subGuideScript.StartGuide();
        }
    }
    #region slide in out
    public void Init()
    {
        ShowSlide();
    }

    void ShowSlide()
    {
        // This runs only when dailyGetStar is -1 and the daily panel was not shown on entering the
        // map. All items snap off to x 220 and then slide back in after 0.5s. In any other case
        // the positions are left as they are.
        if (AppFacade.Instance.GetDataManager().ProcessData.dailyGetStar == -1)//每日任务
        {
            if (!AppFacade.Instance.GetDataManager().ProcessData.IntoMapShowDailyPanel)
            {
                SlideOptAtOnce(false);
                HandleShouldHide(true);
            }
        }
    }

    public void HandleShouldHide(bool show, float delay = 0)
    {
        // Showing adds 0.5s to the delay and hiding uses it as given. For example,
        // HandleShouldHide(true, 1) waits 1.5s.
        StartCoroutine(show ? SlideOpt(show, 0.0f + delay + 0.5f) : SlideOpt(show, 0.0f + delay));
    }
    
    public void SlideOptAtOnce(bool isIn)
    {
        if (isIn)
        {
            for (int i = 0; i < SlideAniList.Length; i++)
            {
                SlideAniList[i].SetLocalX(0);
            }
        }
        else
        {
            for (int i = 0; i < SlideAniList.Length; i++)
            {
                SlideAniList[i].SetLocalX(220);
            }
        }
    }

    void ResetSlideSlice()
    {
        SlideSliceNum[0] = 1;
        SlideSliceNum[1] = 9;
        SlideSliceNum[2] = 4;
    }

    /************************下部分界面动画****************************/
    IEnumerator SlideOpt(bool isIn, float delay = 0)
    {
        // index is the current group. Each SlideSliceNum entry counts down the items still to
        // start in that group.
        int index = 0;
        ResetSlideSlice();
        yield return new WaitForSeconds(delay);
        if (isIn)
        {
            // With slices 1, 9, 4, item 0 moves, then a 0.15s pause. Items 1 to 9 start together,
            // then a pause. Items 10 to 13 follow. When SlideSliceNum has three entries, any 15th
            // item hits the yield break and never moves.
            for (int i = index; i < SlideAniList.Length; i++)
            {
                if (index >= SlideSliceNum.Length)
                {
                    yield break;
                }
                SlideSliceNum[index]--;
                SlideAniList[i].DOLocalMoveX(0, 0.5f);
                if (SlideSliceNum[index] <= 0)
                {
                    index += 1;
                    yield return new WaitForSeconds(0.15f);
                }
            }
        }
        else
        {
            for (int i = index; i < SlideAniList.Length; i++)
            {
                if (index >= SlideSliceNum.Length)
                {
                    yield break;
                }
                SlideSliceNum[index]--;
                // Hiding uses the same grouping and pauses but a shorter 0.3s tween.
                SlideAniList[i].DOLocalMoveX(220, 0.3f);
                if (SlideSliceNum[index] <= 0)
                {
                    index += 1;
                    yield return new WaitForSeconds(0.15f);
                }
            }
        }

    }
    //活动界面的PigButton的操作
    void ActivityPanelShow(bool show)
    {
        // Each of the three transforms must carry a CanvasGroup, or GetComponent returns null and
        // these lines throw. Turning off blocksRaycasts lets clicks pass through to whatever lies
        // beneath.
        RubyBalanceTrans.GetComponent<CanvasGroup>().blocksRaycasts = show;
        PiggyButtonTrans.GetComponent<CanvasGroup>().blocksRaycasts = show;
        RankButtonTrans.GetComponent<CanvasGroup>().blocksRaycasts = show;
        RubyBalanceTrans.GetComponent<CanvasGroup>().interactable = show;
        PiggyButtonTrans.GetComponent<CanvasGroup>().interactable = show;
        RankButtonTrans.GetComponent<CanvasGroup>().interactable = show;
    }
    #endregion slide in out
}
