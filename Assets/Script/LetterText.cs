/*
 * Listens for the level-pass shake event from Start until OnDestroy. On that event it disables the
 * animator so it cannot drive the transform during the tween, then punches the Z rotation by 15
 * degrees over 3 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EventUtil;

public class LetterText : MonoBehaviour
{
    public Animator ani;

    // Use this for initialization
    void Start()
    {
        EventDispatcher.AddEventListener(GlobalEvents.PassLevelItemShake, PassLevelShake);
    }

    void PassLevelShake()
    {
        ani.enabled = false;
        transform.DOPunchRotation(new Vector3(0f, 0f, 15f), 3f, 10, 1).SetEase(Ease.InOutQuad);
    }

    void OnDestroy()
    {
        EventDispatcher.RemoveEventListener(GlobalEvents.PassLevelItemShake, PassLevelShake);
    }
}
