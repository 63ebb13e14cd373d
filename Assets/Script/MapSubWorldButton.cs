/*
 * Animates a world or subworld map button when clicked. A subWorldInfo.index of 0 selects the
 * world animations, and any other index selects the subworld ones. The unlock state chosen in
 * Start picks between the plain and "Unlock" states. Timers sized from the clip lengths turn the
 * animators off again and restore the collider.
 */
using UnityEngine;
using UnityEngine.Networking;
using DG.Tweening;
using UnityEngine.EventSystems;

public class MapSubWorldButton : MonoBehaviour, IPointerClickHandler
{
    public Animator animator;
    public Animator pathAnimator;
    public AnimationClip clickWorldClip;
    public AnimationClip clickSubworldClip;
    public AnimationClip pathHighLightClip;

    public TextMesh text;
    public SpriteRenderer lockedRender;


    public int firstLevel;
    public SubWorld subWorldInfo;

    private bool isUnLock;
    private float offset = 150f;//滑动区相邻两个按钮的间距的一半

    void Start()
    {
        gameObject.tag = "MapLevel";
        animator.enabled = false;
        // Unlocked when the level before CurrentAbsUnlockLevel reaches firstLevel: 11 and 10 gives
        // 10 >= 10, unlocked; 10 and 10 gives 9, locked. The lock icon uses UnlockedMapLevel, a
        // separate check.
        isUnLock = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel - 1 >= firstLevel;
        lockedRender.gameObject.SetActive(AppFacade.Instance.GetDataManager().LevelData.UnlockedMapLevel < firstLevel);
        if (subWorldInfo.index != 0)
        {
            // Subworld labels start transparent and become visible only while the click animation
            // plays.
            text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
        }
    }

    void PlayAnimation()
    {
        // Both animators are left disabled between clicks and are enabled only for the length of
        // their clips.
        animator.enabled = true;
        pathAnimator.enabled = true;
        if (subWorldInfo.index == 0)
        {
            if (isUnLock)
            {
                animator.CrossFade("ClickWorldUnlock", 0);
                // With the collider off, repeat clicks are ignored until the timer below
                // re-enables it.
                animator.GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                animator.CrossFade("ClickWorld", 0);
                animator.GetComponent<BoxCollider>().enabled = false;
            }
            // The timer uses clickWorldClip's length for both the locked and unlocked states.
            Timer.Schedule(this, clickWorldClip.length, () =>
            {
                animator.enabled = false;
                animator.GetComponent<BoxCollider>().enabled = true;
            });
        }
        else
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, 1);
            if (isUnLock)
            {
                animator.CrossFade("ClickSubworldUnlock", 0);
                animator.GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                animator.CrossFade("ClickSubworld", 0);
                animator.GetComponent<BoxCollider>().enabled = false;
            }
            Timer.Schedule(this, clickSubworldClip.length, () =>
            {
                // Hides the subworld label again once the clip has finished.
                text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
                animator.enabled = false;
                animator.GetComponent<BoxCollider>().enabled = true;
            });
        }
        // The path highlight plays for both worlds and subworlds, and is switched off after
        // pathHighLightClip's length.
        pathAnimator.SetTrigger("IsHighLight");
        Timer.Schedule(this, pathHighLightClip.length, () =>
        {
            pathAnimator.enabled = false;
        });
    }

    void MoveCamera()
    {
    }

    #region IPointerClickHandler implementation
    public void OnPointerClick(PointerEventData eventData)
    {
        PlayAnimation();
        Sound.instance.PlayButton(Sound.Button.Default);
    }
    #endregion
}
