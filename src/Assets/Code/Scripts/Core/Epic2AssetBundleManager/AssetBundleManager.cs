using UnityEngine;

namespace Epic2AssetBundleManager
{
	// The game's loader of its built-in assets (drawings "Drawing Data/<name>", dev stickmen "DevStickmenData/<n>",
	// sprites "Art/...", music "Music/<track>"), all kept under a Resources folder.
	public static class AssetBundleManager
	{
		public static T Load<T>(string path) where T : Object
		{
			T asset = Resources.Load<T>(path);
			if (asset == null)
			{
				Debug.LogWarning("AssetBundleManager: no " + typeof(T).Name + " at " + path);
			}
			return asset;
		}
	}
}
