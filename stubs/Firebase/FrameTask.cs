// Stands in for the Tasks the Firebase SDK returns: finished at once; ContinueWith runs the continuation on the main thread on the next frame.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    /// <summary>
    /// A finished Task whose ContinueWith(action) hides Task's own, so the game's continuations (which touch
    /// Unity objects) run inside the frame loop instead of on a thread-pool thread. Only a call bound to this
    /// type gets that: a caller that stores the result as a plain Task gets Task's ContinueWith.
    /// </summary>
    public class FrameTask : Task
    {
        internal FrameTask(Action body) : base(body)
        {
            RunSynchronously();
        }

        public new Task ContinueWith(Action<Task> continuation)
        {
            return Later(() => continuation(this));
        }

        internal static Task Later(Action action)
        {
            var done = new TaskCompletionSource<bool>();
            Action handler = null;
            handler = () =>
            {
                Engine.FrameUpdate -= handler;
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                done.SetResult(true);
            };
            Engine.FrameUpdate += handler;
            return done.Task;
        }
    }

    /// <summary>The Task&lt;T&gt; form of FrameTask.</summary>
    public class FrameTask<T> : Task<T>
    {
        internal FrameTask(Func<T> body) : base(body)
        {
            RunSynchronously();
        }

        public new Task ContinueWith(Action<Task<T>> continuation)
        {
            return FrameTask.Later(() => continuation(this));
        }
    }
}
