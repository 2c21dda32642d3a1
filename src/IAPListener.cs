/// <summary>
/// Told by IAPManager when a product counts as bought.
/// </summary>
public interface IAPListener
{
    void OnPurchaseSuccess(string productId);
}
