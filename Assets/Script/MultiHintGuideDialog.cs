/*
 * Looping tutorial for the multi-hint. It shows locked or unlocked text from SkillData, then keeps
 * replaying a hint-button press, flies a hint into every guide cell, hides the answers and clears
 * the effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using BaseFramework;

public class MultiHintGuideDialog : Dialog
{
    public GuideCell[] AnimateCellList;

    public Transform HintIconTransform;
    public GameObject hintClickEffect;

    public Animator ani;

    public GameObject lockText;
    public GameObject unlockText;

    private float _cellSize = 60f;

    protected override void Start()
    {
        base.Start();

        CheckTextShow();

        StartCoroutine(AnimationCor());
    }

    private void CheckTextShow()
    {
        if (AppFacade.Instance.GetDataManager().SkillData.MultiHintUnlock)
        {
            unlockText.SetActive(true);
            lockText.SetActive(false);
        }
        else
        {
            unlockText.SetActive(false);
            lockText.SetActive(true);
        }
    }

    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// After a 1 s lead-in, each cycle lasts 3.5 s: press, 0.5 s, effect and cell flight, 2 s, hide
    /// answers, 1 s, clear effects. The loop never exits on its own; Unity stops it when the
    /// dialog's object is disabled or destroyed.
    /// </summary>
    IEnumerator AnimationCor()
    {
        yield return new WaitForSeconds(1f);

        while (true)
        {
            HintClickAnimation();
            yield return new WaitForSeconds(0.5f);

            hintClickEffect.SetActive(true);

            CellFlyAnimation();

            yield return new WaitForSeconds(2f);

            CellAnimationReset();

            yield return new WaitForSeconds(1f);

            CellStatusReset();
        }
    }

    void CellAnimationReset()
    {
        foreach (GuideCell cell in AnimateCellList)
        {
            // Clearing any pending Show trigger first keeps it from firing after Hide and
            // reopening the answer.
            cell.AnswerImageAni.ResetTrigger("Show");
            cell.AnswerImageAni.SetTrigger("Hide");
            cell.HideText();
        }
    }

    void CellStatusReset()
    {
        hintClickEffect.SetActive(false);
        foreach (GuideCell cell in AnimateCellList)
        {
            cell.multiDownEffect.SetActive(false);
        }
    }

	void HintClickAnimation()
    {
        ani.SetTrigger("show");
    }

    void CellFlyAnimation()
    {
        foreach (var item in AnimateCellList)
        {
            item.ShowHint(HintIconTransform, HintType.MultiHint);

            Transform tempT = item.multiDownEffect.transform;
            // Cell visuals are scaled by _cellSize / 80, so the 60-unit cell gives 0.75 for the
            // letter, both specific effects and the multi-down effect.
            Vector3 tempV = Vector3.one * (_cellSize / 80);
            item.letterText.transform.localScale = tempV;
            tempV = tempV;
            item.specificEffect.transform.localScale = tempV;
            tempV = tempV;
            item.specificSelectEffect.transform.localScale = tempV;
            tempT.localScale = tempV;
        }
    }
}
