// Stand-in for UnityEngine.Purchasing.InitializationFailureReason (Unity IAP): why the store could not initialise.
namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }
}
