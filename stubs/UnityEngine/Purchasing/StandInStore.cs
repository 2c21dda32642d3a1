// Stand-in for the app store behind Unity IAP (not part of Unity's API). It answers unpaid: every
// purchase fails with PaymentDeclined. ApproveNextPurchase is for tests only: a test calls it to let
// the next purchase through to the listener's ProcessPurchase. Nothing else approves a purchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private static bool approveNext;

        private readonly IStoreListener listener;

        public ProductCollection products { get; private set; }

        internal StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            var list = new List<Product>();
            foreach (ProductDefinition definition in definitions)
            {
                list.Add(new Product(definition));
            }
            products = new ProductCollection(list);
        }

        /// <summary>
        /// For tests only: the next InitiatePurchase goes through to ProcessPurchase.
        /// </summary>
        public static void ApproveNextPurchase()
        {
            approveNext = true;
        }

        public void InitiatePurchase(Product product)
        {
            if (approveNext)
            {
                approveNext = false;
                Debug.Log("[store] purchase of " + product.definition.id + " approved by the test");
                listener.ProcessPurchase(new PurchaseEventArgs(product));
                return;
            }
            Debug.Log("[store] purchase of " + product.definition.id + " declined: the stand-in store takes no payment");
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>()
        {
            return this is T extension ? extension : default(T);
        }

        /// <summary>
        /// The stand-in store keeps no purchase history, so there is nothing to restore.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("[store] restore: no earlier purchases");
            callback(true);
        }
    }
}
