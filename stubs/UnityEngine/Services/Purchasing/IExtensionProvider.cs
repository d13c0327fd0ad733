// Stand-in for UnityEngine.Purchasing.IExtensionProvider (Unity IAP): gives the store-specific extensions.
namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }
}
