// Stand-in only (no counterpart in Unity's AssetBundleManager sample): the place the bundles are downloaded from. It
// serves every bundle until a test's own call takes it offline; then each download fails with an error, as a failed
// download does in the sample. Nothing in the game or host calls this; only tests do.
namespace AssetBundles.StandIn
{
    public static class AssetBundleServer
    {
        public static bool offline;

        static AssetBundleServer()
        {
            UnityEngine.StandIn.Runner.Resetting += StandInReset;
        }

        private static void StandInReset()
        {
            offline = false;
        }
    }
}
