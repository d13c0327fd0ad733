// Stand-in for AssetBundles.AssetBundleManager (Unity's AssetBundleManager sample): nothing is downloaded; a bundle's scenes
// are the stand-in engine's scenes, loaded by name through SceneManager.LoadSceneAsync. A bundle counts as loaded once the
// manager was initialised (the manifest bundle) or a level of it was asked for. While the stand-in server is offline
// (AssetBundles.StandIn.AssetBundleServer) a download fails: the bundle's error is kept and its level is not loaded.
using System.Collections.Generic;
using AssetBundles.StandIn;
using UnityEngine.SceneManagement;

namespace AssetBundles
{
    public static class AssetBundleManager
    {
        private static readonly Dictionary<string, LoadedAssetBundle> _loaded = new Dictionary<string, LoadedAssetBundle>();
        private static readonly Dictionary<string, string> _downloadingErrors = new Dictionary<string, string>();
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
            if (!MarkLoaded(assetBundleName))
            {
                return new AssetBundleLoadLevelOperation(null);
            }
            return new AssetBundleLoadLevelOperation(
                SceneManager.LoadSceneAsync(levelName, isAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single));
        }

        public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
        {
            if (_downloadingErrors.TryGetValue(assetBundleName ?? string.Empty, out error))
            {
                return null;
            }
            LoadedAssetBundle bundle;
            _loaded.TryGetValue(assetBundleName ?? string.Empty, out bundle);
            return bundle;
        }

        // Downloads the bundle unless loaded; false when the download failed.
        private static bool MarkLoaded(string assetBundleName)
        {
            if (assetBundleName == null || _loaded.ContainsKey(assetBundleName))
            {
                return true;
            }
            _downloadingErrors.Remove(assetBundleName);
            if (AssetBundleServer.offline)
            {
                _downloadingErrors[assetBundleName] = "Failed downloading bundle " + assetBundleName + " from " +
                    _baseDownloadingURL + assetBundleName + ": Cannot connect to destination host";
                return false;
            }
            _loaded[assetBundleName] = new LoadedAssetBundle(assetBundleName);
            return true;
        }

        private static void StandInReset()
        {
            _loaded.Clear();
            _downloadingErrors.Clear();
            _baseDownloadingURL = string.Empty;
        }
    }
}
