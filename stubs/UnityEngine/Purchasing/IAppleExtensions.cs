// Stand-in for Unity IAP's IAppleExtensions: restoring earlier purchases on Apple stores.
using System;

namespace UnityEngine.Purchasing
{
    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }
}
