// Stands in for the AssetBundlePacker plug-in's ResourcesManager, SceneResourcesManager and AssetBundleLoadPattern (jaltavex.AssetBundlePacker): assets are plain JSON files in the shipped bundle folders.
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace jaltavex.AssetBundlePacker
{
    /// <summary>Tells the managers to load from asset bundles (the stand-in knows no other way).</summary>
    public class AssetBundleLoadPattern
    {
    }

    public static class ResourcesManager
    {
        public static AssetBundleLoadPattern LoadPattern { get; set; }

        /// <summary>
        /// Loads the asset named by assetPath (e.g. "Assets/Resources/data/wordlib0_A.asset") from the file
        /// &lt;name&gt;.json in the downloaded bundles (Common.PATH) or else in any bundle folder under StreamingAssets/Android/local, or, once the bundles are launched,
        /// from the project asset itself (assetPath with .json), a ScriptableObject filled from that JSON. Null when
        /// there is no such file.
        /// </summary>
        public static T Load<T>(string assetPath) where T : Object
        {
            string name = Path.GetFileNameWithoutExtension(assetPath) + ".json";
            string file = new[] { Common.PATH, Common.LOCAL_PATH }.Where(Directory.Exists).SelectMany(d => Directory.EnumerateFiles(d, name, SearchOption.AllDirectories)).FirstOrDefault();
            // The bundles are built from the project's assets: an asset path under Assets/ is read from that asset's JSON.
            string source = Path.Combine(Path.GetDirectoryName(Application.dataPath), Path.ChangeExtension(assetPath, ".json"));
            file = file ?? (AssetBundleManager.Instance.IsReady && File.Exists(source) ? source : null);
            if (file == null || !typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
            {
                return null;
            }
            var asset = ScriptableObject.CreateInstance(typeof(T));
            JsonConvert.PopulateObject(File.ReadAllText(file), asset);
            asset.name = Path.GetFileNameWithoutExtension(assetPath);
            return (T)(Object)asset;
        }
    }

    public static class SceneResourcesManager
    {
        public static AssetBundleLoadPattern LoadPattern { get; set; }
    }
}
