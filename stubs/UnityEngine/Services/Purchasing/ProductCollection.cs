// Stand-in for UnityEngine.Purchasing.ProductCollection (Unity IAP): the products the store was initialised with.
namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        private readonly Product[] _products;

        internal ProductCollection(Product[] products)
        {
            _products = products;
        }

        public Product[] all
        {
            get { return _products; }
        }

        public Product WithID(string id)
        {
            foreach (Product product in _products)
            {
                if (product.definition.id == id)
                {
                    return product;
                }
            }
            foreach (Product product in _products)
            {
                if (product.definition.storeSpecificId == id)
                {
                    return product;
                }
            }
            return null;
        }
    }
}
