// Stand-in for UnityEngine.Events (Unity engine, not shipped): UnityAction delegates and UnityEvent listener lists; UnityEditor.Events.UnityEventTools wires persistent (Inspector) listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Runtime listeners are not copied by Instantiate, as in Unity; persistent ones (the Inspector's) are, onto the copy's targets.</summary>
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> persistent = new List<Delegate>();

        /// <summary>A new event with the persistent listeners, each called on map(its target).</summary>
        internal UnityEventBase CopyPersistent(Func<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in persistent)
            {
                copy.persistent.Add(Delegate.CreateDelegate(d.GetType(), map(d.Target), d.Method));
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (UnityAction l in persistent.ToArray())
            {
                l();
            }
            foreach (var l in listeners.ToArray())
            {
                l();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> l in persistent.ToArray())
            {
                l(arg0);
            }
            foreach (var l in listeners.ToArray())
            {
                l(arg0);
            }
        }
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    public static class UnityEventTools
    {
        /// <summary>Wires a listener as the Inspector does (saved with the object: Instantiate calls it on the copy of its target).</summary>
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) => unityEvent.persistent.Add(call);

        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) => unityEvent.persistent.Add(call);
    }
}
