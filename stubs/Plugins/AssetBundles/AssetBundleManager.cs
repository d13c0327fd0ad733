// Stand-in for AssetBundles.AssetBundleManager (Unity's AssetBundleManager sample): nothing is downloaded; a bundle's scenes
// are the stand-in engine's scenes, loaded by name through SceneManager.LoadSceneAsync. A bundle counts as loaded once the
// manager was initialised (the manifest bundle) or a level of it was asked for; loading never fails, so no error is reported.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace AssetBundles
{
    public static class AssetBundleManager
    {
        private static readonly Dictionary<string, LoadedAssetBundle> _loaded = new Dictionary<string, LoadedAssetBundle>();
        private static string _baseDownloadingURL = string.Empty;

        static AssetBundleManager()
        {
            UnityEngine.StandIn.Runner.Resetting += StandInReset;
        }

        public static void SetSourceAssetBundleURL(string absolutePath)
        {
            _baseDownloadingURL = absolutePath + Utility.GetPlatformName() + "/";
        }

        public static AssetBundleLoadManifestOperation Initialize()
        {
            MarkLoaded(Utility.GetPlatformName());
            return new AssetBundleLoadManifestOperation();
        }

        public static AssetBundleLoadOperation LoadLevelAsync(string assetBundleName, string levelName, bool isAdditive)
        {
            MarkLoaded(assetBundleName);
            return new AssetBundleLoadLevelOperation(
                SceneManager.LoadSceneAsync(levelName, isAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single));
        }

        public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
        {
            error = null;
            LoadedAssetBundle bundle;
            _loaded.TryGetValue(assetBundleName ?? string.Empty, out bundle);
            return bundle;
        }

        private static void MarkLoaded(string assetBundleName)
        {
            if (assetBundleName != null && !_loaded.ContainsKey(assetBundleName))
            {
                _loaded[assetBundleName] = new LoadedAssetBundle(assetBundleName);
            }
        }

        private static void StandInReset()
        {
            _loaded.Clear();
            _baseDownloadingURL = string.Empty;
        }
    }
}
