using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Confirms selling a merge object for its sale price.
/// </summary>
public class TrashcanPopup : MenuScreen
{

    [SerializeField]
    private Text penguinSellCoinText;

    private MergeableObject deletingObject;
    public void SetData(MergeableObject deletingObject)
    {
        penguinSellCoinText.text = $"{deletingObject.SalePrice}";
        this.deletingObject = deletingObject;
    }

    public override MenuScreenId ScreenId
    {
        get { return MenuScreenId.TrashcanPopupUI; }
    }

    public void Confirm()
    {
        // The price is kept for the coin animation: by its end the popup may hold another sale,
        // and the despawned object may be back from its pool with another order.
        int salePrice = deletingObject.SalePrice;
        deletingObject.baseReference.Release();
        deletingObject.Despawn(DespawnType.ByRecycle);
        // Between 2 and 8 coin particles, half the price; price 30 gives 8, price 1 gives 2.
        ParticleManager.instance.SpawnBunchOfParticles(Mathf.Clamp(salePrice / 2, 2, 8), GlobalData.PoolKeys.COINS_PARTICLE_UI_KEY, null,
            Vector3.zero, false, true, () => OnCompleteFirstCoinAnimation(salePrice));
        MenuController.instance.GoBack();
    }
    
    public void Cancel()
    {
        MenuController.instance.GoBack();
    }

    /// <summary>
    /// Coins are added only once the particle animation completes, not when the sale is confirmed.
    /// </summary>
    private void OnCompleteFirstCoinAnimation(int salePrice)
    {
        Singleton<CurrencyManager>.Instance.AddCoins(salePrice);
    }
    
}
