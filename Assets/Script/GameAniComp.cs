/*
 * Drives the game screen's slide animations through AnimationStatus objects. The animationList
 * group, the score bar and the ruby balance bar each have an instant show/hide method and an
 * animated one. The animated show snaps the element hidden before calling GameStartShow.
 * GameStartOpt and WinDialogPopupOpt combine these for game start and for the win dialog, which
 * also hides the word region and the pan and fades in a mask.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameAniComp : MonoBehaviour
{
    public AnimationStatus[] animationList;
    public AnimationStatus scoreAnimation;
    public AnimationStatus rubyBalanceAnimation;
    public float animationInterval;
    public GameObject wordRegion;
    public GameObject pan;
    public RawImage _winMask;

    public void SlideOptAtOnce(bool isIn)
    {
        if(isIn)
        {
            for(int i = 0; i < animationList.Length; i++)
            {
                animationList[i].ShowAtOnce();
            }
        }
        else
        {
            for(int i = 0; i < animationList.Length; i++)
            {
                animationList[i].HideAtOnce();
            }
        }
    }

    public void HandleSlideOpt(bool show, float delay = 0)
    {
        if(show)
        {
            for(int i = 0; i < animationList.Length; i++)
            {
                // Snapping hidden first gives GameStartShow the same starting state even when the
                // element was left shown.
                animationList[i].HideAtOnce();
                animationList[i].GameStartShow();
            }
        }
        else
        {
            for(int i = 0; i < animationList.Length; i++)
            {
                animationList[i].GameFinishHide();
            }
        }
    }

    public void RubyBalanceSlideAtOnce(bool isIn)
    {
        if(isIn)
        {
            rubyBalanceAnimation.ShowAtOnce();
        }
        else
        {
            rubyBalanceAnimation.HideAtOnce();
        }
    }

    public void HandleRubyBalanceSlide(bool show, float delay = 0)
    {
        if(show)
        {
            rubyBalanceAnimation.HideAtOnce();
            rubyBalanceAnimation.GameStartShow();
        }
        else
        {
            rubyBalanceAnimation.GameFinishHide();
        }
    }

    public void ScoreSlideAtOnce(bool isIn)
    {
        if (isIn)
        {
            scoreAnimation.ShowAtOnce();
        }
        else
        {
            scoreAnimation.HideAtOnce();
        }
    }

    public void HandleScoreSlide(bool show, float delay = 0)
    {
        if(show)
        {
            scoreAnimation.HideAtOnce();
            scoreAnimation.GameStartShow();
        }
        else
        {
            scoreAnimation.GameFinishHide();
        }
    }

    public void WinDialogPopupOpt()
    {
        HandleSlideOpt(false);
        wordRegion.SetActive(false);
        pan.SetActive(false);
        // The mask is enabled before the tween so that the DOTween fade to alpha 0.4 over 0.2
        // seconds can be seen.
        _winMask.enabled = true;
        _winMask.DOFade(0.4f, 0.2f);
    }

    public void GameStartOpt()
    {
        HandleSlideOpt(true);
        RubyBalanceSlideAtOnce(false);
        HandleRubyBalanceSlide(true);
        // The score bar slides in only on the last level or in Daily mode; in every other case its
        // state is left as it was.
        if (AppFacade.Instance.GetDataManager().LevelData.IsLastLevel() || AppFacade.Instance.GetDataManager().LevelData.gameMode == LevelData.GameMode.Daily)
        {
            ScoreSlideAtOnce(false);
            HandleScoreSlide(true);
        }
    }
}
