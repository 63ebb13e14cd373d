// Stand-in for UnityEngine.SceneManagement (Unity engine, not shipped): scenes built from a table of root objects that the host registers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal Scene(string name) => this.name = name;

        public string name { get; }

        public GameObject[] GetRootGameObjects()
        {
            string n = name;
            return Engine.objects.Where(o => !o.destroyed && o.transform.parent == null && o.scene.name == n).ToArray();
        }
    }

    public static class SceneManager
    {
        static readonly List<(string Name, (string Name, string[] Components)[] Roots)> table = new List<(string, (string, string[])[])>();
        static readonly List<(AsyncOperation Operation, int Index)> loads = new List<(AsyncOperation, int)>();
        static Scene active = new Scene("");
        internal static readonly Scene DontDestroyOnLoadScene = new Scene("DontDestroyOnLoad");

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// Stand-in only (the host's scene table): a scene is a list of root objects, each a name and the names of its
        /// components (types looked up by name when the scene loads; a missing type is skipped with a warning).
        /// The build index is the order of registration.
        /// </summary>
        public static void RegisterScene(string name, params (string Name, string[] Components)[] roots) => table.Add((name, roots));

        public static Scene GetActiveScene() => active;

        /// <summary>Loads at the start of the next frame.</summary>
        public static void LoadScene(string sceneName)
        {
            AsyncOperation op = LoadSceneAsync(sceneName);
            if (op != null)
            {
                op.progress = 0.9f;
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Queue(table.FindIndex(s => s.Name == sceneName), sceneName);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Queue(sceneBuildIndex < table.Count ? sceneBuildIndex : -1, "#" + sceneBuildIndex);

        static AsyncOperation Queue(int index, string scene)
        {
            if (index < 0)
            {
                Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var op = new AsyncOperation();
            loads.Add((op, index));
            return op;
        }

        /// <summary>
        /// Each frame the first queued load advances 0.1 towards 0.9 (a load takes some frames, as in Unity, where the Login scene starts after Firebase, begun 0.3 s before); then, when activation is allowed, the scene loads:
        /// the old scene's objects (not DontDestroyOnLoad ones) are destroyed, the new roots are built and woken, then
        /// sceneLoaded is raised and OnLevelWasLoaded(build index) sent.
        /// </summary>
        internal static void Tick()
        {
            if (loads.Count == 0)
            {
                return;
            }
            var (op, index) = loads[0];
            if (op.progress < 0.9f)
            {
                op.progress = Math.Min(0.9f, op.progress + 0.1f);
            }
            else if (op.allowSceneActivation)
            {
                loads.RemoveAt(0);
                Load(index);
                op.SetDone();
            }
        }

        static void Load(int index)
        {
            foreach (var go in Engine.objects.Where(o => !o.destroyed && o.transform.parent == null && o.scene.name == active.name).ToArray())
            {
                Engine.DestroyNow(go);
            }
            var (name, roots) = table[index];
            active = new Scene(name);
            var made = new List<GameObject>();
            var components = new List<Component>();
            Engine.Build(() =>
            {
                foreach (var (rootName, types) in roots)
                {
                    var go = new GameObject(rootName);
                    go.AddComponent<Canvas>();
                    made.Add(go);
                    foreach (string typeName in types)
                    {
                        Type type = Engine.FindType(typeName);
                        if (type == null)
                        {
                            Debug.LogWarning("Scene " + name + ": the script " + typeName + " on " + rootName + " is missing.");
                            continue;
                        }
                        if (go.AddComponent(type) is Component c)
                        {
                            components.Add(c);
                        }
                    }
                }
                var persistent = Engine.objects.Where(o => o.transform.parent == null && o.scene.name == DontDestroyOnLoadScene.name).SelectMany(o => o.components);
                var scene = components.Concat(persistent).ToList();
                foreach (var c in components)
                {
                    Copy.Fill(c, scene, Copy.FillDepth);
                }
            });
            foreach (var go in made)
            {
                Engine.WakeTree(go);
            }
            foreach (var handler in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
            {
                Engine.Guard(() => ((Action<Scene, LoadSceneMode>)handler)(active, LoadSceneMode.Single));
            }
            Engine.Broadcast("OnLevelWasLoaded", index);
        }
    }
}
