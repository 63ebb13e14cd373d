// Stand-in for UnityEngine.Object (Unity engine, not shipped): names, Instantiate (deep copy), Destroy, Find; destroyed objects compare equal to null.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal Object Clone() => (Object)MemberwiseClone();

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static Object Instantiate(Object original) => Copy.Instantiate(original, null, false, null);
        public static Object Instantiate(Object original, Transform parent) => Copy.Instantiate(original, parent, false, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Copy.Instantiate(original, parent, instantiateInWorldSpace, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Copy.Instantiate(original, null, false, (position, rotation));
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Copy.Instantiate(original, parent, false, (position, rotation));
        public static T Instantiate<T>(T original) where T : Object => (T)Copy.Instantiate(original, null, false, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Copy.Instantiate(original, parent, false, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Copy.Instantiate(original, parent, worldPositionStays, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Copy.Instantiate(original, null, false, (position, rotation));
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Copy.Instantiate(original, parent, false, (position, rotation));

        /// <summary>Destroyed at the end of the frame (or after t seconds).</summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.DestroyLater(obj, t);

        /// <summary>
        /// allowDestroyingAssets is ignored here, unlike Unity, which refuses to destroy an asset
        /// unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => Engine.DestroyNow(obj);

        [Obsolete]
        public static void DestroyObject(Object obj, float t = 0f) => Destroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.scene = SceneManagement.SceneManager.DontDestroyOnLoadScene;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)Engine.FindObjects(typeof(T)).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindObjects(typeof(T)).Cast<T>().ToArray();
    }
}
