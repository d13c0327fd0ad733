// Stand-in only (no Unity IAP counterpart): the stand-in store's state. It owns no product; only a test's own GrantReceipt call
// gives a product a receipt. Nothing in the game or host calls this.
using System.Collections.Generic;

namespace UnityEngine.Purchasing.StandIn
{
    public static class Store
    {
        private static readonly HashSet<string> _receipts = new HashSet<string>();

        static Store()
        {
            global::UnityEngine.StandIn.Runner.Resetting += StandInReset;
        }

        // Test-only: the product (by id or store-specific id) now has a receipt, as if the user had bought it earlier.
        public static void GrantReceipt(string productId)
        {
            _receipts.Add(productId);
        }

        // The store of this platform: the Apple store on Apple platforms, Google Play elsewhere.
        internal static string storeName
        {
            get
            {
                RuntimePlatform platform = Application.platform;
                if (platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.OSXPlayer)
                {
                    return AppleAppStore.Name;
                }
                return GooglePlay.Name;
            }
        }

        internal static bool HasReceipt(ProductDefinition definition)
        {
            return _receipts.Contains(definition.id) || _receipts.Contains(definition.storeSpecificId);
        }

        private static void StandInReset()
        {
            _receipts.Clear();
        }
    }
}
