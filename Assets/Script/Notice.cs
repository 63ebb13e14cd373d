/*
 * Shows toast-style notices one at a time. ShowMessage queues an ANotice, and ShowOldestToast
 * dequeues one only when nothing is showing. Show then sets the text and side image and starts a
 * coroutine that waits two frame ends before sliding MessageContent to AfterMoveY and back to
 * BeforeMoveY. The final tween callback clears isShowing and calls ShowOldestToast again, so
 * queued notices drain in order. isShowing is the shared state that gates this chain.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Notice : MonoBehaviour
{
    // singleton
    public static Notice instance;
    public RectTransform backgroundTransform;
    
    public RectTransform messageTransform;

    private float[] toastPositionsY;
    public bool isShowing;

    private ANotice currentAToast;

    [SerializeField]
    private Transform MessageContent;
    private int BeforeMoveY = 100;
    private int AfterMoveY = -100;

    [HideInInspector]
    private Queue<ANotice> queue = new Queue<ANotice>();


    [SerializeField]
    private Image leftImage;
    void Awake()
    {
        instance = this;

        // When CUtils.IsIphoneX returns true, the panel slides further down, to -145 instead of
        // -100.
        if (CUtils.IsIphoneX())
        {
            AfterMoveY = -145;
        }
    }

    public void SetMessage(string msg,int fontSize)
    {
        messageTransform.GetComponent<Text>().text = msg;
        messageTransform.GetComponent<Text>().fontSize = fontSize;
    }

    private void Show(ANotice aToast)
    {
        TalvoZa.Log.Error("Notice"+aToast.msg);
        currentAToast = aToast;

        SetMessage(aToast.msg, aToast.fontSize);
        isShowing = true;

        StartCoroutine(AmendSizeDelta(aToast));
        SetTypeImage(aToast.type,aToast.combName);
    }

    private void MessageMove()
    {
        MessageContent.DOLocalMoveY(
            (float)AfterMoveY, 0.5f).OnComplete(
            () =>
            {
                // After sliding in, the notice stays for 2 s before sliding back, so one cycle
                // lasts about 0.5 + 2 + 0.5 = 3 s.
                MessageContent.DOLocalMoveY((float)BeforeMoveY, 0.5f).SetDelay(2.0f).OnComplete(
                    () =>
                    {
                        isShowing = false;
                        ShowOldestToast();
                    });
            });
    }

    private void SetTypeImage(string type, string combName)
    {
        string resultName = CUtils.GetEventQuestImageName(type, combName);

        // Loads a texture under Activitys/ named by CUtils.GetEventQuestImageName. If the load
        // returns null, the previous sprite stays.
        Texture2D image = AppFacade.Instance.GetResourceManager().LoadLocalAsset<Texture2D>(
            "Activitys/" + resultName, resultName);

        if (image != null)
            leftImage.sprite = Sprite.Create(image, new Rect(0f, 0f, image.width, image.height), new Vector2(0.5f, 0.5f));
    }

    //For regular toast usage
    public void ShowMessage(string msg, string type,string combName, ToastPositionEnum positionEnum = ToastPositionEnum.low, int fontSize = 35)
    {
        ANotice toast = new ANotice(msg, type, combName,fontSize);
        // With an empty queue the notice is queued and passed to ShowOldestToast, which shows it
        // at once unless another notice is still animating.
        if (queue.Count == 0)
        {
            queue.Enqueue(toast);
            ShowOldestToast();
        }
        else
        {
            if (queue != null && queue.Peek() != null && queue.Peek().msg != null)
            {
                // A new message is only compared with the head of the queue, so it is dropped only
                // when it equals the oldest pending message. For example, with queue [A],
                // ShowMessage(A) adds nothing, while with [A, B], ShowMessage(B) is still queued.
                if (!queue.Peek().msg.Equals(msg))
                {
                    queue.Enqueue(toast);
                    ShowOldestToast();
                }                
            }
        }

        
    }

    private void ShowOldestToast()
    {
        if (queue.Count == 0)
            return;

        // Returns while a toast is animating; the last callback in MessageMove calls back here to
        // continue the chain.
        if (isShowing)
        {
            return;
        }

        ANotice toast = queue.Dequeue();
        Show(toast);
    }

    IEnumerator AmendSizeDelta(ANotice aToast)
    {
        // Each wait defers to the end of a frame: positions are reset after the first wait, and
        // the slide starts after the second.
        yield return new WaitForEndOfFrame();
        AmendTransform(aToast);
        yield return new WaitForEndOfFrame();
        MessageMove();
    }

    void AmendTransform(ANotice aToast)
    {
        backgroundTransform.localPosition = new Vector3(0, 0);
        messageTransform.localPosition =new Vector3(0, 0);
    }

    /// <summary>
    /// Pending notice data copied from the ShowMessage arguments; the font size defaults to 35.
    /// </summary>
    private class ANotice
    {
        public string msg;
        public int fontSize;
        public string type;
        public string combName;

        public ANotice(string msg,string type, string combName, int fontSize = 35)
        {
            this.msg = msg;
            this.fontSize = fontSize;
            this.type = type;
            this.combName = combName;
        }
    }
}
