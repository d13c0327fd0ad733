// Stand-in for UnityEngine.Purchasing.AppleAppStore (Unity IAP): the Apple store's name, used as a key in IDs.
namespace UnityEngine.Purchasing
{
    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }
}
