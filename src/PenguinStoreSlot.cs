/*
 * Runs one penguin slot of the store. SetPenguin either marks the slot unknown, when the penguin's
 * order is above the highest unlocked order, or starts loading the penguin's UI sprite. The load
 * callback releases the previous sprite, fills the texts and picks the price and currency.
 * UpdateUI then colors the button by whether the player can pay. While enabled, currency change
 * events repaint it. A click checks for a free grid base and for funds, deducts the price, spawns
 * a gift box and logs analytics. If no base is free, a "full grid" message shows instead for 2
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement;
using UnityEngine.UI;

public class PenguinStoreSlot : MonoBehaviour
{
    /// <summary>
    /// The highest unlocked order, passed in by SetPenguin; it is used for pricing and analytics.
    /// </summary>
    private int maxUnlockedPenguinOrder = -1;

    /// <summary>
    /// While true, UpdateUI does nothing, so currency events can't overwrite the full-grid message.
    /// </summary>
    private bool animatingFullRoomButton = false;
    
    private PenguinSO penguinData;

    [SerializeField]
    private Image penguinImage;
    [SerializeField]
    private Text penguinIdText;
    [SerializeField]
    private Text penguinNameText;
    [SerializeField]
    private Image buyButtonSprite;
    [SerializeField]
    private Button buyButton;
    [SerializeField]
    private Text buyPriceText;
    [SerializeField]
    private Text unknownPenguinText;
    
    [SerializeField]
    private Sprite coinButtonEnabled;
    [SerializeField]
    private Sprite coinButtonDisabled;
    
    [SerializeField]
    private Sprite diamondButtonEnabled;
    [SerializeField]
    private Sprite diamondButtonDisabled;

    [SerializeField]
    private Color textEnabledColor;
    [SerializeField]
    private Color textDisabledColor;

    [SerializeField]
    private Color textFullRoomColor = Color.white;

    [SerializeField]
    private Sprite fullPenguinsButton;

    /// <summary>
    /// purchaseValue and buyCurrency are set together in SetPenguinPrice after the sprite loads.
    /// </summary>
    private int purchaseValue;

    private GlobalData.CURRENCY_TYPE buyCurrency;

    public void OnClickBuyPenguin()
    {
        if (Singleton<MergeGridController>.Instance.HasAvailableBase)
        {
            int availableCurrency = Singleton<CurrencyManager>.Instance.GetCurrencyByType(buyCurrency);

            // If funds are short, the click does nothing; the disabled look comes from UpdateUI.
            if (purchaseValue <= availableCurrency)
            {
                // The currency is taken before the penguin is spawned as a gift box in a random
                // free base.
                Singleton<CurrencyManager>.Instance.RemoveByType(purchaseValue, buyCurrency);
                Singleton<MergeGridController>.Instance.SpawnInRandomBase(penguinData.order, MergeableType.GiftBox);
                
                Singleton<UnityAnalyticsManager>.Instance.BuyPenguinEvent(penguinData.id, penguinData.order, Singleton<GameDataManager>.Instance.CurrentWorldId, buyCurrency, maxUnlockedPenguinOrder);
            }
        }
        else
        {
            StartCoroutine(ShowingFullRoomButton());            
        }
    }

    /// <summary>
    /// Disables the button for 2 seconds behind the full-grid text. It clears the flag before
    /// UpdateUI so the price is painted again.
    /// </summary>
    private IEnumerator ShowingFullRoomButton()
    {
        buyButton.enabled = false;
        animatingFullRoomButton = true;
        
        buyPriceText.text = "Full grid \n Merge Penguins!";
        buyPriceText.color = textFullRoomColor;
        buyButtonSprite.sprite = fullPenguinsButton;
        yield return new WaitForSeconds(2f);
        
        buyButton.enabled = true;
        animatingFullRoomButton = false;
        UpdateUI();
    }

    public void SetPenguin(PenguinSO penguin, int maxUnlockedPenguinOrder)
    {
        this.maxUnlockedPenguinOrder = maxUnlockedPenguinOrder;
        if (penguin.order > maxUnlockedPenguinOrder)
        {
            unknownPenguinText.enabled = true;
            penguinImage.enabled = false;
            penguinIdText.enabled = false;
            penguinNameText.enabled = false;
            buyButtonSprite.gameObject.SetActive(false);
        }
        else
        {
            penguinData = penguin;

            // Until the load completes, the slot keeps its earlier look; OnCompleteLoadingPenguin
            // finishes the setup.
            penguinData.SpriteUIReference.LoadAsset<Sprite>().Completed += OnCompleteLoadingPenguin;
        }
    }

    /// <summary>
    /// Does nothing without a sprite. It clears the Image before releasing the asset, so the Image
    /// never holds a released sprite.
    /// </summary>
    public void ReleaseMemory()
    {
        if (penguinImage.sprite == null)
            return;
        
        Sprite sprite = penguinImage.sprite;
        penguinImage.sprite = null;
        Addressables.ReleaseAsset(sprite);
    }


    private void OnCompleteLoadingPenguin(IAsyncOperation<Sprite> loadingOperation)
    {
        // Releases the sprite from an earlier load so reusing a slot doesn't keep two loaded
        // sprites.
        ReleaseMemory();

        penguinImage.sprite   = loadingOperation.Result;
        // The id is displayed one-based.
        penguinIdText.text    = $"{penguinData.id + 1}";
        penguinNameText.text  = penguinData.penguinName == null ? "" : penguinData.penguinName;
        unknownPenguinText.enabled = false;
        penguinImage.enabled = true;
        penguinIdText.enabled = true;
        penguinNameText.enabled = true;
        buyButtonSprite.gameObject.SetActive(true);
        // Diamonds apply when order is at least 3 and at most two below the highest unlocked. With
        // max 7, orders 5, 6 and 7 cost diamondBuyBasePrice plus 0, 1 and 2, while order 4
        // (difference -1) costs coins.
        int penguinDifferenceInOrder = penguinData.order - maxUnlockedPenguinOrder + 2;  
        if (penguinData.order - 3 >= 0 && 
            penguinDifferenceInOrder >= 0) 
        {            
            SetPenguinPrice(penguinData.diamondBuyBasePrice + penguinDifferenceInOrder,
                GlobalData.CURRENCY_TYPE.Diamonds);
        }
        else
        {
            SetPenguinPrice(penguinData.coinBuyBasePrice, GlobalData.CURRENCY_TYPE.Coins);
        }
    }

    private void SetPenguinPrice(int value, GlobalData.CURRENCY_TYPE currencyType)
    {
        purchaseValue = value;
        buyCurrency   = currencyType;

        UpdateUI();
    }

    /// <summary>
    /// Shows the price and chooses enabled or disabled art by comparing it with the current coins
    /// or gems; other currencies only get the text.
    /// </summary>
    private void UpdateUI()
    {
        if (animatingFullRoomButton)
            return;
        
        buyPriceText.text = $"{purchaseValue}";
        switch (buyCurrency)
        {
            case GlobalData.CURRENCY_TYPE.Coins :
                if (purchaseValue <= Singleton<CurrencyManager>.Instance.coinsData.totalCoins)
                {
                    buyButtonSprite.sprite = coinButtonEnabled;
                    buyPriceText.color = textEnabledColor;
                }
                else
                {
                    buyButtonSprite.sprite = coinButtonDisabled;
                    buyPriceText.color = textDisabledColor;
                }
                break;
            case GlobalData.CURRENCY_TYPE.Diamonds :
                if (purchaseValue <= Singleton<CurrencyManager>.Instance.Gems)
                {
                    buyButtonSprite.sprite = diamondButtonEnabled;
                    buyPriceText.color = textEnabledColor;
                }
                else
                {
                    buyButtonSprite.sprite = diamondButtonDisabled;
                    buyPriceText.color = textDisabledColor;
                }

                break;
        }
    }

    private void OnEnable()
    {
        // Subscriptions follow the enabled state, so hidden slots don't react to currency changes.
        Singleton<CurrencyManager>.Instance.CoinsChanged += OnCoinsChanged;
        Singleton<CurrencyManager>.Instance.GemsChanged  += OnDiamondsChanged;
    }

    private void OnDisable()
    {
        Singleton<CurrencyManager>.Instance.CoinsChanged -= OnCoinsChanged;
        Singleton<CurrencyManager>.Instance.GemsChanged  -= OnDiamondsChanged;
        // If the object is deactivated during the full-grid message, its coroutine stops, so the
        // button and the flag are restored here.
        buyButton.enabled = true;
        animatingFullRoomButton = false;
    }

    private void OnCoinsChanged(int newCoins, int amount)
    {
        // Only repaints when the slot is priced in the currency that changed; OnDiamondsChanged
        // does the same for gems.
        if (buyCurrency == GlobalData.CURRENCY_TYPE.Coins)
        {
            UpdateUI();
        }
    }

    private void OnDiamondsChanged(int newDiamonds, int amount)
    {
        if (buyCurrency == GlobalData.CURRENCY_TYPE.Diamonds)
        {
            UpdateUI();
        }
    }
}
