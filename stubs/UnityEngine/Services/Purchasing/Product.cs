// Stand-in for UnityEngine.Purchasing.Product (Unity IAP): a product of the stand-in store; it has a receipt only when a test's
// own StandIn.Store.GrantReceipt call gave it one.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }

        public bool availableToPurchase
        {
            get { return true; }
        }

        public bool hasReceipt
        {
            get { return StandIn.Store.HasReceipt(definition); }
        }

        public string transactionID
        {
            get { return hasReceipt ? "standin-" + definition.storeSpecificId : null; }
        }

        public string receipt
        {
            get
            {
                if (!hasReceipt)
                {
                    return null;
                }
                return "{\"Store\":\"" + StandIn.Store.storeName + "\",\"TransactionID\":\"" + transactionID + "\",\"Payload\":\"\"}";
            }
        }
    }
}
