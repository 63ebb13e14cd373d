using UnityEngine;
using Spine;
using Spine.Unity;

public class MultiSpine : MonoBehaviour
{
    public SkeletonGraphic startSpine;
    string animationName = "idle";
    // Start is called before the first frame update
    void Start()
    {
        // Plays "idle" once on track 1, without looping.
        startSpine.AnimationState.SetAnimation(1, animationName, false);
    }
}
