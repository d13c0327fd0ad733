// Stand-in for UnityEngine.Purchasing.ProductType (Unity IAP): the kind of product a store sells.
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }
}
