/*
 * Plays a score-popup animation that flies to a progress bar's score target, then destroys itself;
 * it also destroys itself at once when the LeaveGameCanvas event fires. ShowComboNum waits briefly
 * and then chains DOTween tweens through OnComplete callbacks. Each stage starts only after the
 * previous fade or move completes, and the last stage pulses the target's scorePack and starts the
 * delayed DestroySelf coroutine. The listener added in Start is removed in OnDestroy, so a
 * destroyed popup no longer receives the event.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AddScoreSprite : MonoBehaviour
{
    public Image scoreSprite;

    void Start()
    {
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.LeaveGameCanvas, DestroySelfAtOnce);
    }

    private void OnDestroy()
    {
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.LeaveGameCanvas, DestroySelfAtOnce);
    }

    public Image GetImage()
    {
        return scoreSprite;
    }

    public IEnumerator DestroySelf()
    {
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }

    /// <summary>
    /// Moves are relative to the y reached when each stage starts, so starting at local x -312 the
    /// sprite rises 64, then 12.8, then 51.2, for 128 units in all before flying to
    /// scoreFlowerTrans. The coroutine ends after setting up the first stage; the later stages run
    /// from tween callbacks.
    /// </summary>
    public IEnumerator ShowComboNum(DailyProgressBar dailyProgressBar)
    {
        Debug.LogError("start show combo num");
        yield return new WaitForSeconds(0.2f);
        transform.localPosition = Vector3.zero - new Vector3(312, 0, 0);
        Image sr = GetImage();
        Transform tf = transform;
        sr.sprite = dailyProgressBar.threeScoreSprite;
        tf.DOScale(1f, 0.3f);
        tf.DOLocalMoveY(tf.localPosition.y + 64, 0.3f).SetEase(Ease.Linear);

        sr.DOFade(1, 0.3f).OnComplete(() =>
        {
            Debug.LogError("start show combo num1");
            tf.DOScale(1.1f, 0.3f);
            tf.DOLocalMoveY(tf.localPosition.y + 12.8f, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                Debug.LogError("start show combo num2");
                tf.DOLocalMoveY(tf.localPosition.y + 51.2f, 0.3f).SetEase(Ease.Linear);
                sr.DOFade(0, 0.3f).OnComplete(() =>
                {
                    Debug.LogError("start show combo num3");
                    tf.DOScale(0.4f, 0.5f);
                    tf.DOMove(dailyProgressBar.scoreFlowerTrans.position, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        Debug.LogError("start show combo num4");
                        dailyProgressBar.scorePack.PackScale();
                        StartCoroutine(DestroySelf());
                    });
                });
            });
        });
    }

    private void DestroySelfAtOnce()
    {
        Destroy(gameObject);
    }
}
