// Stand-in for Unity IAP's UnityPurchasing: initializing always succeeds and hands the listener the
// stand-in store, which sells the configured products but takes no payment.
namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.products);
            listener.OnInitialized(store, store);
        }
    }
}
