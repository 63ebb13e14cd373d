// Stands in for the AssetBundlePacker plug-in's Common (jaltavex.AssetBundlePacker): where it keeps downloaded bundles under Application.persistentDataPath.
using System.IO;
using UnityEngine;

namespace jaltavex.AssetBundlePacker
{
    public static class Common
    {
        /// <summary>The downloaded bundles (the stand-in downloads none; the game's word bank update saves its libraries here).</summary>
        public static string PATH
        {
            get { return Path.Combine(Application.persistentDataPath, "AssetBundle"); }
        }

        /// <summary>The copy of the shipped bundles the plug-in made on first launch.</summary>
        public static string INITIAL_PATH
        {
            get { return Path.Combine(Application.persistentDataPath, "AssetBundleInitial"); }
        }

        /// <summary>The shipped bundles: one folder per bundle under StreamingAssets/Android/local.</summary>
        internal static string LOCAL_PATH
        {
            get { return Path.Combine(Application.streamingAssetsPath, "Android", "local"); }
        }
    }
}
