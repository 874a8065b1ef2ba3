/*
 * Buys store products through Unity IAP and raises OnProductPurchased for each purchase the store
 * hands to ProcessPurchase.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases of gems through the store; a product is given only when the store reports it paid.
/// </summary>
public class PurchasesInAppManager : Singleton<PurchasesInAppManager>, IStoreListener
{
    public int coinsInGemBundle = 1000;

    public delegate void OnProductPurchasedEvent(string productId, StoreProduct product);
    public event OnProductPurchasedEvent OnProductPurchased;

    private IStoreController storeController;

    private void Awake()
    {
        // Registers this object as the store listener. OnInitialized later supplies the
        // controller.
        UnityPurchasing.Initialize(this);
    }

    public void OnInitialized(IStoreController controller)
    {
        storeController = controller;
    }

    public void BuyProduct(StoreProduct product)
    {
        // Needs OnInitialized to have run first. The store product id is the enum member's name.
        storeController.InitiatePurchase(product.ToString());
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // The store id must equal a StoreProduct name, or Enum.Parse throws.
        StoreProduct product = (StoreProduct)System.Enum.Parse(typeof(StoreProduct), e.purchasedProduct.id);
        OnProductPurchased?.Invoke(e.purchasedProduct.id, product);
        // Complete tells the store the product has been delivered.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase of " + product.id + " failed: " + reason);
    }
}
