/*
 * Store popup for buying gems in-app and for turning gems into coins. The convert button's
 * interactable state follows CurrencyManager.CanConvertGems, and it is checked again on each Show
 * and on every gem change. Finished purchases spawn particle bursts whose size depends on the
 * product.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPPopUp : MenuScreen
{
    
    public Button buttonConvertGemsButton;

    private void Start()
    {
        // Both subscriptions last as long as the object, so they fire while the popup is hidden
        // too.
        CurrencyManager.Instance.GemsChanged += OnGemsUpdate;
        PurchasesInAppManager.Instance.OnProductPurchased += OnPurchaseCompleted;
    }

    public override MenuScreenId ScreenId
    {
        get
        {
            return MenuScreenId.InAppStoreUI;
        }
    }

    public override void Show(float scaleTime, TransitionDirection direction = TransitionDirection.Forward)
    {
        base.Show(scaleTime, direction);
        CheckConvertGemsButton();
    }

    /// <summary>
    /// Check if can use convert gems to coins feature and set the button interactable or not
    /// </summary>
    public void CheckConvertGemsButton()
    {
        if (CurrencyManager.Instance.CanConvertGems)
        {
            buttonConvertGemsButton.interactable = true;
        }
        else
        {
            buttonConvertGemsButton.interactable = false; 
        }
    }

    /// <summary>
    /// Trigger in app purchase
    /// </summary>
    /// <param name="product"></param>
    public void BuyProduct(int product)
    {
        // The int from the UI event is cast directly to StoreProduct, so each button must pass a
        // valid enum value.
        PurchasesInAppManager.Instance.BuyProduct((StoreProduct)product);
    }

    public void TurnGemsIntoCoins()
    {
        // Ten coin particles play only when ConvertGemsToCoins returns true.
        int numberOfParticles = 10;
        if (CurrencyManager.Instance.ConvertGemsToCoins())
        {
             ParticleManager.instance.SpawnBunchOfParticles(numberOfParticles, GlobalData.PoolKeys.COINS_PARTICLE_UI_KEY, this.GetComponent<RectTransform>());
        }
    }

    public void CloseIAPPopUp()
    {
        MenuController.instance.GoBack(0.1f);
    }
    
    /// <summary>
    /// Event lisenter to update gems amount
    /// </summary>
    /// <param name="coins"></param>
    /// <param name="amount"></param>
    private void OnGemsUpdate(int coins, int amount)
    {
        CheckConvertGemsButton();
    }

    /// <summary>
    /// Event listener to confirm puchase
    /// </summary>
    /// <param name="productId"></param>
    private void OnPurchaseCompleted(string productId, StoreProduct productType)
    {
        // Products without a case get 1 gem particle. For example, Buy80Gems gives 10 gem
        // particles, and BuyGemsBundle gives 7 coin particles and then 7 gem particles.
        int amountParticles = 1;
        switch (productType)
        {
            case StoreProduct.Buy10Gems:
                amountParticles = 5;
                break;
            case StoreProduct.Buy80Gems:
                amountParticles = 10;
                break;
            case StoreProduct.Buy150Gems:
                amountParticles = 15;
                break;
            case StoreProduct.BuyGemsBundle:
                amountParticles = 7;
                ParticleManager.instance.SpawnBunchOfParticles(amountParticles, GlobalData.PoolKeys.COINS_PARTICLE_UI_KEY, this.GetComponent<RectTransform>());
                break;
        }

        // Particles spawn at this popup's RectTransform.
        ParticleManager.instance.SpawnBunchOfParticles(amountParticles, GlobalData.PoolKeys.GEM_PARTICLE_UI_KEY, this.GetComponent<RectTransform>());
    }
}
