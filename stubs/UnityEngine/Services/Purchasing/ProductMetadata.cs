// Stand-in for UnityEngine.Purchasing.ProductMetadata (Unity IAP): the store's catalogue entry for a product (price, currency).
namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public decimal localizedPrice { get; private set; }
        public string isoCurrencyCode { get; private set; }

        internal ProductMetadata(string localizedPriceString, decimal localizedPrice, string isoCurrencyCode)
        {
            this.localizedPriceString = localizedPriceString;
            this.localizedPrice = localizedPrice;
            this.isoCurrencyCode = isoCurrencyCode;
        }
    }
}
