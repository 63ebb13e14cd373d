/*
 * Daily-gift claim dialog. Start plays the Spine get animation chosen by DailyGiftButton.index and
 * fades the canvas group in. Claim records the hint-half reward in prefs.
 */
using System;
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using ConsoleManager = MonoSingleton<ConsoleManager>;

public class DailyRewardCostLessDialog : Dialog
{
    public SkeletonGraphic SkeletonGraphic;

    public CanvasGroup CgCanvasGroup;

    private bool geted;
    void Start()
    {
        base.Start();
        SkeletonGraphic.AnimationState.SetAnimation(1, "get" + DailyGiftButton.index, false);

        StartCoroutine(DofadeOut());

    }
    IEnumerator DofadeOut() {

        yield return new WaitForSeconds(0);
        CgCanvasGroup.DOFade(1, 0.3f);
    }

    /// <summary>
    /// geted makes Claim one-shot, so repeated clicks during closing neither store nor report
    /// again. The claim time is saved as DateTime.Now's text.
    /// </summary>
    public void Claim()
    {
        if (!geted)
        {
            geted = true;
        }
        else
        {
            return;
        }

        PlayButton();
        Close();
        CPlayerPrefs.SetBool("HintHalf", true);
        CPlayerPrefs.SetString("GetHintHalfTime", DateTime.Now.ToString());
        ReportDataManager.DailyGiftGetSuccess(false);
    }
}
