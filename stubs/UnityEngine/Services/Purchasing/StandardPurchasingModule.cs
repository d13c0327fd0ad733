// Stand-in for UnityEngine.Purchasing.StandardPurchasingModule (Unity IAP): the module that picks the platform's store.
namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        private static StandardPurchasingModule _instance;

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            if (_instance == null)
            {
                _instance = new StandardPurchasingModule();
            }
            return _instance;
        }
    }
}
