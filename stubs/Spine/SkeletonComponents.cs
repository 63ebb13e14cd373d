// Stands in for spine-unity's SkeletonGraphic (UI) and SkeletonAnimation (scene) components.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        AnimationState state;
        public AnimationState AnimationState => state ??= new AnimationState(this);
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        AnimationState state;
        public AnimationState AnimationState => state ??= new AnimationState(this);
    }
}
