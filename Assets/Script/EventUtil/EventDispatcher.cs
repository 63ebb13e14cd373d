/*
 * Every listener of a name sits in one shared static list, whatever its parameter types. Each Add
 * or Remove overload goes through the private Add or Remove. Each TriggerEvent overload walks a
 * copy of that list in registration order and calls only the delegates whose type fits its own
 * Action shape.
 */
using System;
using System.Collections.Generic;

namespace EventUtil
{
    /// <summary>
    /// Event bus keyed by event name. A trigger reaches the listeners of that name whose
    /// delegate type matches the trigger's argument types; the others are skipped.
    /// </summary>
    public static class EventDispatcher
    {
        /// <summary>
        /// A name's list stays in the dictionary even after its last listener is removed.
        /// </summary>
        private static readonly Dictionary<string, List<Delegate>> s_listeners = new Dictionary<string, List<Delegate>>();

        public static void AddEventListener(string eventType, Action handler)
        {
            Add(eventType, handler);
        }

        public static void AddEventListener<T>(string eventType, Action<T> handler)
        {
            Add(eventType, handler);
        }

        public static void AddEventListener<T, T2>(string eventType, Action<T, T2> handler)
        {
            Add(eventType, handler);
        }

        public static void RemoveEventListener(string eventType, Action handler)
        {
            Remove(eventType, handler);
        }

        public static void RemoveEventListener<T>(string eventType, Action<T> handler)
        {
            Remove(eventType, handler);
        }

        public static void RemoveEventListener<T, T2>(string eventType, Action<T, T2> handler)
        {
            Remove(eventType, handler);
        }

        public static void TriggerEvent(string eventType)
        {
            foreach (Delegate listener in Snapshot(eventType))
            {
                // A listener registered with parameters, such as an Action<int> under the same
                // name, gives null here and is skipped without an error.
                Action action = listener as Action;
                if (action != null)
                {
                    action();
                }
            }
        }

        public static void TriggerEvent<T>(string eventType, T arg)
        {
            foreach (Delegate listener in Snapshot(eventType))
            {
                // Delegate variance applies: an Action<object> listener is reached by
                // TriggerEvent<string>, but an Action<string> listener is not reached by
                // TriggerEvent<object>.
                Action<T> action = listener as Action<T>;
                if (action != null)
                {
                    action(arg);
                }
            }
        }

        public static void TriggerEvent<T, T2>(string eventType, T arg1, T2 arg2)
        {
            foreach (Delegate listener in Snapshot(eventType))
            {
                Action<T, T2> action = listener as Action<T, T2>;
                if (action != null)
                {
                    action(arg1, arg2);
                }
            }
        }

        private static void Add(string eventType, Delegate handler)
        {
            List<Delegate> list;
            if (!s_listeners.TryGetValue(eventType, out list))
            {
                list = new List<Delegate>();
                s_listeners.Add(eventType, list);
            }
            // Adding the same handler twice stores it twice, so it runs twice per trigger.
            list.Add(handler);
        }

        private static void Remove(string eventType, Delegate handler)
        {
            List<Delegate> list;
            if (s_listeners.TryGetValue(eventType, out list))
            {
                // Only the first equal delegate is removed, so a handler added twice needs two
                // removals; an unknown name or handler is ignored.
                list.Remove(handler);
            }
        }

        /// <summary>
        /// A copy, so listeners may add or remove listeners while the event runs.
        /// </summary>
        private static Delegate[] Snapshot(string eventType)
        {
            List<Delegate> list;
            // An unknown name gives an empty array, so triggering it does nothing.
            return s_listeners.TryGetValue(eventType, out list) ? list.ToArray() : new Delegate[0];
        }
    }
}
