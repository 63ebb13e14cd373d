// Stands in for UnityEngine.AssetBundle/AssetBundleManifest/AssetBundleRequest/Hash128: a bundle is a plain folder (its path without ".unity3d") of files named after its assets.
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly string folder;

        AssetBundle(string folder)
        {
            this.folder = folder;
        }

        /// <summary>The bundle folder at path without ".unity3d"; art-only bundles are not shipped, so a missing folder is an empty bundle.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            return new AssetBundle(path.EndsWith(".unity3d") ? path.Substring(0, path.Length - 8) : path);
        }

        /// <summary>Downloaded bytes are never a bundle here.</summary>
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return null;
        }

        /// <summary>
        /// AssetBundleManifest: an empty manifest; Texture2D: a blank texture; TextAsset: the text of the file &lt;name&gt;.*;
        /// GameObject: where that file is, a blank prefab as Resources.Load makes; else null.
        /// </summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            if (typeof(T) == typeof(AssetBundleManifest))
            {
                return new AssetBundleManifest() as T;
            }
            if (typeof(T) == typeof(Texture2D))
            {
                return new Texture2D(2, 2) as T;
            }
            string file = Directory.Exists(folder)
                ? Directory.GetFiles(folder).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, System.StringComparison.OrdinalIgnoreCase))
                : null;
            if (file != null && typeof(T) == typeof(GameObject))
            {
                return Resources.Prefab(name) as T;
            }
            return file != null && typeof(T) == typeof(TextAsset) ? new TextAsset(File.ReadAllText(file)) as T : null;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            return new AssetBundleRequest(LoadAsset<T>(name));
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    /// <summary>Stands in for UnityEngine.AssetBundleManifest: folder bundles have no dependencies or variants.</summary>
    public class AssetBundleManifest : Object
    {
        public string[] GetAllAssetBundles() => new string[0];
        public string[] GetAllDependencies(string assetBundleName) => new string[0];
        public string[] GetAllAssetBundlesWithVariant() => new string[0];
        public Hash128 GetAssetBundleHash(string assetBundleName) => default;
    }

    /// <summary>Stands in for UnityEngine.Hash128: a bundle's version hash, unused without a bundle cache.</summary>
    public struct Hash128
    {
    }

    /// <summary>Stands in for UnityEngine.AssetBundleRequest: loads at once, so it is already done.</summary>
    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest(Object asset)
        {
            this.asset = asset;
            SetDone();
        }

        public Object asset { get; }
    }
}
