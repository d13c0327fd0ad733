// Stand-in for UnityEngine.Purchasing.UnityPurchasing (Unity IAP): initialises the stand-in store with the builder's products
// and calls the listener back at once.
namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            StandInStoreController controller = new StandInStoreController(listener, builder.products);
            listener.OnInitialized(controller, controller);
        }
    }
}
