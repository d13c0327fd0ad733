// Stand-in for AssetBundles.LoadedAssetBundle (Unity's AssetBundleManager sample): a bundle the manager has loaded.
namespace AssetBundles
{
    public class LoadedAssetBundle
    {
        internal readonly string name;

        internal LoadedAssetBundle(string name)
        {
            this.name = name;
        }
    }
}
