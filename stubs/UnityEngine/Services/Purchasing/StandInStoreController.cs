// Stand-in only: the stand-in store behind IStoreController, IExtensionProvider and IAppleExtensions (Unity IAP). It sells
// nothing: every purchase fails as cancelled by the user, and restoring finds no purchases.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    internal class StandInStoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener _listener;
        private readonly ProductCollection _products;

        internal StandInStoreController(IStoreListener listener, List<ProductDefinition> definitions)
        {
            _listener = listener;
            Product[] products = new Product[definitions.Count];
            for (int i = 0; i < definitions.Count; i++)
            {
                products[i] = new Product(definitions[i], new ProductMetadata("$0.99", 0.99m, "USD"));
            }
            _products = new ProductCollection(products);
        }

        public ProductCollection products
        {
            get { return _products; }
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null || _products.WithID(product.definition.id) != product)
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            _listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
        }

        public void InitiatePurchase(string productId)
        {
            InitiatePurchase(_products.WithID(productId));
        }

        public T GetExtension<T>()
        {
            if (this is T)
            {
                return (T)(object)this;
            }
            return default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            if (callback != null)
            {
                callback(true);
            }
        }
    }
}
