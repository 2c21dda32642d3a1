using GarnoNo;
using UnityEngine;

/// <summary>
/// The no-ads purchase. IAPManager does the buying and reports back to this as its listener.
/// </summary>
public class PurchaseManager : MonoSingleton<PurchaseManager>, IAPListener
{
    public void RemoveAds()
    {
        IAPManager.Instance.IapListener = this;
        IAPManager.Instance.BuyPackage();
    }

    /// <summary>
    /// Kept under the key IAPManager.ProcessPurchase sets and ReklamScript reads.
    /// </summary>
    public void OnPurchaseSuccess(string productId)
    {
        PlayerPrefs.SetInt("RemoveAds", 1);
    }
}
