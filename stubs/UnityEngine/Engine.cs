// Stand-in plumbing (no Unity counterpart): the frame loop, MonoBehaviour messages, coroutines, Invoke, Destroy and the log counters.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour Owner, string Method, float Time, float Repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object Target, float Time)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly List<string> errors = new List<string>();
        internal static bool BuildingAsset;
        static int suspended;

        /// <summary>Raised once per frame after Updates and coroutines, before LateUpdate (tweens, web answers).</summary>
        public static event Action FrameUpdate;

        public static int Frame => Time.frameCount;

        /// <summary>Logged errors and exceptions, in order.</summary>
        public static IReadOnlyList<string> Errors => errors;

        /// <summary>Set by Application.Quit: the loop stops.</summary>
        public static bool HasQuit { get; internal set; }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            if (HasQuit)
            {
                return;
            }
            // Time moves by a fixed simulated step, not real elapsed time as in Unity: 1/60 s at
            // targetFrameRate 60, 1/30 s when it is 0 or below.
            float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            Time.Advance(dt);
            SceneManager.Tick();
            foreach (var b in Live())
            {
                if (!b.started && !b.destroyed && b.isActiveAndEnabled)
                {
                    b.started = true;
                    if (Send(b, "Start") is System.Collections.IEnumerator routine)
                    {
                        b.StartCoroutine(routine);
                    }
                }
            }
            foreach (var b in Live())
            {
                if (b.started && !b.destroyed && b.isActiveAndEnabled)
                {
                    Send(b, "Update");
                }
            }
            // Due calls fire in scheduling order; a repeating one is re-added one repeat (at least
            // 0.0001 s) after its due time and, being outside this snapshot, fires at most once
            // per Step.
            foreach (var i in invokes.Where(i => i.Time <= Time.time).ToArray())
            {
                invokes.Remove(i);
                if (i.Repeat >= 0f)
                {
                    invokes.Add((i.Owner, i.Method, i.Time + Math.Max(i.Repeat, 0.0001f), i.Repeat));
                }
                if (!i.Owner.destroyed)
                {
                    Call(i.Owner, FindMethod(i.Owner.GetType(), i.Method), null, i.Method);
                }
            }
            foreach (var c in coroutines.Where(c => !c.endOfFrame).ToArray())
            {
                if (!c.finished && (c.waiting == null || !c.waiting()))
                {
                    c.Advance();
                }
            }
            if (FrameUpdate != null)
            {
                foreach (Action a in FrameUpdate.GetInvocationList())
                {
                    Guard(a);
                }
            }
            foreach (var b in Live())
            {
                if (b.started && !b.destroyed && b.isActiveAndEnabled)
                {
                    Send(b, "LateUpdate");
                }
            }
            foreach (var c in coroutines.Where(c => c.endOfFrame).ToArray())
            {
                if (!c.finished)
                {
                    c.Advance();
                }
            }
            foreach (var d in doomed.Where(d => d.Time <= Time.time).ToArray())
            {
                doomed.Remove(d);
                DestroyNow(d.Target);
            }
            PlayerPrefs.Flush();
        }

        /// <summary>Runs frames for the given simulated seconds (stops early after Application.Quit).</summary>
        public static void Run(float seconds)
        {
            // The small margin keeps float rounding in the summed frame times from adding one
            // extra Step.
            float end = Time.unscaledTime + seconds - 0.0001f;
            while (Time.unscaledTime < end && !HasQuit)
            {
                Step();
            }
        }

        /// <summary>The app goes to the background (true) or comes back (false): OnApplicationFocus/OnApplicationPause.</summary>
        public static void Pause(bool paused)
        {
            Broadcast("OnApplicationFocus", !paused);
            Broadcast("OnApplicationPause", paused);
        }

        internal static void Broadcast(string message, object arg)
        {
            foreach (var b in Live())
            {
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                {
                    Send(b, message, arg);
                }
            }
        }

        static MonoBehaviour[] Live() => behaviours.Where(b => !b.destroyed).ToArray();

        internal static void Record(string message) => errors.Add(message);

        internal static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                // Searched from the script's type up to below MonoBehaviour; a declaring type
                // nearer the script wins, and on one type the one-parameter overload beats the
                // parameterless one. Misses are cached as null too.
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        /// <summary>Calls a message if the script has it; exceptions are logged.</summary>
        internal static object Send(MonoBehaviour b, string message, object arg = null)
        {
            MethodInfo m = FindMethod(b.GetType(), message);
            return m == null ? null : Call(b, m, arg);
        }

        internal static object Call(MonoBehaviour b, MethodInfo m, object arg, string name = null)
        {
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called.");
                return null;
            }
            try
            {
                // A one-parameter method receives arg, null when none was given; a parameterless
                // one ignores it.
                return m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static void AddInvoke(MonoBehaviour b, string method, float time, float repeat) => invokes.Add((b, method, Time.time + time, repeat));

        // ---- lifecycle ----

        /// <summary>A component was added: Awake/OnEnable now if its object is active (and not a prefab or a scene being built).</summary>
        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b && suspended == 0 && b.gameObject.activeInHierarchy && !b.gameObject.IsAsset)
            {
                Wake(b);
            }
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                behaviours.Add(b);
                Send(b, "Awake");
            }
            if (b.enabled && !b.onEnabled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.onEnabled = true;
                Send(b, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour b)
        {
            if (b.onEnabled)
            {
                b.onEnabled = false;
                Send(b, "OnDisable");
            }
        }

        /// <summary>An object's activeInHierarchy changed: Awake/OnEnable or OnDisable down its tree.</summary>
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.IsAsset || suspended > 0)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed)
                {
                    if (nowActive)
                    {
                        Wake(b);
                    }
                    else
                    {
                        Sleep(b);
                        // Deactivating an object stops its scripts' coroutines, as in Unity;
                        // disabling a script alone leaves them running.
                        foreach (var r in coroutines.Where(r => r.owner == b).ToArray())
                        {
                            r.Stop();
                        }
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                // Inactive children are skipped, as their activeInHierarchy stays false either
                // way.
                if (child.gameObject.active)
                {
                    ActiveChanged(child.gameObject, nowActive);
                }
            }
        }

        internal static void EnabledChanged(Behaviour c)
        {
            if (c is MonoBehaviour b && b.awoken && b.gameObject.activeInHierarchy)
            {
                if (b.enabled)
                {
                    Wake(b);
                }
                else
                {
                    Sleep(b);
                }
            }
        }

        /// <summary>Builds objects without waking them (scene roots, Instantiate); WakeTree wakes them afterwards.</summary>
        internal static void Build(Action build)
        {
            // A counter, so nested builds keep waking off until the outermost one ends.
            suspended++;
            try
            {
                build();
            }
            finally
            {
                suspended--;
            }
        }

        internal static void WakeTree(GameObject go)
        {
            if (go.activeInHierarchy && !go.IsAsset)
            {
                ActiveChanged(go, true);
            }
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if (obj)
            {
                doomed.Add((obj, Time.time + t));
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            switch (obj)
            {
                case GameObject go:
                    foreach (Transform child in go.transform.children.ToArray())
                    {
                        DestroyNow(child.gameObject);
                    }
                    // As in Unity, every script of the object gets OnDisable before any of them is removed.
                    foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                    {
                        Sleep(b);
                    }
                    foreach (var c in go.components.ToArray())
                    {
                        DestroyNow(c);
                    }
                    go.transform.parent?.children.Remove(go.transform);
                    go.transform.destroyed = true;
                    objects.Remove(go);
                    break;
                // A Transform is never destroyed on its own and no error is logged; Unity refuses
                // such a call with an error.
                case Transform _:
                    return;
                case MonoBehaviour b:
                    if (b.awoken)
                    {
                        Sleep(b);
                        Send(b, "OnDestroy");
                    }
                    foreach (var r in coroutines.Where(r => r.owner == b).ToArray())
                    {
                        r.Stop();
                    }
                    invokes.RemoveAll(i => i.Owner == b);
                    behaviours.Remove(b);
                    b.gameObject.components.Remove(b);
                    break;
                case Component c:
                    c.gameObject.components.Remove(c);
                    break;
            }
            obj.destroyed = true;
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (var go in objects.Where(o => !o.destroyed && o.activeInHierarchy).ToArray())
            {
                if (type == typeof(GameObject))
                {
                    yield return go;
                }
                foreach (var c in go.components.Where(type.IsInstanceOfType))
                {
                    yield return c;
                }
            }
        }

        /// <summary>A type by full or short name from the assemblies of this load context (game scripts for scenes and prefabs).</summary>
        internal static Type FindType(string name)
        {
            if (!types.TryGetValue(name, out Type found))
            {
                Assembly stubs = typeof(Engine).Assembly;
                // Only non-abstract Component types from this assembly and those referencing it
                // count; a full name beats a short one, and a failed lookup is not cached.
                var all = AssemblyLoadContext.GetLoadContext(stubs).Assemblies
                    .Where(a => a == stubs || a.GetReferencedAssemblies().Any(r => r.Name == stubs.GetName().Name))
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                    .Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract).ToList();
                found = all.FirstOrDefault(t => t.FullName == name) ?? all.FirstOrDefault(t => t.Name == name);
                if (found != null)
                {
                    types[name] = found;
                }
            }
            return found;
        }
    }
}
