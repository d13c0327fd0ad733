// Stand-in for UnityEngine.Purchasing.PurchaseEventArgs (Unity IAP): the purchase handed to IStoreListener.ProcessPurchase.
namespace UnityEngine.Purchasing
{
    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }
}
