// Stands in for UnityEngine's animation types: Animator, AnimatorStateInfo, RuntimeAnimatorController, Animation, AnimationClip, AnimationCurve, Keyframe (no clips run).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Keeps the state last crossfaded to ("Idle" at first); parameters are not read back, so they are not kept.</summary>
    public class Animator : Behaviour
    {
        string state = "Idle";

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetTrigger(string name) { }

        public void ResetTrigger(string name) { }

        public void SetBool(string name, bool value) { }

        /// <summary>
        /// The state switches at once here and the duration is ignored, while Unity blends into the
        /// new state over that time.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) => state = stateName;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
    }

    public struct AnimatorStateInfo
    {
        readonly string name;

        internal AnimatorStateInfo(string name)
        {
            this.name = name;
        }

        public bool IsName(string name) => this.name == name;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips => new AnimationClip[0];
    }

    /// <summary>The art is missing, so every clip lasts a short fixed time.</summary>
    public class AnimationClip : Object
    {
        public float length => 0.5f;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        /// <summary>
        /// An unknown name gets a new state here, where Unity gives null for a clip the component
        /// does not hold.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out var s))
                {
                    states[name] = s = new AnimationState();
                }
                return s;
            }
        }

        public void Sample() { }
    }

    public class AnimationState
    {
        public float time;
    }

    /// <summary>Evaluates linearly between its keys.</summary>
    public class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }
}
