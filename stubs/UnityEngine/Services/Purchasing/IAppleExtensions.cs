// Stand-in for UnityEngine.Purchasing.IAppleExtensions (Unity IAP): the Apple store's extra calls.
using System;

namespace UnityEngine.Purchasing
{
    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }
}
