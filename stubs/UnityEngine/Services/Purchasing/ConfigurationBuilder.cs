// Stand-in for UnityEngine.Purchasing.ConfigurationBuilder (Unity IAP): collects the product definitions to initialise with.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return AddProduct(id, type, null);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeSpecificId = storeIDs != null ? storeIDs.IdFor(StandIn.Store.storeName) : null;
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, storeSpecificId ?? id, type));
            return this;
        }
    }
}
