// Stand-in for AssetBundles.AssetBundleLoadLevelOperation (Unity's AssetBundleManager sample): loading a scene of a bundle,
// through the stand-in SceneManager's LoadSceneAsync.
using UnityEngine;

namespace AssetBundles
{
    internal class AssetBundleLoadLevelOperation : AssetBundleLoadOperation
    {
        private readonly AsyncOperation _request;

        internal AssetBundleLoadLevelOperation(AsyncOperation request)
        {
            _request = request;
        }

        public override bool IsDone()
        {
            return _request == null || _request.isDone;
        }

        public override float progress
        {
            get { return _request == null ? 1f : _request.progress; }
        }
    }
}
