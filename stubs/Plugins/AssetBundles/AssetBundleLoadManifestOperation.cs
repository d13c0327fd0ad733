// Stand-in for AssetBundles.AssetBundleLoadManifestOperation (Unity's AssetBundleManager sample): loading the bundles'
// manifest. The stand-in's bundles are the game's own scenes and Resources, so it is complete at once.
namespace AssetBundles
{
    public class AssetBundleLoadManifestOperation : AssetBundleLoadOperation
    {
        internal AssetBundleLoadManifestOperation()
        {
        }

        public override bool IsDone()
        {
            return true;
        }

        public override float progress
        {
            get { return 1f; }
        }
    }
}
