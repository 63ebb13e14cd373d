// Stand-in for Unity's coroutine types (Unity engine, not shipped): YieldInstruction, Wait*, CustomYieldInstruction, Coroutine, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>Runs as a nested routine: MoveNext is keepWaiting.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset()
        {
        }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) => until = Time.realtimeSinceStartup + time;
        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
        public override bool keepWaiting => !predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        bool done;
        public bool isDone => done;
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>Stand-in plumbing: marks the operation done (progress 1).</summary>
        internal void SetDone()
        {
            progress = 1f;
            done = true;
        }
    }

    /// <summary>A running routine: a stack of nested enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> waiting;
        internal bool endOfFrame, finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            finished = true;
            Engine.coroutines.Remove(this);
        }

        /// <summary>Runs the routine up to its next wait.</summary>
        internal void Advance()
        {
            waiting = null;
            endOfFrame = false;
            while (!finished)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (finished)
                {
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Stop();
                    }
                    continue;
                }
                int frame = Time.frameCount;
                switch (top.Current)
                {
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    case WaitForSeconds w:
                        float until = Time.time + w.seconds;
                        waiting = () => Time.frameCount == frame || Time.time < until;
                        return;
                    case WaitForEndOfFrame _:
                        endOfFrame = true;
                        return;
                    case Coroutine c:
                        waiting = () => !c.finished;
                        return;
                    case AsyncOperation a:
                        waiting = () => !a.isDone;
                        return;
                    default:
                        // Null and every other value, WaitForFixedUpdate included, resume on the
                        // next frame; Unity resumes WaitForFixedUpdate after the next physics step
                        // instead.
                        waiting = () => Time.frameCount == frame;
                        return;
                }
            }
        }
    }
}
