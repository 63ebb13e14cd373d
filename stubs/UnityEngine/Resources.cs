// Stand-in for UnityEngine.Resources, TextAsset, ScriptableObject and JsonUtility (Unity engine, not shipped): assets read from Assets/Resources as JSON/text; prefabs made from script names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>
        /// GameObject: a prefab (never awake) holding the script named like the path's last segment, if there is one.
        /// TextAsset: Assets/Resources/path.json|.txt|.bytes. ScriptableObject subclass: path.json read into a new instance.
        /// Sprite/Texture2D/AudioClip/Material: a blank placeholder. Null when the file is missing.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (cache.TryGetValue((path, type), out Object found) && found)
            {
                return found;
            }
            string last = path.Split('/').Last();
            string file = new[] { ".json", ".txt", ".bytes" }.Select(e => Path.Combine(Application.dataPath, "Resources", path + e)).FirstOrDefault(File.Exists);
            Object asset = null;
            if (typeof(ScriptableObject).IsAssignableFrom(type) && file != null)
            {
                var so = ScriptableObject.CreateInstance(type);
                JsonConvert.PopulateObject(File.ReadAllText(file), so);
                asset = so;
            }
            else if (type == typeof(TextAsset) && file != null)
            {
                asset = new TextAsset(File.ReadAllBytes(file));
            }
            else if (type == typeof(GameObject))
            {
                asset = Prefab(last);
            }
            else if (Copy.IsArt(type))
            {
                asset = Copy.Placeholder(type);
            }
            if (asset != null)
            {
                asset.name = last;
                cache[(path, type)] = asset;
            }
            return asset;
        }

        /// <summary>
        /// Stand-in only: what a prefab file holds beyond its script (the host's part, as the scene table is). Raised when
        /// Load makes a prefab, after its script is added and before its saved fields are filled; objects made meanwhile
        /// (new objects, Load, Instantiate) belong to the prefab.
        /// </summary>
        public static event Action<GameObject> PrefabMade;

        /// <summary>Stand-in only: prefabs whose script is named otherwise, by prefab name (the host's part, as PrefabMade is).</summary>
        public static readonly Dictionary<string, string> PrefabScripts = new Dictionary<string, string>();

        internal static GameObject Prefab(string name)
        {
            bool building = Engine.BuildingAsset;
            Engine.BuildingAsset = true;
            try
            {
                var go = new GameObject(name);
                go.AddComponent<Canvas>();
                Type script = Engine.FindType(PrefabScripts.TryGetValue(name, out string scriptName) ? scriptName : name);
                if (script != null && typeof(MonoBehaviour).IsAssignableFrom(script))
                {
                    var c = go.AddComponent(script);
                    PrefabMade?.Invoke(go);
                    Copy.Fill(c, new List<Component> { c }, Copy.FillDepth);
                }
                return go;
            }
            finally
            {
                Engine.BuildingAsset = building;
            }
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.SetDone();
            return op;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text))
        {
        }

        internal TextAsset(byte[] bytes) => this.bytes = bytes;

        public byte[] bytes { get; }
        public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }
}
