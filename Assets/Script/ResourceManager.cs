/*
 * Loads Unity asset bundles from a local folder or a download URL, caches loaded bundles and
 * downloaded textures, and frees them on demand. Initialize must run first so the local manifest
 * exists. LoadLocalAsset then goes through LoadAssetBundle, which loads each dependency through
 * LoadDependencies before the bundle itself. Online assets are fetched by a coroutine that
 * downloads the dependencies and then the bundle, hands the typed asset to a callback, and unloads
 * every bundle it opened. Release empties both caches, and Update trims the texture cache while
 * the "Map" scene is active.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager:MonoBehaviour
{
    AssetBundleManifest localManifest = null;
    AssetBundleManifest onLineManifest = null;

    /// <summary>
    /// Variant suffixes in order of preference; RemapVariantName picks the candidate whose suffix
    /// has the lowest index here.
    /// </summary>
    string[] m_Variants = new string[] { };
    string localBundleFolder = null;
    string onlineBundleUrl = null;

    /// <summary>
    /// Keyed by bundle name including the ".unity3d" suffix. A null from a failed load is stored
    /// too, so later calls return null without reading the file again.
    /// </summary>
    Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Keyed by URL; filled by LoadTexture, trimmed by Update and destroyed in Release.
    /// </summary>
    Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
    
    public void Initialize()
    {
        localBundleFolder = CUtils.GetLocalBundleFolder();

        // The manifest bundle named "local" is not added to bundles, so Release does not unload
        // it.
        AssetBundle assetBundle = AssetBundle.LoadFromFile(Path.Combine(localBundleFolder, "local"));
        localManifest = assetBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
    }

    /// <summary>
    /// 通用加载本地资源
    /// </summary>
    public T LoadLocalAsset<T>(string abname,string assetname) where T : UnityEngine.Object
    {
        // Lowercasing makes "UI/Main" and "ui/main" share one cache entry in bundles.
        abname = abname.ToLower();
        AssetBundle assetBundle = LoadAssetBundle(localManifest, localBundleFolder, abname);
        if (assetBundle != null)
        {
            return assetBundle.LoadAsset<T>(assetname);
        }

        return null;
    }

    /// <summary>
    /// 加载在线资源
    /// </summary>
    public void LoadOnlineAsset<T>(string abname,string assetname,int version, Action<T> callBack, Action<string> errorMessage) where T : UnityEngine.Object
    {
        // Runs as a coroutine, so the result arrives only through callBack or errorMessage, never
        // as a return value.
        StartCoroutine(LoadOnLineAssetBundle(onLineManifest, CUtils.GetOnlineBundleUrl(), abname.ToLower(), assetname, version, callBack, errorMessage));
    }

    public void LoadTexture(string url, Action<string, Texture2D> callback, int width, int height, bool useCached = true)
    {
        Texture2D result = null;
        // On a miss the download starts and the callback runs later; on a hit the callback runs
        // before this method returns.
        if (!textures.ContainsKey(url))
        {
            StartCoroutine(XUtils.LoadPicture(url, (Texture2D tex) =>
            {
                // Two requests for the same URL made before the first finishes both download. This
                // check keeps the second from throwing on a duplicate key, and the cache keeps the
                // first texture.
                if (!textures.ContainsKey(url))
                {
                    textures.Add(url, tex);
                }
                // Exceptions thrown by the caller's callback are logged here so they do not escape
                // into the download coroutine.
                try
                {
                    if (callback != null)
                    {
                        callback(url, tex);
                    }
                }
                catch (Exception e)
                {
                    TalvoZa.Log.Exception(e);
                }
            }, width, height,useCached));
        }
        else
        {
            textures.TryGetValue(url, out result);
            try
            {
                if (callback != null)
                {
                    callback(url, result);
                }
            }
            catch (Exception e)
            {
                TalvoZa.Log.Exception(e);
            }
        }
    }

    public void Release()
    {
        foreach (string name in bundles.Keys)
        {
            AssetBundle assetBundle;
            assetBundle = bundles[name];
            if (assetBundle != null)
            {
                // Unload(false) frees the bundle but leaves assets already loaded from it alive.
                assetBundle.Unload(false);
                assetBundle = null;
            }
        }

        foreach (string name in textures.Keys)
        {
            Texture2D tex;
            tex = textures[name];
            if (tex != null)
            {
                // Textures are destroyed outright, so any object still showing one loses it after
                // Release.
                DestroyImmediate(tex);
                tex = null;
            }
        }

        bundles.Clear();
        textures.Clear();
        CUtils.ClearMemory();
    }

    public AssetBundle LoadAssetBundle(AssetBundleManifest manifest, string url, string abname)
    {
        // Example: "ui/main" becomes "ui/main.unity3d"; a name that already ends with the suffix
        // is left unchanged.
        if (!abname.EndsWith(".unity3d"))
        {
            abname += ".unity3d";
        }

        AssetBundle assetBundle = null;
        if (!bundles.ContainsKey(abname))
        {
            string path = Path.Combine(url, abname);
            // Dependencies are loaded before the bundle itself. Each goes through LoadAssetBundle,
            // so a shared dependency is read once and then reused from bundles.
            LoadDependencies(manifest, url, abname);
            assetBundle = AssetBundle.LoadFromFile(path);
            bundles.Add(abname, assetBundle);
        }
        else
        {
            bundles.TryGetValue(abname, out assetBundle);
        }
        return assetBundle;
    }

    IEnumerator LoadOnLineAssetBundle<T>(AssetBundleManifest manifest, string url, string abname, string assetname,int version, Action<T> callback, Action<string> errorMessage) where T:UnityEngine.Object
    {
        if (!abname.EndsWith(".unity3d"))
        {
            abname += ".unity3d";
        }

        string assetbundleName = abname;

        // Callers pass a bare file name, and this loop maps it to the manifest's full path, e.g.
        // "hero.unity3d" to "chars/hero.unity3d". If several paths end with the same file name,
        // the last one wins; with no match, the bare name is used.
        string[] names = manifest.GetAllAssetBundles();
        for (int i = 0; i < names.Length; i++)
        {
            string[] tArrayName = names[i].Split('/');
            if (abname.Equals(tArrayName[tArrayName.Length - 1]))
            {
                assetbundleName = names[i];
            }
        }
        // Path.Combine may insert backslashes on Windows, which a URL cannot use.
        string path = Path.Combine(url, assetbundleName).Replace('\\', '/');

        string[] dependencies = manifest.GetAllDependencies(assetbundleName);
        List<AssetBundle> dependencyBundles = new List<AssetBundle>();
        for (int i = 0; i < dependencies.Length; i++)
        {
            string dependencyName = RemapVariantName(manifest, dependencies[i]);
            // Dependencies are cached by their manifest hash, while the main bundle below is
            // cached by the caller's version number.
            WWW dependencyWww = WWW.LoadFromCacheOrDownload(Path.Combine(url, dependencyName).Replace('\\', '/'), manifest.GetAssetBundleHash(dependencyName));
            yield return dependencyWww;
            // A failed dependency is skipped without reporting, and the main bundle is still
            // loaded.
            if (string.IsNullOrEmpty(dependencyWww.error) && dependencyWww.assetBundle != null)
                dependencyBundles.Add(dependencyWww.assetBundle);
        }
        WWW www = WWW.LoadFromCacheOrDownload(path, version);
        yield return www;

        if (string.IsNullOrEmpty(www.error) && www.assetBundle != null)
        {
            AssetBundleRequest bundleRequest = www.assetBundle.LoadAssetAsync<T>(assetname);
            yield return bundleRequest;
            if (bundleRequest.asset != null)
            {
                T t = bundleRequest.asset as T;
                if (t != null)
                {
                    if (callback != null)
                        callback(t);
                }
                else
                {
                    if (errorMessage != null)
                        errorMessage("request asset is not T type!");
                }
            }
            else
            {
                if (errorMessage != null)
                    errorMessage("request asset is null!");
            }
            // The bundle is unloaded with false right after the asset is taken, so the asset
            // handed to the callback stays valid.
            www.assetBundle.Unload(false);
        }
        else
        {
            if (errorMessage != null)
                errorMessage(www.error);
        }
        if (www != null)
        {
            www.Dispose();
            www = null;
        }
        // Dependencies are kept loaded until this point so the main asset could resolve its
        // references.
        for (int i = 0; i < dependencyBundles.Count; i++)
            dependencyBundles[i].Unload(false);
    }

    private void OnLineLoadError(string error)
    {
        TalvoZa.Log.Info(error);
    }

    private void OnLineBundleLoad(AssetBundle assetBundle)
    {
        // Unloading with false right after keeps the manifest object while freeing its bundle.
        onLineManifest = assetBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
        assetBundle.Unload(false);
    }

    private void LoadDependencies(AssetBundleManifest manifest, string url, string name)
    {
        if (manifest == null)
        {
            // LoadAssetBundle still loads the requested bundle after this return, just without its
            // dependencies.
            TalvoZa.Log.Error("Please initialize AssetBundleManifest by calling AssetBundleManager.Initialize()");
            return;
        }

        // Get dependecies from the AssetBundleManifest object..
        string[] dependencies = manifest.GetAllDependencies(name);
        if (dependencies.Length == 0)
            return;

        // Names are remapped before loading so the chosen variant is the file that actually gets
        // read.
        for (int i = 0; i < dependencies.Length; i++)
            dependencies[i] = RemapVariantName(manifest, dependencies[i]);

        // Record and load all dependencies.
        for (int i = 0; i < dependencies.Length; i++)
            LoadAssetBundle(manifest, url, dependencies[i]);
    }

    // Remaps the asset bundle name to the best fitting asset bundle variant.
    private string RemapVariantName(AssetBundleManifest manifest, string assetBundleName)
    {
        string[] bundlesWithVariant = manifest.GetAllAssetBundlesWithVariant();

        // If the asset bundle doesn't have variant, simply return.
        if (System.Array.IndexOf(bundlesWithVariant, assetBundleName) < 0)
            return assetBundleName;

        // Names have the form "base.variant"; split[0] is the base compared below.
        string[] split = assetBundleName.Split('.');

        int bestFit = int.MaxValue;
        int bestFitIndex = -1;
        // Loop all the assetBundles with variant to find the best fit variant assetBundle.
        for (int i = 0; i < bundlesWithVariant.Length; i++)
        {
            string[] curSplit = bundlesWithVariant[i].Split('.');
            if (curSplit[0] != split[0])
                continue;

            // With m_Variants empty as initialized here, found is always -1, so the original name
            // is returned. Example with {"hd","sd"}: candidates "bg.sd" and "bg.hd" give indexes 1
            // and 0, so "bg.hd" wins.
            int found = System.Array.IndexOf(m_Variants, curSplit[1]);

            if (found != -1 && found < bestFit)
            {
                bestFit = found;
                bestFitIndex = i;
            }
        }

        if (bestFitIndex != -1)
        {
            return bundlesWithVariant[bestFitIndex];
        }
        else
        {
            return assetBundleName;
        }
    }

    void Update()
    {
        // The timer only advances while "Map" is the active scene.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Map")
        {
            return;
        }
        // Example: after 60 seconds in Map, or once a 31st texture is cached, the cache is emptied
        // and the timer restarts from zero.
        if (timer > 60 || textures.Count > 30)
        {
            // Only the references are dropped here; unlike Release, the textures are not
            // destroyed.
            textures.Clear();
            CUtils.ClearMemory();
            timer = 0;
        }
        timer += Time.deltaTime;
    }

    float timer = 0;
    //关闭应用程序释放内存
    void OnDestroy()
    {
        if(localManifest != null)
            localManifest = null;
        if(onLineManifest != null)
            onLineManifest = null;
    }

    //=========================
    //背景下载相关--给地图界面专用的
    //=========================
    public void LoadNextBackGroundTexutre()
    {
        StartCoroutine(LoadNextBackGroundCoroutine());
    }

    IEnumerator LoadNextBackGroundCoroutine()
    {
        // Prefetches backgrounds for the next world, but only when the unlocked sub-world is 3.
        if (AppFacade.Instance.GetDataManager().ListBackgroundData != null)
        {
            int nextWorldId = AppFacade.Instance.GetDataManager().LevelData.UnlockedWorld;
            int nextSubWorldId = AppFacade.Instance.GetDataManager().LevelData.UnlockedSubWorld;

            if (nextSubWorldId != 3)
            {
                yield break;
            }

            for (int i = 0; i < AppFacade.Instance.GetDataManager().ListBackgroundData.data.Count; i++)
            {
                OnlineBackgroundData tOnlineBackgroundData = AppFacade.Instance.GetDataManager().ListBackgroundData.data[i];
                // Example: with UnlockedWorld 2, the names searched for contain "3_".
                if (!string.IsNullOrEmpty(tOnlineBackgroundData.name) &&
                    tOnlineBackgroundData.name.Contains(string.Format("{0}_",nextWorldId+1)))
                {
                    // Each download is awaited before the next one starts.
                    yield return AppFacade.Instance.GetDownloadManager().GetTexture(tOnlineBackgroundData.url, null, 1280, 720, false, null);
                }
            }
        }
    }
}
