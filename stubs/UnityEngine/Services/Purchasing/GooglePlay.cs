// Stand-in for UnityEngine.Purchasing.GooglePlay (Unity IAP): the Google Play store's name, used as a key in IDs.
namespace UnityEngine.Purchasing
{
    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }
}
