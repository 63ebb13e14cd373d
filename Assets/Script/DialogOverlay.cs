/*
 * Shows and hides a shared dimming overlay behind dialogs in response to global show and hide
 * events. Each show pushes a sorting rank onto a stack and fades the image in to alpha 0.443. Each
 * hide pops a rank, restores the previous rank, or -1 when none are left, and fades out, disabling
 * the image when the fade completes. Loading a scene disables the image immediately.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using DG.Tweening;

public class DialogOverlay : MonoBehaviour
{

    public Canvas overlayCanvas;
    Image overlay;

    private Stack<int> rankStack = new Stack<int>();
    private Tweener tweener = null;

    /// <summary>
    /// Static, so only the first instance to run Start in the process registers the listeners and
    /// clears the stack.
    /// </summary>
    private static bool finished = false;
    void Awake()
    {
        overlay = GetComponent<Image>();


    }

    void Start()
    {
        if (!finished)
        {
            finished = true;
            rankStack.Clear();
            EventUtil.EventDispatcher.AddEventListener<float, int>(GlobalEvents.DialogOverlayShow, OnDialogOverlayShow);
            EventUtil.EventDispatcher.AddEventListener<float>(GlobalEvents.DialogOverlayHide, OnDialogOverlayHide);
        }
    }

    void OnEnable()
    {
        //观测场景加载
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        overlay.enabled = false;
    }

    void OnDialogOverlayShow(float time = 0.3f, int rank = -1)
    {
        rankStack.Push(rank);
        // The canvas takes the most recent rank. For example, showing with rank 5 and then 10
        // sorts at 10; one hide returns it to 5, and a second hide sets it to -1.
        overlayCanvas.sortingOrder = rankStack.Peek();
        if (tweener != null)
        {
            // Any running fade is killed so the new fade-in starts from the current alpha.
            tweener.Kill();
        }
        overlay.enabled = true;
        tweener = overlay.DOFade(0.443f, time);
    }

    void OnDialogOverlayHide(float time = 0.3f)
    {
        // Each hide needs a matching earlier show; Pop on an empty stack throws
        // InvalidOperationException.
        rankStack.Pop();
        if (rankStack.Count != 0)
        {
            overlayCanvas.sortingOrder = rankStack.Peek();
        }
        else
        {
            overlayCanvas.sortingOrder = -1;
        }

        if (tweener != null)
        {
            tweener.Kill();
        }
        // Alpha snaps to 0.443 before fading out, so a hide that interrupts a fade-in still fades
        // from the full dim level.
        overlay.SetColorAlpha(0.443f);
        tweener = overlay.DOFade(0, time).OnComplete(() =>
        {
            overlay.enabled = false;
        });
    }

    void OnDestroy()
    {
        EventUtil.EventDispatcher.RemoveEventListener<float, int>(GlobalEvents.DialogOverlayShow, OnDialogOverlayShow);
        EventUtil.EventDispatcher.RemoveEventListener<float>(GlobalEvents.DialogOverlayHide, OnDialogOverlayHide);
    }
}
