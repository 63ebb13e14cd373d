// Stands in for the AssetBundlePacker plug-in's AssetBundleManager (jaltavex.AssetBundlePacker): launches on Start by checking the shipped bundle folder.
using System;
using System.IO;
using UnityEngine;

namespace jaltavex.AssetBundlePacker
{
    public class AssetBundleManager : MonoBehaviour
    {
        static AssetBundleManager instance;

        /// <summary>The manager, created on first use and kept across scene loads.</summary>
        public static AssetBundleManager Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("AssetBundleManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<AssetBundleManager>();
                }
                return instance;
            }
        }

        /// <summary>Raised once the launch ends: true when the bundles are usable.</summary>
        public event Action<bool> LanchFinished;
        /// <summary>Raised before LanchFinished(false) with the reason.</summary>
        public event Action<string> ErrorCodeAction;

        public bool IsReady { get; private set; }

        /// <summary>The version of the bundles in use: the shipped ones, nothing downloaded.</summary>
        public string Version
        {
            get { return "1"; }
        }

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        void Start()
        {
            if (Directory.Exists(Common.LOCAL_PATH))
            {
                IsReady = true;
                LanchFinished?.Invoke(true);
            }
            else
            {
                Debug.LogWarning("AssetBundleManager: no bundle folder at " + Common.LOCAL_PATH);
                ErrorCodeAction?.Invoke("NotFoundLocalBundle");
                LanchFinished?.Invoke(false);
            }
        }
    }
}
