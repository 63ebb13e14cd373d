/*
 * A flower UI item that can be reparented, sized to match another rect, and driven through its
 * Animator. It can also be flown into the daily progress bar's CenterPoint child, where it
 * triggers the bar's effect and then shrinks away.
 */
using UnityEngine;
using DG.Tweening;
public class Flower : MonoBehaviour
{
    public RectTransform recttransform;
    public Animator Animatorself;
    // Use this for initialization
    void Start()
    {

    }
    public void SetparentTrans(Transform parenTransform)
    {
        transform.SetParent(parenTransform, false);

    }
    /// <summary>
    /// Centered anchors make sizeDelta equal to the actual size, so copying the other rect's
    /// sizeDelta matches its dimensions.
    /// </summary>
    public void setRect(RectTransform parenTransform)
    {
        recttransform.anchorMax = Vector2.one * 0.5f;
        recttransform.anchorMin = Vector2.one * 0.5f;

        recttransform.anchorMax = Vector2.one * 0.5f;
        recttransform.anchorMin = Vector2.one * 0.5f;

        recttransform.sizeDelta = parenTransform.sizeDelta;
    }
    public void AnimatorFly(string name)
    {
        Animatorself.SetTrigger(name);
    }
    public void AnimBol(string name)
    {
        Animatorself.SetBool(name, true);
    }
    /// <summary>
    /// After a 0.4s delay the move bool is set and the flower travels for 1s. On arrival it calls
    /// GetFlowerEffect, shrinks to zero over 1s and destroys itself.
    /// </summary>
    public void MoveBeCatched(DailyProgressBar progressBar)
    {
        transform.DOMove(progressBar.DailyGameObject.transform.Find("CenterPoint").transform.position, 1f)
            .OnComplete(() =>
            {

                progressBar.GetFlowerEffect();
                this.transform.DOScale(Vector3.zero, 1f).OnComplete(() =>
                {
                    Destroy(gameObject);
                });
            }).SetDelay(0.4f).OnStart(() =>
            {
                AnimBol("move");
            });
    }
}
