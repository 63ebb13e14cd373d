// Stand-in for UnityEngine.GameObject (Unity engine, not shipped): components, active state, tag, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        /// <summary>Prefab templates (Resources.Load) never run scripts and are not found in scenes.</summary>
        internal bool asset;
        /// <summary>The scene of a root object.</summary>
        internal Scene scene;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            asset = Engine.BuildingAsset;
            scene = SceneManager.GetActiveScene();
            // Every object gets a RectTransform here, even one built by name in code; Unity gives
            // such an object a plain Transform, so a check for RectTransform succeeds here where
            // it would fail in Unity.
            transform = (Transform)AddComponent(typeof(RectTransform));
            if (!asset)
            {
                Engine.objects.Add(this);
            }
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool IsAsset => transform.root.gameObject.asset;

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy)
            {
                Engine.ActiveChanged(this, !before);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.m_Type0) == null)
                {
                    AddComponent(r.m_Type0);
                }
            }
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
            c.owner = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children.ToArray())
            {
                Collect(child.gameObject, list, includeInactive);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy && t.GetComponent<T>() is T c && c != null)
                {
                    return c;
                }
            }
            return default;
        }

        /// <summary>An active object by name, or by path "a/b" ("/a/b" from a root).</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string path = name.TrimStart('/');
                string first = path.Split('/')[0];
                string rest = path.Substring(first.Length).TrimStart('/');
                foreach (var root in Engine.objects.Where(o => o.transform.parent == null && o.name == first && o.activeInHierarchy))
                {
                    Transform t = rest.Length == 0 ? root.transform : root.transform.Find(rest);
                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        return t.gameObject;
                    }
                }
                return null;
            }
            return Engine.objects.FirstOrDefault(o => !o.destroyed && o.name == name && o.activeInHierarchy);
        }

        /// <summary>Calls the method on every MonoBehaviour of this active object; an error when none has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            bool found = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo m = Engine.FindMethod(b.GetType(), methodName);
                if (m != null)
                {
                    found = true;
                    Engine.Call(b, m, value);
                }
            }
            if (!found)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
