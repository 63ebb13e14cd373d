using DG.Tweening;
using UnityEngine;

/// <summary>
/// A panel of the play scene that slides in when a level starts and out when it ends. The place
/// it has at Awake is the shown place; hidden, it is moved by hideOffset.
/// </summary>
public class AnimationStatus : MonoBehaviour
{
    public Vector3 hideOffset = new Vector3(0f, -300f, 0f);
    public float duration = 0.5f;

    private Vector3 showPosition;

    void Awake()
    {
        showPosition = transform.localPosition;
    }

    public void GameStartShow()
    {
        transform.DOLocalMove(showPosition, duration);
    }

    public void GameFinishHide()
    {
        transform.DOLocalMove(showPosition + hideOffset, duration);
    }

    public void ShowAtOnce()
    {
        transform.localPosition = showPosition;
    }

    public void HideAtOnce()
    {
        transform.localPosition = showPosition + hideOffset;
    }
}
