// Stand-in for UnityEngine.Purchasing.IStoreController (Unity IAP): the initialised store's products and purchases.
namespace UnityEngine.Purchasing
{
    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);

        void InitiatePurchase(string productId);
    }
}
