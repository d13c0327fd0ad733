// Stand-in for AssetBundles.Utility (Unity's AssetBundleManager sample): the platform's asset-bundle folder name.
using UnityEngine;

namespace AssetBundles
{
    public class Utility
    {
        public static string GetPlatformName()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                    return "Windows";
                case RuntimePlatform.OSXPlayer:
                    return "OSX";
                case RuntimePlatform.LinuxPlayer:
                    return "Linux";
                default:
                    return Application.platform.ToString();
            }
        }
    }
}
