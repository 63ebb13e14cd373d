// Stand-in plumbing (no Unity counterpart): Instantiate's deep copy and the filling of serialized scene/prefab references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Copy
    {
        internal const int FillDepth = 3;
        const int ArtArrayLength = 64;
        static readonly Assembly stubs = typeof(Copy).Assembly;

        internal static bool IsArt(Type t) => t == typeof(Sprite) || typeof(Texture).IsAssignableFrom(t) || t == typeof(AudioClip) || t == typeof(Material) || t == typeof(AnimationClip);

        internal static Object Placeholder(Type t) => typeof(Texture).IsAssignableFrom(t) ? new Texture2D(2, 2) : (Object)Activator.CreateInstance(t, true);

        /// <summary>Instance fields declared below the engine's own base classes.</summary>
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return f;
                }
            }
        }

        /// <summary>What Unity saves: public or [SerializeField], not readonly or [NonSerialized]. Stand-in types keep all their state.</summary>
        static bool Saved(FieldInfo f) => f.DeclaringType.Assembly == stubs || !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

        /// <summary>
        /// Fills null saved fields as a scene file would: a GameObject/Component field gets a matching component of the
        /// scene, else a new child named after the field (a prefab outside the scene when the name ends with "Prefab"),
        /// its own fields filled with depth-1; art gets placeholders (art arrays 64 of them); other arrays, lists, strings and [Serializable] classes
        /// are empty, never null (as Unity loads them).
        /// </summary>
        internal static void Fill(Component c, List<Component> scene, int depth)
        {
            foreach (var f in Fields(c.GetType()).Where(f => f.DeclaringType.Assembly != stubs ? Saved(f) : f.IsPublic && !f.IsInitOnly))
            {
                Type t = f.FieldType;
                object value = f.GetValue(c);
                if (value is Object o ? o : value != null)
                {
                    continue;
                }
                object v = null;
                if (IsArt(t))
                {
                    v = Placeholder(t);
                    ((Object)v).name = f.Name;
                }
                else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
                {
                    bool isTransform = typeof(Transform).IsAssignableFrom(t);
                    // A GameObject or Transform field is never matched from the scene; other
                    // component fields take the first scene component of their type before a new
                    // object is made. Unity itself leaves unset references null.
                    v = t == typeof(GameObject) || isTransform ? null : scene.FirstOrDefault(t.IsInstanceOfType);
                    if (v == null && !t.IsAbstract && depth > 0)
                    {
                        bool prefab = f.Name.EndsWith("Prefab", StringComparison.OrdinalIgnoreCase);
                        bool building = Engine.BuildingAsset;
                        // The outer flag is saved and put back after the build, so a nested fill
                        // leaves it as the enclosing one had it.
                        Engine.BuildingAsset |= prefab;
                        var go = new GameObject(f.Name);
                        if (!prefab)
                        {
                            go.transform.SetParent(c.transform, false);
                        }
                        v = t == typeof(GameObject) ? go : isTransform ? go.transform : go.AddComponent(t);
                        if (v is Component added && !isTransform)
                        {
                            // A prefab's component fields are matched only against the prefab's
                            // own component, not the scene.
                            Fill(added, prefab ? new List<Component> { added } : scene, depth - 1);
                        }
                        Engine.BuildingAsset = building;
                    }
                }
                else if (f.DeclaringType.Assembly != stubs)
                {
                    v = Empty(t, 0);
                }
                if (v != null)
                {
                    f.SetValue(c, v);
                }
            }
        }

        static object Empty(Type t, int depth)
        {
            if (t == typeof(string))
            {
                return "";
            }
            if (t.IsArray)
            {
                // Missing art: an art array gets enough blank placeholders for any index the scripts use.
                var array = Array.CreateInstance(t.GetElementType(), IsArt(t.GetElementType()) ? ArtArrayLength : 0);
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(Placeholder(t.GetElementType()), i);
                }
                return array;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(t);
            }
            // Only types whose assembly references these stubs, like the game scripts, are built;
            // other library types stay null.
            bool game = t.Assembly.GetReferencedAssemblies().Any(a => a.Name == stubs.GetName().Name);
            if (!game || !t.IsClass || t.IsAbstract || t.IsGenericType || !t.IsDefined(typeof(SerializableAttribute), false) || t.GetConstructor(Type.EmptyTypes) == null || depth > 7)
            {
                return null;
            }
            object o = Activator.CreateInstance(t);
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(Saved))
            {
                if (f.GetValue(o) == null && Empty(f.FieldType, depth + 1) is object e)
                {
                    f.SetValue(o, e);
                }
            }
            return o;
        }

        /// <summary>Object.Instantiate: a GameObject tree is copied with its components and saved field values (references into the tree point to the copies), then woken.</summary>
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, (Vector3 Position, Quaternion Rotation)? pose)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (!(original is GameObject) && !(original is Component))
            {
                Object clone = original.Clone();
                clone.name = original.name + "(Clone)";
                return clone;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = null;
            // Waking is suspended while the tree is built and its fields set, so Awake and
            // OnEnable run in WakeTree only once the copy is complete.
            Engine.Build(() =>
            {
                copy = CopyTree(source, map);
                foreach (var pair in map.ToArray())
                {
                    if (pair.Key is Component from && !(from is Transform))
                    {
                        foreach (var f in Fields(from.GetType()).Where(Saved))
                        {
                            if (TryCopy(f.GetValue(from), f.DeclaringType.Assembly == stubs, map, 0, out object value))
                            {
                                f.SetValue(pair.Value, value);
                            }
                        }
                    }
                }
                copy.name = source.name + "(Clone)";
                if (parent != null)
                {
                    copy.transform.SetParent(parent, worldPositionStays);
                }
                if (pose != null)
                {
                    copy.transform.position = pose.Value.Position;
                    copy.transform.rotation = pose.Value.Rotation;
                }
            });
            Engine.WakeTree(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag };
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            Transform from = source.transform, to = go.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            if (from is RectTransform rf && to is RectTransform rt)
            {
                rt.sizeDelta = rf.sizeDelta;
                rt.pivot = rf.pivot;
                rt.anchorMin = rf.anchorMin;
                rt.anchorMax = rf.anchorMax;
            }
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.owner = go;
                if (c is Behaviour b)
                {
                    ((Behaviour)nc).enabled = b.enabled;
                }
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in from.children.ToArray())
            {
                CopyTree(child.gameObject, map).transform.SetParent(to, false);
            }
            return go;
        }

        /// <summary>A saved value's copy. False when Unity would not save it (the new object keeps its constructor value).</summary>
        static bool TryCopy(object v, bool stub, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            switch (v)
            {
                case null:
                case string _:
                    return true;
                case Object o:
                    // References outside the copied tree keep the original object, as in Unity.
                    result = map.TryGetValue(o, out Object m) ? m : o;
                    return true;
                case UnityEventBase e:
                    result = e.CopyPersistent(t => t is Object target && map.TryGetValue(target, out Object copied) ? copied : t);
                    return true;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        TryCopy(a.GetValue(i), stub, map, depth + 1, out object e);
                        array.SetValue(e, i);
                    }
                    result = array;
                    return true;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list)
                    {
                        TryCopy(item, stub, map, depth + 1, out object e);
                        copy.Add(e);
                    }
                    result = copy;
                    return true;
            }
            Type t = v.GetType();
            if (t.IsValueType || stub)
            {
                return true;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false) || depth > 7 || typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            // Without a parameterless constructor no constructor runs, so unsaved fields stay zero
            // or null.
            object clone = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (Saved(f) && TryCopy(f.GetValue(v), false, map, depth + 1, out object e))
                {
                    f.SetValue(clone, e);
                }
            }
            result = clone;
            return true;
        }
    }
}
