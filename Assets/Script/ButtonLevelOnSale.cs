/*
 * Subscribes to the level activation event in Start and unsubscribes in OnDestroy. Its
 * clock-complete path fades and shrinks the button and then removes it.
 */
using BaseFramework;
using DG.Tweening;
using EventUtil;
using UnityEngine;

public class ButtonLevelOnSale : MyButton
{
    public Transform trans;
    private CanvasGroup canvasGroup;

    protected override void Start()
    {
        base.Start();
        canvasGroup = GetComponent<CanvasGroup>();
        EventDispatcher.AddEventListener<BaseFramework.EventInfo>("Activation_Level_Action", OnActivation);
    }

    /// <summary>
    /// Uses the same event name and handler as the subscription in Start; the removal has to match
    /// both.
    /// </summary>
    private void OnDestroy()
    {
        EventDispatcher.RemoveEventListener<BaseFramework.EventInfo>("Activation_Level_Action", OnActivation);
    }

    private  void OnClockComplete()
    {
        // Destroy waits until the 0.5 s fade finishes. The scale-to-zero tween runs alongside it
        // for the same time.
        canvasGroup.DOFade(0, 0.5f).OnComplete(delegate ()
        {
            Destroy(gameObject);
        });
        trans.DOScale(new Vector3(0, 0, 0), .5f);

    }

    private void OnClockProgress()
    {

    }

    private void OnActivation(BaseFramework.EventInfo info)
    {

    }

    public override void OnButtonClick()
    {
        base.OnButtonClick();
    }



}
