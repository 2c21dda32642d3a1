// Stand-in for Unity IAP's PurchaseFailureReason: the reasons the game and the stand-in store use.
namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        ExistingPurchasePending
    }
}
