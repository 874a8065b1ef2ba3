/*
 * Holds the player's coins and gems. Coins live in the CoinsData taken from the loaded world's
 * save. Gems start from GameDataManager.Diamonds and are written back there on each change. Both
 * raise an event with the new total and the amount. In-app purchases add gems, and the total
 * multiplier is tracked from MultiplierController once a world has loaded.
 */
using UnityEngine;

    [System.Serializable]
    public class CoinsData
    {
        /// <summary>
        /// Coin total, stored in each world's saved data.
        /// </summary>
        [SerializeField]
        public int totalCoins;
    }

    public class CurrencyManager : Singleton<CurrencyManager>
    {

        //Save Data
        public CoinsData coinsData;

        private float currentMultiplier = 1;

        /// <summary>
        /// Number of coins that ConvertGemsToCoins gives for one gem.
        /// </summary>
        public int gemsToCoinsRatio = 100;

        /// <summary>
        /// Listeners get the balance after the change and the amount, which is positive for both
        /// additions and removals.
        /// </summary>
        public delegate void OnCurrencyChange(int newCurrency, int amount);
        public event OnCurrencyChange CoinsChanged;
        public event OnCurrencyChange GemsChanged;

        public int Gems { get; private set; }



        void Awake()
        {
            AddListeners();
        }

        private void AddListeners()
        {
            GameDataManager.OnStartChangingWorld += OnStartChangingWorld;
            GameDataManager.OnEndLoadingWorld += OnEndLoadingWorld;
            // PurchasesInAppManager.Instance must exist by the time this Awake runs.
            PurchasesInAppManager.Instance.OnProductPurchased += OnPurchaseCompleted;
        }

        private void OnStartChangingWorld() { }

        private void OnPurchaseCompleted(string productId, StoreProduct productType)
        {
            // The product enum's numeric value is the number of gems granted; the gem bundle adds
            // coins as well.
            int gemsToAdd = (int)productType;
            AddGems(gemsToAdd);
            if (productType == StoreProduct.BuyGemsBundle)
            {
                AddCoins(PurchasesInAppManager.Instance.coinsInGemBundle);
            }
        }

        private void OnEndLoadingWorld()
        {
            // coinsData now comes from the loaded world's save data, so coin changes after this
            // apply to that world's record.
            coinsData = GameDataManager.Instance.GetWorldSavedData().CoinsData;
            Gems = GameDataManager.Instance.Diamonds;
            // The multipliers' total is taken once the world has loaded and again on every change.
            GetCurrentMultipliers();
            MultiplierController.instance.MultiplierChange += OnMultiplierChange;
        }

        private void GetCurrentMultipliers()
        {
            currentMultiplier = MultiplierController.instance.GetTotalMultipliers();
        }

    public int TotalCoins { get { return coinsData.totalCoins; } }

    public bool CanConvertGems
    {
        get
        {
            // Any positive gem count allows one conversion.
            if (Gems <= 0)
                return false;

      
            return true;
        }
    }
        public void AddCoins(int coins)
        {
            coinsData.totalCoins += coins;
            CoinsChanged?.Invoke(coinsData.totalCoins, coins);
        }

        public void RemoveCoins(int coins)
        {
            // No floor is applied, so the coin total can go below zero.
            coinsData.totalCoins -= coins;
            CoinsChanged?.Invoke(coinsData.totalCoins, coins);
        }

        public void AddGems(int gemsAmount = 1)
        {
            Gems += gemsAmount;
            GameDataManager.Instance.Diamonds = Gems;
            GemsChanged?.Invoke(Gems, gemsAmount);
        }

        public void RemoveGems(int gemsAmount = 1)
        {
            // Gems are clamped at zero, but the event still reports the requested amount: removing
            // 5 from 3 leaves 0 and reports 5.
            Gems -= gemsAmount;
            if (Gems < 0)
            {
                Gems = 0;
            }
            GameDataManager.Instance.Diamonds = Gems;
            GemsChanged?.Invoke(Gems,gemsAmount);
        }

        public bool HasEnoughCoins(int coinsAmount)
        {
        return coinsData.totalCoins >= coinsAmount;
    }
        
        public bool HasEnoughGems(int gemsAmount)
        {
            return Gems >= gemsAmount;
        }

        public void RemoveByType(int amount, GlobalData.CURRENCY_TYPE currencyType)
        {
            if (currencyType == GlobalData.CURRENCY_TYPE.Coins)
            {
                RemoveCoins(amount);
                return;
            }

            if (currencyType == GlobalData.CURRENCY_TYPE.Diamonds)
            {
                RemoveGems(amount);
                return;
            }

            // Currency types other than Coins and Diamonds remove nothing and only log an error.
            Debug.LogError($"Cant remove currency for type: {currencyType}");
        }

        public bool ConvertGemsToCoins()
        {
            // Spends one gem for gemsToCoinsRatio coins, 100 by default, and returns false when
            // there are no gems.
            if (CanConvertGems)
            {
                RemoveGems(1);
                AddCoins(gemsToCoinsRatio);
                return true;
            }

            return false;
        }

        private void OnMultiplierChange()
        {
            currentMultiplier = MultiplierController.instance.GetTotalMultipliers();
        }

        public int GetCurrencyByType(GlobalData.CURRENCY_TYPE currencyType)
        {
            if (currencyType == GlobalData.CURRENCY_TYPE.Coins)
                return TotalCoins;
            else if (currencyType == GlobalData.CURRENCY_TYPE.Diamonds)
                return Gems;

            // Any other currency type reads as 0.
            return 0;
        }
    }
