// Stand-in plumbing (no Unity counterpart): runs actions on a later frame's Engine.FrameUpdate (web answers, Android callbacks).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class FrameQueue
    {
        static readonly List<(int Frame, Action Action)> pending = new List<(int, Action)>();

        /// <summary>Runs the action at the first FrameUpdate of a frame after the current one.</summary>
        public static void Later(Action action)
        {
            if (pending.Count == 0)
            {
                Engine.FrameUpdate += Tick;
            }
            pending.Add((Engine.Frame, action));
        }

        static void Tick()
        {
            var due = pending.FindAll(p => p.Frame != Engine.Frame);
            pending.RemoveAll(p => p.Frame != Engine.Frame);
            if (pending.Count == 0)
            {
                Engine.FrameUpdate -= Tick;
            }
            foreach (var p in due)
            {
                try
                {
                    p.Action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
